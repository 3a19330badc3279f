using System;
using SimpleSQL;
using UnityEngine;

#region 怪物数据

/// <summary>
/// Row of the monster table, keyed by id, read through SimpleSQL.
/// </summary>
[Serializable()]
public class Base_monster
{
	public Base_monster()
	{
	}



	[SimpleSQL.PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 名字
	/// </summary>
	public string name { get; set; }
	/// <summary>
	/// 品质
	/// </summary>
	public int quality { get; set; }
	/// <summary>
	/// 解/释回合
	/// </summary>
	public int untie { get; set; }
	/// <summary>
	/// 卡牌
	/// </summary>
	public int card { get; set; }
	
	//人物卡牌显示的章节
	public int chapter { get; set; }
	
	//人物获得的价格
	public int price { get; set; }
	//卡池对应的图标类型
	public int groupid { get; set; }
	//简介
	public string info { get; set; }

	public string urlPic { get; set; }
}
#endregion
