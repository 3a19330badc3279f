/*
 * SimpleSQL row keyed on id; prize and property arrive as unparsed strings.
 */
using System;

[Serializable]
public class Base_sign
{
	public Base_sign()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int day{get;set;}
	public int type{get;set;}
	public string prize{get;set;}
	public string property{get;set;}
}
