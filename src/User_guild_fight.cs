/*
 * Holds one guild fight record keyed by id for SimpleSQL.
 */
using System.Collections;
using LitJson;
using SimpleSQL;

public class User_guild_fight
{
	public User_guild_fight (JsonData json)
	{
		SetData (json);
	}

	[PrimaryKey]
	public int id{ get; set; }

	public int weeknum{ get; set; }

	public int season{ get; set; }

	public int num{ get; set; }

	public void SetData (JsonData json)
	{
		// Keys absent from the object leave their fields unchanged, and each value parses through
		// its text so that numbers and numeric strings both work.
		IDictionary idict = (IDictionary)json;
		if (idict.Contains ("id")) {
			id = int.Parse (json ["id"].ToString ());
		}
		if (idict.Contains ("weeknum")) {
			weeknum = int.Parse (json ["weeknum"].ToString ());
		}
		if (idict.Contains ("season")) {
			season = int.Parse (json ["season"].ToString ());
		}
		if (idict.Contains ("num")) {
			num = int.Parse (json ["num"].ToString ());
		}
	}
}
