using System.Collections;
using LitJson;

/// <summary>
/// A missed daily task the player can buy back: bid names its base_buyback row, time is the start
/// of the day it was missed, endTime when the offer lapses.
/// </summary>
public class User_buyback
{
	public int id { get; set; }
	public int bid { get; set; }
	public int num { get; set; }
	public int max { get; set; }
	public bool isGet { get; set; }
	public int time { get; set; }
	public int endTime { get; set; }

	private Base_buyback _baseData;

	public User_buyback(JsonData json)
	{
		SetData(json);
	}

	public void SetData(JsonData json)
	{
		IDictionary ti = json;
		if (ti.Contains("id"))
		{
			id = int.Parse(json["id"].ToString());
		}
		if (ti.Contains("bid"))
		{
			bid = int.Parse(json["bid"].ToString());
			_baseData = null;
		}
		if (ti.Contains("num"))
		{
			num = int.Parse(json["num"].ToString());
		}
		if (ti.Contains("max"))
		{
			max = int.Parse(json["max"].ToString());
		}
		if (ti.Contains("isGet"))
		{
			isGet = json["isGet"].ToString() == "1" || json["isGet"].ToString().ToLower() == "true";
		}
		if (ti.Contains("time"))
		{
			time = int.Parse(json["time"].ToString());
		}
		if (ti.Contains("endTime"))
		{
			endTime = int.Parse(json["endTime"].ToString());
		}
	}

	public Base_buyback baseData()
	{
		if (_baseData == null)
		{
			_baseData = DataPort.bugBack.ListBase.Find(p => p.id == bid);
		}
		return _baseData;
	}

	/// <summary>
	/// Whole days between the missed day and today.
	/// </summary>
	public int Days()
	{
		return (Singleton.Instance.dayZero - time) / 86400;
	}

	public bool overdue()
	{
		return endTime > 0 && endTime <= Singleton.Instance.curServerTime;
	}
}
