/*
 * SimpleSQL row mapped by property name and keyed on id; award and payType are kept as plain
 * strings.
 */
using System;

[Serializable]
public class Base_shop
{
	public Base_shop()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int type{get;set;}
	public int price{get;set;}
	public string payType{get;set;}
	public string award{get;set;}
	public int hot{get;set;}
}
