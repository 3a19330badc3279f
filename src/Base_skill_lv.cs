/*
 * SimpleSQL row of four integer columns, with id as the primary key.
 */
using System;

[Serializable]
public class Base_skill_lv
{
	public Base_skill_lv()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int sort{get;set;}
	public int lv{get;set;}
	public int roleLv{get;set;}
}
