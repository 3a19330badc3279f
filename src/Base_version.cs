/*
 * SimpleSQL row keyed on id, holding a name and an integer gv.
 */
using System;

[Serializable]
public class Base_version
{
	public Base_version()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string name{get;set;}
	public int gv{get;set;}
}
