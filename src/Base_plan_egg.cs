/*
 * Holds one plan-egg record that can be created empty or filled from a LitJson object.
 */
using System;
using System.Collections;

public class Base_plan_egg
{
	/// <summary>
	/// Leaves every property at its default, for code that fills the object some other way.
	/// </summary>
	public Base_plan_egg ()
	{
	}

	public Base_plan_egg (LitJson.JsonData data)
	{
		SetData (data);
	}

	public int  	id 		{get;set;}
	public int		days 	{get;set;}
	public int		quality {get;set;}
	public int		type	{get;set;}
	public string	award1	{get;set;}
	public string	award2	{get;set;}
	public string	cost1	{get;set;}
	public string 	cost2	{get;set;}
	public int	pid		{get;set;}

	/// <summary>
	/// Copies only the keys that are present, so it can be called again to update some fields and
	/// keep the rest. The explicit int and string casts expect JSON values of the matching type.
	/// </summary>
	public void SetData (LitJson.JsonData data)
	{
		if (((IDictionary)data).Contains ("id"))
		{
			id = (int)data["id"];
		}
		if (((IDictionary)data).Contains ("days"))
		{
			days = (int)data["days"];
		}
		if (((IDictionary)data).Contains ("quality"))
		{
			quality = (int)data["quality"];
		}
		if (((IDictionary)data).Contains ("type"))
		{
			type = (int)data["type"];
		}
		if (((IDictionary)data).Contains ("award1"))
		{
			award1 = (string)data["award1"];
		}
		if (((IDictionary)data).Contains ("award2"))
		{
			award2 = (string)data["award2"];
		}
		if (((IDictionary)data).Contains ("cost1"))
		{
			cost1 = (string)data["cost1"];
		}
		if (((IDictionary)data).Contains ("cost2"))
		{
			cost2 = (string)data["cost2"];
		}
		if (((IDictionary)data).Contains ("pid"))
		{
			pid = (int)data["pid"];
		}
	}
}
