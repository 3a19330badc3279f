/*
 * Builds a row keyed by id from a LitJson object and can be refilled through setData.
 */
using System;

[Serializable ()]
public class Base_noticeAct
{
	public Base_noticeAct(LitJson.JsonData data)
	{
		setData(data);
	}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string pic{get;set;}
	public int openlv{get;set;}
	public string func{get;set;}
	
	public void setData(LitJson.JsonData data)
	{
		// Every key is read without a check. The explicit int and string casts expect matching
		// JSON value types.
		this.id =  (int)data["id"];
		this.pic =  (string)data["pic"];
		this.openlv =  (int)data["openlv"];
		this.func =  (string)data["func"];
	}
}
