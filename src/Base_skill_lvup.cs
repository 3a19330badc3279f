/*
 * SimpleSQL row keyed on id; skillCost and reviveOp are stored as raw strings.
 */
using System;

[Serializable]
public class Base_skill_lvup
{
	public Base_skill_lvup()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int lv{get;set;}
	public string skillCost{get;set;}
	public string reviveOp{get;set;}
}
