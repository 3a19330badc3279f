/*
 * Holds a guild's state from the server along with a lazily built list of per-science level and
 * experience entries. SetData merges a JSON object into the properties, and when slv or sexp
 * arrives it first calls UpdateData to drop the cached list. ListGuildScience rebuilds that list
 * on next access from the comma-separated slv and sexp strings. The two GetUserGuildScience
 * overloads search the list by sid, while GetScienceData reads the strings directly.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

public class User_guild
{

	public User_guild ()
	{
	}

	public User_guild (JsonData json)
	{
		SetData (json);
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string name{ get; set; }

	public int createuid{ get; set; }

	public int lv{ get; set; }

	public int exp{ get; set; }

	public int todayExp{ get; set; }

	public int iconid{ get; set; }

	public int funds{ get; set; }

	public string note{ get; set; }

	public int num{ get; set; }

	public bool auto{ get; set; }

	public int lvclaim{ get; set; }

	public int fightclaim{ get; set; }

	public string slv{ get; set; }

	public string sexp{ get; set; }

	public int carpsUid{ get; set; }

	public int carpsAward{ get; set; }

	// 每日签到次数
	public int signNum{ get; set; }

	public int manitoTime{ get; set; }

	// 战队兵
	public string embrave{ get; set; }

	// 全队伤害值
	public int hurt{ get; set; }

	// 战队名
	public string sname{ get; set; }

	// 战队敌人id
	public int enemy{ get; set; }

	public bool enemytype{ get; set; }

	// 我方战队胜利场数
	public int win{ get; set; }

	// 敌方战队胜利场数
	public int fail{ get; set; }

	public int allwin{ get; set; }

	public int fightrank{ get; set; }

	public void SetData (JsonData json)
	{
		// Only keys present in the object are written, so a partial update keeps earlier values.
		// Integers pass through ToString and int.Parse, which accepts both JSON numbers and
		// numeric strings, while auto and enemytype must be JSON booleans.
		IDictionary idict = (IDictionary)json;
		if (idict.Contains ("id")) {
			id = int.Parse (json ["id"].ToString ());
		}
		if (idict.Contains ("name")) {
			name = (string)json ["name"];
		}
		if (idict.Contains ("createuid")) {
			createuid = int.Parse (json ["createuid"].ToString ());
		}
		if (idict.Contains ("lv")) {
			lv = int.Parse (json ["lv"].ToString ());
		}
		if (idict.Contains ("exp")) {
			exp = int.Parse (json ["exp"].ToString ());
		}
		if (idict.Contains ("todayExp")) {
			todayExp = int.Parse (json ["todayExp"].ToString ());
		}
		if (idict.Contains ("iconid")) {
			iconid = int.Parse (json ["iconid"].ToString ());
		}
		if (idict.Contains ("funds")) {
			funds = int.Parse (json ["funds"].ToString ());
		}
		if (idict.Contains ("note")) {
			note = (string)json ["note"];
		}
		if (idict.Contains ("num")) {
			num = int.Parse (json ["num"].ToString ());
		}
		if (idict.Contains ("auto")) {
			auto = (bool)json ["auto"];
		}
		if (idict.Contains ("lvclaim")) {
			lvclaim = int.Parse (json ["lvclaim"].ToString ());
		}
		if (idict.Contains ("fightclaim")) {
			fightclaim = int.Parse (json ["fightclaim"].ToString ());
		}
		if (idict.Contains ("slv") || idict.Contains ("sexp")) {
			// A new slv or sexp invalidates the cached science list. Because the list is rebuilt
			// from the new strings the next time ListGuildScience is read, calling UpdateData
			// before the assignments is enough.
			UpdateData ();
			if (idict.Contains ("slv")) {
				slv = (string)json ["slv"];
			}
			if (idict.Contains ("sexp")) {
				sexp = (string)json ["sexp"];
			}
		}
		if (idict.Contains ("carpsUid")) {
			carpsUid = int.Parse (json ["carpsUid"].ToString ());
		}
		if (idict.Contains ("carpsAward")) {
			carpsAward = int.Parse (json ["carpsAward"].ToString ());
		}
		if (idict.Contains ("signNum")) {
			signNum = int.Parse (json ["signNum"].ToString ());
		}
		if (idict.Contains ("manitoTime")) {
			// The value is divided by 1000 as a long before narrowing, so 86400500 becomes 86400.
			// int.Parse still throws if the quotient exceeds the int range.
			manitoTime = int.Parse ((long.Parse (json ["manitoTime"].ToString ()) / 1000).ToString ());
		}
		if (idict.Contains ("embrave")) {
			embrave = (string)json ["embrave"];
		}
		if (idict.Contains ("hurt")) {
			hurt = int.Parse (json ["hurt"].ToString ());
		}
		if (idict.Contains ("enemy")) {
			enemy = int.Parse (json ["enemy"].ToString ());
		}
		if (idict.Contains ("enemytype")) {
			enemytype = (bool)json ["enemytype"];
		}
		if (idict.Contains ("win")) {
			win = int.Parse (json ["win"].ToString ());
		}
		if (idict.Contains ("fail")) {
			fail = int.Parse (json ["fail"].ToString ());
		}
		if (idict.Contains ("allwin")) {
			allwin = int.Parse (json ["allwin"].ToString ());
		}
		if (idict.Contains ("fightrank")) {
			fightrank = int.Parse (json ["fightrank"].ToString ());
		}
		if (idict.Contains ("sname")) {
			sname = (string)json ["sname"];
		}
	}

	public int[] GetScienceData (GuildScienceType gstype)
	{
		// The enum value is used as a zero-based position in the comma-separated slv and sexp
		// strings, which are split again on every call.
		int index = (int)gstype;
		int lv = int.Parse (slv.ToArray (',', true, true) [index]);
		int exp = int.Parse (sexp.ToArray (',', true, true) [index]);
		return new int[2] {
			lv,
			exp
		};
	}

	private List<User_guild_science> _listGuildScience;

	public void UpdateData ()
	{
		if (_listGuildScience != null) {
			_listGuildScience.Clear ();
		}
		_listGuildScience = null;
	}

	/// <summary>
	/// 公会科技数据
	/// </summary>
	/// <value>The list guild science.</value>
	public List<User_guild_science> ListGuildScience {
		get {
			if (_listGuildScience == null) {
				_listGuildScience = new List<User_guild_science> ();
				string[] slvs = slv.ToArray (',', true, true);
				string[] sexps = sexp.ToArray (',', true, true);
				// Entries pair slv and sexp by position and get a sid of position plus one, so the
				// first entry has sid 1. sexp must hold at least as many entries as slv.
				for (int i = 0; i < slvs.Length; i++) {
					_listGuildScience.Add (new User_guild_science (i + 1, int.Parse (slvs [i]), int.Parse (sexps [i])));
				}
			}
			return _listGuildScience;
		}
	}

	public User_guild_science GetUserGuildScience (int sid)
	{
		// Returns null when no entry has this sid.
		return ListGuildScience.Find (delegate(User_guild_science d) {
			return d.sid == sid;
		});
	}

	public User_guild_science GetUserGuildScience (GuildScienceType gsType)
	{
		return ListGuildScience.Find (delegate(User_guild_science d) {
			// Here the enum value is compared with sid, which is numbered from 1.
			return d.sid == (int)gsType;
		});
	}
}
