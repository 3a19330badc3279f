using System.Collections;
using LitJson;

/// <summary>
/// The draw-points shop on offer: rpid the hero cards (comma separated) until rtime, opid the
/// other goods until otime.
/// </summary>
public class User_box_points_shop
{
	public int id;
	public int uid;
	public string rpid = string.Empty;
	public int rtime;
	public string opid = string.Empty;
	public int otime;

	public User_box_points_shop(JsonData data)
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
		if (ti.Contains("rpid"))
			rpid = data["rpid"].ToString();
		if (ti.Contains("rtime"))
			rtime = int.Parse(data["rtime"].ToString());
		if (ti.Contains("opid"))
			opid = data["opid"].ToString();
		if (ti.Contains("otime"))
			otime = int.Parse(data["otime"].ToString());
	}
}
