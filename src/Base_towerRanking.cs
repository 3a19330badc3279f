/*
 * SimpleSQL row keyed on id; award is a raw string and box an integer.
 */
using System;

[Serializable]
public class Base_towerRanking
{
	public Base_towerRanking()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string award{get;set;}
	public int box{get;set;}
}
