/*
 * Holds one team entry in a guild fight, keyed by id for SimpleSQL. SetData writes only the keys
 * present, converting integers through their text and keeping formation, blood, lv and grow as raw
 * comma-separated text. IsEmptyFormat and IsAllDie then read formation and blood.
 */
using System.Collections;
using LitJson;
using SimpleSQL;

public class User_guild_fight_team
{
	public User_guild_fight_team (JsonData json)
	{
		SetData (json);
	}

	[PrimaryKey]
	public int id{ get; set; }

	public bool type{ get; set; }

	public int uid{ get; set; }

	public string name{ get; set; }

	public int gid{ get; set; }

	public int teamid{ get; set; }

	public string formation{ get; set; }

	public int rid{ get; set; }

	public string blood{ get; set; }

	public string lv{ get; set; }

	public string grow{ get; set; }

	public int fight{ get; set; }

	public int initfight{ get; set; }

	public bool isfight{ get; set; }

	public int fightuid{ get; set; }

	public string fightname{ get; set; }

	public int fightid{ get; set; }

	public int beat{ get; set; }

	public string beatname{ get; set; }

	public int starttime{ get; set; }

	public int activeid{ get; set; }

	public bool IsEmptyFormat {
		get {
			// Returns true only for null, an empty string or exactly "0,0,0". The match is
			// literal, so "0, 0, 0" or a value with a fourth slot counts as filled.
			return string.IsNullOrEmpty (formation) || formation.Equals ("0,0,0");
		}
	}

	public bool IsAllDie {
		get {
			// Applies the same literal test to blood: null, empty or exactly "0,0,0" returns true,
			// while "0,0,1" or "0,0" returns false.
			return string.IsNullOrEmpty (blood) || blood.Equals ("0,0,0");
		}
	}

	public void SetData (JsonData json)
	{
		IDictionary idict = (IDictionary)json;
		if (idict.Contains ("id")) {
			id = int.Parse (json ["id"].ToString ());
		}
		if (idict.Contains ("type")) {
			// type and isfight are direct bool casts, so they must arrive as JSON booleans; a 0 or
			// 1 fails.
			type = (bool)json ["type"];
		}
		if (idict.Contains ("uid")) {
			uid = int.Parse (json ["uid"].ToString ());
		}
		if (idict.Contains ("name")) {
			name = json ["name"].ToString ();
		}
		if (idict.Contains ("gid")) {
			gid = int.Parse (json ["gid"].ToString ());
		}
		if (idict.Contains ("teamid")) {
			teamid = int.Parse (json ["teamid"].ToString ());
		}
		if (idict.Contains ("formation")) {
			// ToString keeps the value as text whatever its JSON type, so a numeric formation
			// becomes its digits.
			formation = json ["formation"].ToString ();
		}
		if (idict.Contains ("rid")) {
			rid = int.Parse (json ["rid"].ToString ());
		}
		if (idict.Contains ("blood")) {
			blood = json ["blood"].ToString ();
		}
		if (idict.Contains ("lv")) {
			lv = json ["lv"].ToString ();
		}
		if (idict.Contains ("grow")) {
			grow = json ["grow"].ToString ();
		}
		if (idict.Contains ("fight")) {
			fight = int.Parse (json ["fight"].ToString ());
		}
		if (idict.Contains ("initfight")) {
			initfight = int.Parse (json ["initfight"].ToString ());
		}
		if (idict.Contains ("isfight")) {
			isfight = (bool)json ["isfight"];
		}
		if (idict.Contains ("fightuid")) {
			fightuid = int.Parse (json ["fightuid"].ToString ());
		}
		if (idict.Contains ("fightname")) {
			fightname = json ["fightname"].ToString ();
		}
		if (idict.Contains ("fightid")) {
			fightid = int.Parse (json ["fightid"].ToString ());
		}
		if (idict.Contains ("beat")) {
			beat = int.Parse (json ["beat"].ToString ());
		}
		if (idict.Contains ("beatname")) {
			beatname = json ["beatname"].ToString ();
		}
		if (idict.Contains ("starttime")) {
			starttime = int.Parse (json ["starttime"].ToString ());
		}
		if (idict.Contains ("activeid")) {
			activeid = int.Parse (json ["activeid"].ToString ());
		}
	}
}
