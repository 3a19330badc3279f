/*
 * Holds one guild log entry keyed by id for SimpleSQL.
 */
using System.Collections;
using LitJson;
using SimpleSQL;

public class User_guild_log
{
	public User_guild_log (JsonData json)
	{
		SetData (json);
	}

	[PrimaryKey]
	public int id{ get; set; }

	public int zoneid{ get; set; }

	public int gid{ get; set; }

	public string info{ get; set; }

	public int time{ get; set; }

	public int type{ get; set; }

	public void SetData (JsonData json)
	{
		// Unlike the other guild records, values here are cast directly, so present integers must
		// be JSON integers and info must be a JSON string. Absent keys keep their earlier values.
		IDictionary idict = (IDictionary)json;
		if (idict.Contains ("id")) {
			id = (int)json ["id"];
		}
		if (idict.Contains ("zoneid")) {
			zoneid = (int)json ["zoneid"];
		}
		if (idict.Contains ("gid")) {
			gid = (int)json ["gid"];
		}
		if (idict.Contains ("info")) {
			info = (string)json ["info"];
		}
		if (idict.Contains ("time")) {
			time = (int)json ["time"];
		}
		if (idict.Contains ("type")) {
			type = (int)json ["type"];
		}
	}
}
