using System.Collections;
using LitJson;

/// <summary>
/// The player's board in the digging event. status and type hold one value a tile, comma separated;
/// award and fight one entry a tile, '|' separated (an award entry is itself an award list).
/// </summary>
public class User_copyActivity_dig
{
	public int id { get; set; }
	public int uid { get; set; }
	public int copyID { get; set; }
	public int num { get; set; }
	public int isDouble { get; set; }
	public int isBox { get; set; }
	public int refresh { get; set; }
	public string[] statusArr = new string[0];
	public string[] typeArr = new string[0];
	public string[] awardArr = new string[0];
	public string[] fightArr = new string[0];

	private Base_copyActivity_dig _baseData;

	public User_copyActivity_dig(JsonData json)
	{
		setData(json);
	}

	public void setData(JsonData json)
	{
		IDictionary ti = json;
		if (ti.Contains("id"))
		{
			id = int.Parse(json["id"].ToString());
		}
		if (ti.Contains("uid"))
		{
			uid = int.Parse(json["uid"].ToString());
		}
		if (ti.Contains("copyID"))
		{
			copyID = int.Parse(json["copyID"].ToString());
			_baseData = null;
		}
		if (ti.Contains("num"))
		{
			num = int.Parse(json["num"].ToString());
		}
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

	public Base_copyActivity_dig baseData
	{
		get
		{
			if (_baseData == null)
			{
				_baseData = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivity_dig>("base_copyActivity_dig", "id=" + copyID, string.Empty);
			}
			return _baseData;
		}
	}
}
