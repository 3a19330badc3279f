/*
 * SimpleSQL row with id as primary key plus integer genre and orderfunc.
 */
using System;

[Serializable]
public class Base_title_order
{
	public Base_title_order()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int genre{get;set;}
	public int orderfunc{get;set;}
}
