using System;
using System.Collections;
using LitJson;

[Serializable]
public class Base_science_person_lv
{
	public Base_science_person_lv()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int lv{get;set;}
	public int guildLv{get;set;}
	public string cost{get;set;}
	public string property{get;set;}
	public string propertyRate{get;set;}

	/// <summary>
	/// property (kind 0) and propertyRate (kind 1) hold one property JSON per science sort, keyed by sort.
	/// </summary>
	public string propertyData(int sort, int kind)
	{
		string text = kind == 0 ? property : propertyRate;
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		JsonData jd = JsonMapper.ToObject(text);
		if (!((IDictionary)jd).Contains(sort.ToString()))
		{
			return string.Empty;
		}
		return jd[sort.ToString()].ToJson();
	}
}
