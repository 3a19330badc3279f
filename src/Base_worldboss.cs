/*
 * SimpleSQL row keyed on id; pet and award are strings, and the rest, fid included, are integers.
 */
using System;

[Serializable]
public class Base_worldboss
{
	public Base_worldboss()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string name{get;set;}
	public int type{get;set;}
	public int times{get;set;}
	public int invite{get;set;}
	public int fid{get;set;}
	public string pet{get;set;}
	public string award{get;set;}
}
