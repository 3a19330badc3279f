using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One farm plot: farmid is the plot's place (from 1), seedid the planted seed item (0: empty),
/// matureET when it ripens, waterids the uids that watered it, comma separated.
/// </summary>
public class User_farm
{
	public int id;
	public int uid;
	public int farmid;
	public int seedid;
	public int matureET;
	public List<string> waterids = new List<string>();

	public User_farm(JsonData data)
	{
		SetData(data);
	}

	public void SetData(JsonData data)
	{
		IDictionary ti = data;
		if (ti.Contains("id"))
			id = int.Parse(data["id"].ToString());
		if (ti.Contains("uid"))
			uid = int.Parse(data["uid"].ToString());
		if (ti.Contains("farmid"))
			farmid = int.Parse(data["farmid"].ToString());
		if (ti.Contains("seedid"))
			seedid = int.Parse(data["seedid"].ToString());
		if (ti.Contains("matureET"))
			matureET = int.Parse(data["matureET"].ToString());
		if (ti.Contains("waterids"))
		{
			waterids = new List<string>();
			string s = data["waterids"].ToString();
			if (s != string.Empty)
				waterids.AddRange(s.Split(','));
		}
	}
}
