/*
 * Holds one guild application keyed by gid for SimpleSQL. SetData writes only the keys present,
 * parsing each through its text so that JSON numbers and numeric strings both work.
 */
using System.Collections;
using LitJson;
using SimpleSQL;

public class User_guild_apply
{
	public User_guild_apply (JsonData json)
	{
		SetData (json);
	}

	[PrimaryKey]
	public int gid{ get; set; }

	public int uid{ get; set; }

	public int time{ get; set; }

	public void SetData (JsonData json)
	{
		IDictionary idict = (IDictionary)json;
		if (idict.Contains ("gid")) {
			gid = int.Parse (json ["gid"].ToString ());
		}
		if (idict.Contains ("uid")) {
			uid = int.Parse (json ["uid"].ToString ());
		}
		if (idict.Contains ("time")) {
			time = int.Parse (json ["time"].ToString ());
		}
	}
}
