/*
 * A serializable table row: an integer id, SimpleSQL's primary key, and an integer max.
 */
using System;

[Serializable]
public class base_corner
{
	public base_corner()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int max{get;set;}
}
