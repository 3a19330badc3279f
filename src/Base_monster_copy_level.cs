/*
 * Holds one SimpleSQL row keyed by id, with a name and the values for quality, outRatio, ratio and
 * chip.
 */
using System;

[Serializable ()]
public class Base_monster_copy_level
{
	public Base_monster_copy_level()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string name{get;set;}
	public string quality{get;set;}//颜色
	public int outRatio{get;set;}//体力不够概率
	public string ratio{get;set;}//翻牌概率
	public int chip{get;set;}//碎片奖励
}
