/*
 * Holds one SimpleSQL row keyed by id with three name columns.
 */
using System;

[Serializable ()]
public class Base_name
{
	public Base_name()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string name1{get;set;}
	public string name2{get;set;}
	public string name3{get;set;}
}
