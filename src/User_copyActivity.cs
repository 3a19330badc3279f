using System.Collections;
using LitJson;

/// <summary>
/// The player's record of one event stage: copyID names its base_copyActivity row; starMission holds
/// one "0"/"1" a star mission, comma separated.
/// </summary>
public class User_copyActivity : User_copyBase<Base_copyActivity>
{
	public int starNum { get; set; }
	public int isPass { get; set; }
	public string[] starMissionStatus = new string[0];

	public User_copyActivity(JsonData json) : base("base_copyActivity")
	{
		setData(json);
	}

	public override void setData(JsonData json)
	{
		base.setData(json);
		IDictionary ti = json;
		if (ti.Contains("starNum"))
		{
			starNum = int.Parse(json["starNum"].ToString());
		}
		if (ti.Contains("isPass"))
		{
			isPass = int.Parse(json["isPass"].ToString());
		}
		if (ti.Contains("starMission"))
		{
			string s = json["starMission"].ToString();
			starMissionStatus = s == string.Empty ? new string[0] : s.Split(',');
		}
	}

	public int chapter
	{
		get { return baseData != null ? baseData.part : 0; }
	}
}
