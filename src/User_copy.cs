/*
 * Reads one stage record from JSON, first the shared keys through User_copyBase.setData and then
 * its own, and takes chapter and stage type from the base_copy row that copyID names, which is
 * looked up only when first read.
 */
using System.Collections;
using LitJson;

/// <summary>
/// The player's record of one stage: copyID names its base_copy row; starMission holds one "0"/"1"
/// a star mission, comma separated.
/// </summary>
public class User_copy : User_copyBase<Base_copy>
{
	public int starNum { get; set; }
	public int isPass { get; set; }
	public int resetNum { get; set; }
	public string[] starMissionStatus = new string[0];

	public User_copy(JsonData json) : base("base_copy")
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
		if (ti.Contains("resetNum"))
		{
			resetNum = int.Parse(json["resetNum"].ToString());
		}
		if (ti.Contains("starMission"))
		{
			string s = json["starMission"].ToString();
			// An empty string gives no entries, since splitting it would give one empty entry.
			starMissionStatus = s == string.Empty ? new string[0] : s.Split(',');
		}
	}

	public int chapter
	{
		// Both properties return 0 when no base_copy row matches copyID.
		get { return baseData != null ? baseData.part : 0; }
	}

	public int copyType
	{
		get { return baseData != null ? baseData.type : 0; }
	}
}
