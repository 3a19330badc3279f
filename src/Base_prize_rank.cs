/*
 * Holds one SimpleSQL row keyed by id with rank-prize columns and no logic of its own.
 */
using System;

[Serializable ()]
public class Base_prize_rank
{
	public Base_prize_rank()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int o{get;set;}
	public int s{get;set;}
	public int e{get;set;}
	public string name{get;set;}
	public int type{get;set;}
	public string award{get;set;}
	public string info{get;set;}
	public int isShow{get;set;}
}
