/*
 * Holds one guild science level and experience, looking up its definition by sid from the database
 * on first use. Reset drops that definition, and Copy starts without it.
 */
using SimpleSQL;

public class User_guild_science
{
	public User_guild_science ()
	{
	}

	public User_guild_science (int sid, int lv, int exp)
	{
		this.sid = sid;
		this.lv = lv;
		this.exp = exp;
	}

	public int sid{ get; set; }

	public int lv{ get; set; }

	public int exp{ get; set; }

	private Base_guild_science baseData;

	public Base_guild_science BaseGuildScience {
		get {
			if (baseData == null) {
				baseData = Singleton.Instance.DBH.SelectFirstDB<Base_guild_science> (
					"base_guild_science", "id=" + sid);
			}
			return baseData;
		}
	}

	public int Count ()
	{
		// lv indexes ListCount directly, so lv must be below the array length.
		return int.Parse (BaseGuildScience.ListCount [lv]);
	}

	public void Reset ()
	{
		baseData = null;
	}

	public User_guild_science Copy ()
	{
		return new User_guild_science () {
			sid = sid,
			lv = lv,
			exp = exp
		};
	}

	/// <summary>
	/// 判断科技是否已达最高等级
	/// </summary>
	public bool IsLvTop ()
	{
		// Returns true once lv reaches ListCount.Length. With 5 entries, lv 4 is not top and lv 5
		// is, which is exactly where Count would go past the array.
		return lv + 1 > BaseGuildScience.ListCount.Length;
	}
}
