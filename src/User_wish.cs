using System.Collections;
using LitJson;

/// <summary>
/// The player's wish at the farm: wid the wish made (0: none), wishET when it comes true.
/// </summary>
public class User_wish
{
	public int id;
	public int uid;
	public int wid;
	public int wishET;

	public User_wish(JsonData data)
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
		if (ti.Contains("wid"))
			wid = int.Parse(data["wid"].ToString());
		if (ti.Contains("wishET"))
			wishET = int.Parse(data["wishET"].ToString());
	}
}
