using System.Collections;
using LitJson;

/// <summary>
/// The month card: days left and whether the extreme card was bought.
/// </summary>
public class User_chargeCard
{
	public int uid { get; set; }
	public int daysNum { get; set; }
	public bool isBuyExtreme { get; set; }

	public User_chargeCard(JsonData json)
	{
		SetData(json);
	}

	public void SetData(JsonData json)
	{
		IDictionary ti = json;
		if (ti.Contains("uid"))
		{
			uid = int.Parse(json["uid"].ToString());
		}
		if (ti.Contains("daysNum"))
		{
			daysNum = int.Parse(json["daysNum"].ToString());
		}
		if (ti.Contains("isBuyExtreme"))
		{
			isBuyExtreme = json["isBuyExtreme"].ToString() == "1" || json["isBuyExtreme"].ToString().ToLower() == "true";
		}
	}
}
