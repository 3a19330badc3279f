/*
 * Holds one row of a SimpleSQL table keyed by id, with sort, lively and award columns.
 */
using System;

[Serializable ()]
public class Base_mission_lively
{
	public Base_mission_lively()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int sort{get;set;}
	public int lively{get;set;}
	public string award{get;set;}
}
