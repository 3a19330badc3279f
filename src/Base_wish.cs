/*
 * SimpleSQL row keyed on id with integer time and speedup and string need and award.
 */
using System;

[Serializable]
public class Base_wish
{
	public Base_wish()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int time{get;set;}
	public int speedup{get;set;}
	public string need{get;set;}
	public string award{get;set;}
}
