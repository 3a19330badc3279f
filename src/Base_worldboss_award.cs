/*
 * SimpleSQL row keyed on id with integer start and end and an award string.
 */
using System;

[Serializable]
public class Base_worldboss_award
{
	public Base_worldboss_award()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int start{get;set;}
	public int end{get;set;}
	public string award{get;set;}
}
