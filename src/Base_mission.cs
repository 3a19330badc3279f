/*
 * Holds one row of a SimpleSQL mission table, mapped by property name, with no logic of its own.
 */
using System;

[Serializable ()]
public class Base_mission
{
	public Base_mission()
	{
	}
	
	/// <summary>
	/// The id column is the primary key, so it identifies one row when a row is fetched by key.
	/// </summary>
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string name{get;set;}
	public int isMain{get;set;}
	public int type{get;set;}
	public int pre_mission{get;set;}
	public int open_mission{get;set;}
	public int lv{get;set;}
	public int c_id{get;set;}
	public int c_num{get;set;}
	public string property{get;set;}
	public string jump{get;set;}
	public string open{get;set;}
	public int npc{get;set;}
	public string talk{get;set;}
	public int npcEnd{get;set;}//结束npc
	public string talkEnd{get;set;}//结束王城前往npc对话文本
	public string info{get;set;}//描述文本
	public int award_gold{get;set;}
	public int award_exp{get;set;}
	public string award{get;set;}//道具
	public int isShow{get;set;}///是否在弱引导中显示 0屏蔽 1显示
}
