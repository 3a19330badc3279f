/*
 * Holds one user_copyActNum row from LitJson data. setData can be called again with a partial
 * object to update only the keys it carries.
 */
using System.Collections;
using LitJson;

/// <summary>
/// Attempts left today in one event chapter.
/// </summary>
public class User_copyActNum
{
	public int id { get; set; }
	public int uid { get; set; }
	public int chapter { get; set; }
	public int num { get; set; }

	public User_copyActNum(JsonData json)
	{
		setData(json);
	}

	public void setData(JsonData json)
	{
		// A present key whose text is not an integer makes int.Parse throw.
		IDictionary ti = json;
		if (ti.Contains("id"))
		{
			id = int.Parse(json["id"].ToString());
		}
		if (ti.Contains("uid"))
		{
			uid = int.Parse(json["uid"].ToString());
		}
		if (ti.Contains("chapter"))
		{
			chapter = int.Parse(json["chapter"].ToString());
		}
		if (ti.Contains("num"))
		{
			num = int.Parse(json["num"].ToString());
		}
	}
}
