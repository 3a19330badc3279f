/*
 * Holds one SimpleSQL row keyed by lv rather than by id.
 */
using System;

[Serializable ()]
public class Base_monster_collect
{
	public Base_monster_collect()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int lv{get;set;}
	public int maxNum{get;set;}
	public int time{get;set;}
}
