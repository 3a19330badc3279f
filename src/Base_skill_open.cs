/*
 * SimpleSQL row of five integers, with id as the primary key used for lookups.
 */
using System;

[Serializable]
public class Base_skill_open
{
	public Base_skill_open()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int sort{get;set;}
	public int type{get;set;}
	public int lv{get;set;}
	public int num{get;set;}
}
