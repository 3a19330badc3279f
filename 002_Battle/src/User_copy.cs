using System.Collections;
using LitJson;

/// <summary>
/// The player's record of one stage: copyID names its base_copy row; starMission holds one "0"/"1"
/// a star mission, comma separated.
/// </summary>
public class User_copy
{
	public int id { get; set; }
	public int uid { get; set; }
	public int copyID { get; set; }
	public int num { get; set; }
	public int starNum { get; set; }
	public int isPass { get; set; }
	public int resetNum { get; set; }
	public string[] starMissionStatus = new string[0];

	private Base_copy _baseData;

	public User_copy(JsonData json)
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
			starMissionStatus = s == string.Empty ? new string[0] : s.Split(',');
		}
	}

	public Base_copy baseData
	{
		get
		{
			if (_baseData == null)
			{
				_baseData = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + copyID, string.Empty);
			}
			return _baseData;
		}
	}

	/// <summary>
	/// Drops the cached row so the next read queries it again.
	/// </summary>
	public void clearBaseData()
	{
		_baseData = null;
	}

	public int chapter
	{
		get { return baseData != null ? baseData.part : 0; }
	}

	public int copyType
	{
		get { return baseData != null ? baseData.type : 0; }
	}
}
