/*
 * SimpleSQL row keyed on id that also inherits styleCell, so a skill row can be passed wherever a
 * styleCell is expected.
 */
using System;

[Serializable]
public class Base_skill : styleCell
{
	public Base_skill()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string name{get;set;}
	public string info{get;set;}
	public string urlPic{get;set;}
	public int type{get;set;}
	public int sort{get;set;}
	public string state{get;set;}
	public int roleType{get;set;}
	public int priority{get;set;}
	public string property{get;set;}
	public string property2{get;set;}
	public float atk{get;set;}
	public float atkUp{get;set;}
	public float atk2{get;set;}
	public float cd{get;set;}
	public int anger{get;set;}
	public float hitRecover{get;set;}
	public float distanceAtk{get;set;}
	public float distance{get;set;}
	public int toDistance{get;set;}
	/// <summary>
	/// Held as one string; splitting it into buff ids is left to the code that reads it.
	/// </summary>
	public string buffIds{get;set;}
}
