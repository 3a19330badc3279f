/*
 * Holds one SimpleSQL row keyed by id for a monster group and turns its JSON stat text into a
 * display string. GetProperty builds a Property from proRole or proPet and sets isRole to match.
 * getProInfo reads GetProperty first so that isRole is already set before it picks between the two
 * sets of label ids.
 */
using System;

[Serializable ()]
public class Base_monster_group
{
	/// <summary>
	/// Cache for the split of the monster column, filled on first access.
	/// </summary>
	private string[] _monsterIDs;
	/// <summary>
	/// Stays null until GetProperty finds a non-empty proRole or proPet.
	/// </summary>
	private Property _protected;

	public Base_monster_group()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id {get;set;}
	public string name {get;set;}//新章节名字
	public int chapter {get;set;}//所属章节
	public int type {get;set;}//类型 1=boss 2=普通关卡【需要根据章节将数据进行划分，挖宝找回元素】
	public int lv {get;set;}
	public bool istop {get;set;}//战力前三的宠物
	public string monster {get;set;}//怪物组ID(军师是经验怪物，用其它ID区分) 取第七种站位组的怪物数据
	/// <summary>
	/// Splits the monster column on ',' on first read and caches the result.
	/// </summary>
	public string[] monsterArr
	{
		get{ 
			if (_monsterIDs == null)
			{
				_monsterIDs = monster.ToArray(',');
			}
			return _monsterIDs; 
		}
	}
	public string proRole {get;set;}//{"attack":0,"Hp":0,"AttackMagic":0,"DefPhy":0,"DefMagic":0,"CritRate":0,"CritSub":0} 只支持JSON格式
	public string proPet {get;set;}//{"attack":0,"Hp":0,"AttackMagic":0,"DefPhy":0,"DefMagic":0,"CritRate":0,"CritSub":0} 只支持JSON格式
	/// <summary>
	/// Lists each stat above zero as a Language label followed by its raw value, not scaled by 100,
	/// with two spaces between entries. For example, a role row with attack 5, hp 0 and pDef 3
	/// gives Language.Get(31066) + "5  " + Language.Get(31068) + "3".
	/// </summary>
	public string getProInfo()//11201,"激光手枪攻击力","attack":0.1,    =  11201 % 激光手枪 % 1,
	{
		string proStr = string.Empty;
		// Reading GetProperty here also sets isRole, which every later line relies on. When
		// neither JSON column has text, this returns an empty string.
		if (GetProperty == null)
			return proStr;
		if (GetProperty.attack > 0)
		{
			proStr = proStr + (isRole ? Language.Get (31066) : Language.Get (31072)) + GetProperty.attack;
		}
		if (GetProperty.hp > 0)
		{
			// A separator goes in only when something has already been written, so there is never
			// a leading space.
			if (!proStr.Equals(string.Empty))
				proStr+= "  ";
			proStr = proStr + (isRole ? Language.Get (31067) : Language.Get (31073)) + GetProperty.hp;
		}
		if (GetProperty.pDef > 0)
		{
			if (!proStr.Equals(string.Empty))
				proStr+= "  ";
			proStr = proStr + (isRole ? Language.Get (31068) : Language.Get (31074)) + GetProperty.pDef;
		}
		if (GetProperty.mDef > 0)
		{
			if (!proStr.Equals(string.Empty))
				proStr+= "  ";
			proStr = proStr + (isRole ? Language.Get (31069) : Language.Get (31075)) + GetProperty.mDef;
		}
		if (GetProperty.critRate > 0)
		{
			if (!proStr.Equals(string.Empty))
				proStr+= "  ";
			proStr = proStr + (isRole ? Language.Get (31070) : Language.Get (31076)) + GetProperty.critRate;
		}
		if(GetProperty.critSub > 0)
		{
			if (!proStr.Equals(string.Empty))
				proStr+= "  ";
			proStr = proStr + (isRole ? Language.Get (31071) : Language.Get (31077)) + GetProperty.critSub;
		}
		return proStr;
	}

	/// <summary>
	/// Only meaningful once GetProperty has built its Property, because that is where the value is
	/// assigned.
	/// </summary>
	public bool isRole
	{
		get;
		set;
	}

	/// <summary>
	/// Parses proRole and then proPet on the first read that finds text. If both columns have text,
	/// proPet is parsed last and wins, so isRole ends up false. If both are empty, nothing is
	/// cached and the check runs again on every read.
	/// </summary>
	public Property GetProperty
	{
		get{ 
			if (_protected == null)
			{
				if (proRole != null && !proRole.Equals(string.Empty))
				{
					Property p = new Property();
					p.InitValueFromJson(proRole , string.Empty, false,false);
					_protected = p;
					isRole = true;
				}
				if (proPet != null && !proPet.Equals(string.Empty))
				{
					Property p = new Property();
					p.InitValueFromJson(proPet , string.Empty, false,false);
					_protected = p;
					isRole = false;
				}
			}
			return _protected;
		}
	}
}
