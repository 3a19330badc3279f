/*
 * SimpleSQL row with primary key id; the string property column stays raw text for callers to
 * parse.
 */
using System;

[Serializable]
public class Base_seven
{
	public Base_seven()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int days{get;set;}
	public int type{get;set;}
	public int paging{get;set;}
	public string name{get;set;}
	public string info{get;set;}
	public string property{get;set;}
}
