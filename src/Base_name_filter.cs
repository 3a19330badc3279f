/*
 * Holds one SimpleSQL row keyed by id with a single fname column.
 */
using System;

[Serializable ()]
public class Base_name_filter
{
	public Base_name_filter()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string fname{get;set;}
}
