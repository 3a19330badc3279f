using System.Collections;
using LitJson;

/// <summary>
/// Heroes on show in the limited draw: type 1 the featured hero, type 0 the rotating list
/// (pid comma separated) with time, the text of its end date.
/// </summary>
public class User_box_show
{
	public int id;
	public int type;
	public string pid = string.Empty;
	public string time = string.Empty;

	public User_box_show(JsonData data)
	{
		SetData(data);
	}

	public void SetData(JsonData data)
	{
		IDictionary ti = data;
		if (ti.Contains("id"))
			id = int.Parse(data["id"].ToString());
		if (ti.Contains("type"))
			type = int.Parse(data["type"].ToString());
		if (ti.Contains("pid"))
			pid = data["pid"].ToString();
		if (ti.Contains("time"))
			time = data["time"].ToString();
	}
}
