using System.Collections;
using LitJson;

/// <summary>
/// The player's gulf-treasure record: chests opened today and the points of this and the last round.
/// </summary>
public class User_chest
{
	public int id;
	public int uid;
	public int num;
	public int integral;
	public int oldIntegral;

	public User_chest(JsonData data)
	{
		IDictionary ti = data;
		if (ti.Contains("id"))
			id = int.Parse(data["id"].ToString());
		if (ti.Contains("uid"))
			uid = int.Parse(data["uid"].ToString());
		if (ti.Contains("num"))
			num = int.Parse(data["num"].ToString());
		if (ti.Contains("integral"))
			integral = int.Parse(data["integral"].ToString());
		if (ti.Contains("oldIntegral"))
			oldIntegral = int.Parse(data["oldIntegral"].ToString());
	}
}
