using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's purchases in the draw-points shop: buy holds "shopId:count" pairs, comma separated.
/// </summary>
public class User_box_points
{
	public int id;
	public int uid;
	private Dictionary<int, int> buys = new Dictionary<int, int>();

	public User_box_points(JsonData data)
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
		if (ti.Contains("buy"))
		{
			buys.Clear();
			string s = data["buy"].ToString();
			if (s == string.Empty) return;
			foreach (string pair in s.Split(','))
			{
				string[] kv = pair.Split(':');
				buys[int.Parse(kv[0])] = int.Parse(kv[1]);
			}
		}
	}

	/// <summary>
	/// How many times the row's goods were bought.
	/// </summary>
	public int num(Base_box_score_shop b)
	{
		int n;
		return buys.TryGetValue(b.id, out n) ? n : 0;
	}
}
