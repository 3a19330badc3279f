/*
 * Holds one guild member's record and derives a display score from its comma-separated score
 * string. SetData writes only the keys present and resets the cached score whenever score arrives.
 * scoreShow computes the score lazily and caches it, using -1 as the empty marker.
 */
using System.Collections;
using LitJson;
using SimpleSQL;

public class User_guild_member
{
	public User_guild_member (JsonData json)
	{
		SetData (json);
	}

	[PrimaryKey]
	public int id{ get; set; }

	public int gid{ get; set; }

	public int uid{ get; set; }

	public string name{ get; set; }

	public int lv{ get; set; }

	public int duty{ get; set; }

	public int devote{ get; set; }

	public int todayDevote{ get; set; }

	public int timeLogin{ get; set; }

	public int exitTime{ get; set; }

	public int signTime{ get; set; }

	public string signAward{ get; set; }

	public string[] active{ get; set; }

	public int num{ get; set; }

	public string thumbs{ get; set; }

	public string score{ get; set; }

	/// <summary>
	/// -1 marks that no score is cached; any other value is returned as is.
	/// </summary>
	private double _tscore = -1;

	public double scoreShow {
		get {
			if (_tscore != -1) {
				return _tscore;
			}
			if (string.IsNullOrEmpty (score) || score.Equals ("0,0,0")) {
				_tscore = 0;
				return 0;
			}
			string[] _sarts = score.ToArray (',', true, true);
			int _s = int.Parse (_sarts [0]);
			// The middle count gets one added, so a zero count never divides by zero: "4,0,2"
			// gives 6 / 1 = 6.0.
			int _n = int.Parse (_sarts [1]) + 1;
			int _ss = int.Parse (_sarts [2]);
			var _rs = (double)(_s + _ss) / _n;
			// The result is rounded to one decimal through text: "8,2,3" gives 11 / 3 = 3.666...,
			// which is formatted as 3.7 and cached.
			_tscore = double.Parse (_rs.ToString ("0.0"));
			return _tscore;
		}
	}

	public void SetData (JsonData json)
	{
		IDictionary idict = (IDictionary)json;
		if (idict.Contains ("id")) {
			id = int.Parse (json ["id"].ToString ());
		}
		if (idict.Contains ("gid")) {
			gid = int.Parse (json ["gid"].ToString ());
		}
		if (idict.Contains ("uid")) {
			uid = int.Parse (json ["uid"].ToString ());
		}
		if (idict.Contains ("name")) {
			name = (string)json ["name"];
		}
		if (idict.Contains ("lv")) {
			lv = int.Parse (json ["lv"].ToString ());
		}
		if (idict.Contains ("duty")) {
			duty = int.Parse (json ["duty"].ToString ());
		}
		if (idict.Contains ("devote")) {
			devote = int.Parse (json ["devote"].ToString ());
		}
		if (idict.Contains ("todayDevote")) {
			todayDevote = int.Parse (json ["todayDevote"].ToString ());
		}
		if (idict.Contains ("timeLogin")) {
			timeLogin = int.Parse (json ["timeLogin"].ToString ());
		}
		if (idict.Contains ("exitTime")) {
			exitTime = int.Parse (json ["exitTime"].ToString ());
		}
		if (idict.Contains ("signTime")) {
			signTime = int.Parse (json ["signTime"].ToString ());
		}
		if (idict.Contains ("signAward")) {
			signAward = (string)json ["signAward"];
		}
		if (idict.Contains ("active")) {
			active = json ["active"].ToString ().ToArray (',', true, true);
		}
		if (idict.Contains ("num")) {
			num = int.Parse (json ["num"].ToString ());
		}
		if (idict.Contains ("thumbs")) {
			thumbs = json ["thumbs"].ToString ();
		}
		if (idict.Contains ("score")) {
			// Clears the cache first so the next scoreShow read recomputes from the new string.
			_tscore = -1;
			score = json ["score"].ToString ();
		}
	}

	public int LoginDay ()
	{
		if (this.timeLogin != 0) {
			// Counts whole days since timeLogin on the server clock in seconds, rounded down, so
			// 90000 seconds gives 1. An unset timeLogin of 0 returns 0.
			int du = Singleton.Instance.curServerTime - this.timeLogin;
			int days = du / 3600 / 24;
			return days;
		}
		return 0;
	}
}
