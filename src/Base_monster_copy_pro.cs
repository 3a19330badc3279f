/*
 * Holds one SimpleSQL row keyed by id and turns its JSON property text into a display string. The
 * Property object is built once from this row. Each positive stat is then shown as a percentage
 * through numbered Language templates.
 */
using UnityEngine;
using System;

[Serializable ()]
public class Base_monster_copy_pro
{
	/// <summary>
	/// Cache for the split of openRaids, filled on first access.
	/// </summary>
	private string[] _openRaidsArr;
	/// <summary>
	/// Built once, on the first GetProperty read, and reused after that.
	/// </summary>
	private Property _protected;

	public Base_monster_copy_pro()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int chapter{get;set;}//所属章节
	public int groupNum{get;set;}//组数量
	public int maxNum{get;set;}//属性持续积累增加次数上限
	public string openRaids{get;set;}//前置副本条件 id格式
	public string[] openRaidsArr
	{
		get{ 
			// The split on ',' happens only once, so if openRaids changes later the array still
			// holds the old values.
			if (_openRaidsArr == null)
			{
				_openRaidsArr = openRaids.ToArray(',');
			}
			return _openRaidsArr; 
		}
	}
	public string property{get;set;}//{"attack":0,"Hp":0,"AttackMagic":0,"DefPhy":0,"DefMagic":0,"CritRate":0,"CritSub":0} 只支持JSON格式
	
	/// <summary>
	/// Adds one Language template for each stat above zero, in this order: attack, hp, pDef, mDef,
	/// critRate, critSub. Stats at zero or below add nothing, and if none are above zero the result
	/// is an empty string.
	/// </summary>
	public string getProInfo()//11201,"激光手枪攻击力","attack":0.1,    =  11201 % 激光手枪 % 1,
	{
		string proStr = string.Empty;
		
		if (GetProperty.attack > 0)
		{
			// The value is multiplied by 100 and rounded to the nearest integer by
			// Convert.ToInt32, then put into the template through the '#' placeholder. For
			// example, attack 0.1 gives "10" and 0.25 gives "25".
			proStr += Language.Get (26046, new string[]{Convert.ToInt32 (GetProperty.attack * 100).ToString()},'#');
		}
		if (GetProperty.hp > 0)
		{
			proStr += Language.Get (26047, new string[]{Convert.ToInt32 (GetProperty.hp * 100).ToString()},'#');
		}
		if (GetProperty.pDef > 0)
		{
			proStr += Language.Get (26048, new string[]{Convert.ToInt32 (GetProperty.pDef * 100).ToString()},'#');
		}
		if (GetProperty.mDef > 0)
		{
			proStr += Language.Get (26049, new string[]{Convert.ToInt32 (GetProperty.mDef * 100).ToString()},'#');
		}
		if (GetProperty.critRate > 0)
		{
			proStr += Language.Get (26050, new string[]{Convert.ToInt32 (GetProperty.critRate * 100).ToString()},'#');
		}
		if(GetProperty.critSub > 0)
		{
			proStr += Language.Get (26051, new string[]{Convert.ToInt32 (GetProperty.critSub * 100).ToString()},'#');
		}
		
		return proStr;
	}

	/// <summary>
	/// The Property is built once from this row, but _isUpRate is set to true again on every read,
	/// which undoes any change a caller made to it in between.
	/// </summary>
	public Property GetProperty
	{
		get{ 
			if (_protected == null)
			{
				_protected = new Property(this);
			}
			_protected._isUpRate = true;
			return _protected; 
		}
	}
}
