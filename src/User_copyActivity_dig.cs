using System.Collections;
using LitJson;

/// <summary>
/// The player's board in the digging event. status and type hold one value a tile, comma separated;
/// award and fight one entry a tile, '|' separated (an award entry is itself an award list).
/// </summary>
public class User_copyActivity_dig : User_copyBase<Base_copyActivity_dig>
{
	public int isDouble { get; set; }
	public int isBox { get; set; }
	public int refresh { get; set; }
	public string[] statusArr = new string[0];
	public string[] typeArr = new string[0];
	public string[] awardArr = new string[0];
	public string[] fightArr = new string[0];

	public User_copyActivity_dig(JsonData json) : base("base_copyActivityDig")
	{
		setData(json);
	}

	public override void setData(JsonData json)
	{
		base.setData(json);
		IDictionary ti = json;
		if (ti.Contains("isDouble"))
		{
			isDouble = int.Parse(json["isDouble"].ToString());
		}
		if (ti.Contains("isBox"))
		{
			isBox = int.Parse(json["isBox"].ToString());
		}
		if (ti.Contains("refresh"))
		{
			refresh = int.Parse(json["refresh"].ToString());
		}
		if (ti.Contains("status"))
		{
			statusArr = json["status"].ToString().Split(',');
		}
		if (ti.Contains("type"))
		{
			typeArr = json["type"].ToString().Split(',');
		}
		if (ti.Contains("award"))
		{
			awardArr = json["award"].ToString().Split('|');
		}
		if (ti.Contains("fight"))
		{
			fightArr = json["fight"].ToString().Split('|');
		}
	}
}
