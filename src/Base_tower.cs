/*
 * The smallest SimpleSQL row here: just the id key and an integer price.
 */
using System;

[Serializable]
public class Base_tower
{
	public Base_tower()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int price{get;set;}
}
