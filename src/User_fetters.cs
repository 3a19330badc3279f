using System.Collections;
using LitJson;

/// <summary>
/// The player's bond levels: lv holds one level a bond, comma separated, bond id n at index n-1;
/// fid the bond ids the same way.
/// </summary>
public class User_fetters
{
	public int id;
	public int uid;
	public string[] fid;
	public string[] lv;

	public User_fetters()
	{
	}

	public User_fetters(JsonData data)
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
		if (ti.Contains("fid"))
			fid = data["fid"].ToString().Split(',');
		if (ti.Contains("lv"))
			lv = data["lv"].ToString().Split(',');
	}
}
