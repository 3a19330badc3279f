/*
 * SimpleSQL row keyed on id. It mixes integer columns with string columns for name, info, property
 * data and the urlPic and icon values.
 */
using System;

[Serializable]
public class Base_title
{
	public Base_title()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string name{get;set;}
	public string info{get;set;}
	public int type{get;set;}
	public int genre{get;set;}
	public int sort{get;set;}
	public int orderfunc{get;set;}
	public int condition{get;set;}
	public int num{get;set;}
	public int nextId{get;set;}
	public string property{get;set;}
	public string urlPic{get;set;}
	public string icon{get;set;}
}
