/*
 * SimpleSQL row keyed on id. data, param and both effect columns stay strings, while ratio and
 * time are floats.
 */
using System;

[Serializable]
public class Base_skill_buff
{
	public Base_skill_buff()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int type{get;set;}
	public int state{get;set;}
	public int roleType{get;set;}
	public string data{get;set;}
	public string param{get;set;}
	public float ratio{get;set;}
	public float time{get;set;}
	public int isSteel{get;set;}
	public string eff{get;set;}
	public string eff2{get;set;}
}
