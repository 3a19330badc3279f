/*
 * Builds a row keyed by id from a LitJson object and can be refilled through SetData.
 */
using System;
using System.Collections;

[Serializable ()]
public class Base_plan
{
	public Base_plan(LitJson.JsonData json)
	{
		SetData(json);
	}

	[SimpleSQL.PrimaryKey]
	public int id {get;set;}
	public string name {get;set;}
	public string property {get;set;}
	public string prize {get;set;}
	public int o {get;set;}
	public int type {get;set;}//计划1, 礼包2
	public string time_s {get;set;}
	public string time_e {get;set;}
	public string info {get;set;}
	public int status {get;set;}
	public int pic {get;set;}
	public int btn {get;set;}

	/// <summary>
	/// Each key is optional, and a missing one leaves its property unchanged. Integers go through
	/// ToString and int.Parse, so a numeric string works as well as a JSON number, but non-integer
	/// text throws a FormatException. Text values go through ToString.
	/// </summary>
	public void SetData(LitJson.JsonData json)
	{
		if (((IDictionary)json).Contains("id"))
		{
			id = int.Parse(json["id"].ToString());
		}
		if (((IDictionary)json).Contains("o"))
		{
			o = int.Parse(json["o"].ToString());
		}
		if (((IDictionary)json).Contains("type"))
		{
			type = int.Parse(json["type"].ToString());
		}
		if (((IDictionary)json).Contains("name"))
		{
			name = json["name"].ToString();
		}
		if (((IDictionary)json).Contains("property"))
		{
			property = json["property"].ToString();
		}
		if (((IDictionary)json).Contains("prize"))
		{
			prize = json["prize"].ToString();
		}
		if (((IDictionary)json).Contains("time_s"))
		{
			time_s = json["time_s"].ToString();
		}
		if (((IDictionary)json).Contains("time_e"))
		{
			time_e = json["time_e"].ToString();
		}
		if (((IDictionary)json).Contains("info"))
		{
			info = json["info"].ToString();
		}
		if (((IDictionary)json).Contains("status"))
		{
			status = int.Parse(json["status"].ToString());
		}
		if (((IDictionary)json).Contains("pic"))
		{
			pic = int.Parse(json["pic"].ToString());
		}
		if (((IDictionary)json).Contains("btn"))
		{
			btn = int.Parse(json["btn"].ToString());
		}
	}
}
