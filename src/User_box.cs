using System.Collections;
using LitJson;

/// <summary>
/// The player's card-draw record: num draws made, limitnum limited draws made, and the
/// countdowns (seconds) until the next free single draw of each kind.
/// </summary>
public class User_box
{
	public int id;
	public int uid;
	public int num;
	public int limitnum;
	public int oneET;
	public int equipOneET;
	public int pokedexET;

	public User_box(JsonData data)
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
		if (ti.Contains("num"))
			num = int.Parse(data["num"].ToString());
		if (ti.Contains("limitnum"))
			limitnum = int.Parse(data["limitnum"].ToString());
		if (ti.Contains("oneET"))
			oneET = int.Parse(data["oneET"].ToString());
		if (ti.Contains("equipOneET"))
			equipOneET = int.Parse(data["equipOneET"].ToString());
		if (ti.Contains("pokedexET"))
			pokedexET = int.Parse(data["pokedexET"].ToString());
	}
}
