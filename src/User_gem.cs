/*
 * Holds a user's gem stack and resolves its gem definition on demand. BaseGem searches
 * DataPort.gem.ListBaseGem for the entry whose id matches gid and caches it. Every constructor and
 * SetData clear that cache, while assigning gid directly keeps the earlier lookup.
 */
using LitJson;

public class User_gem
{
	public User_gem (JsonData jsonData)
	{
		SetData (jsonData);
	}

	public User_gem (int gid, int num)
	{
		this.gid = gid;
		this.num = num;
		this.baseData = null;
	}

	public User_gem (int uid, int gid, int num)
	{
		this.uid = uid;
		this.gid = gid;
		this.num = num;
		this.baseData = null;
	}

	public User_gem ()
	{
		this.baseData = null;
	}

	public int id{ get; set; }

	public int uid{ get; set; }

	public int gid{ get; set; }

	public int num{ get; set; }

	private Base_gem baseData;

	private JsonData jsonData;

	public Base_gem BaseGem {
		get {
			if (baseData == null) {
				baseData = DataPort.gem.ListBaseGem.Find (delegate(Base_gem d) {
						return d.id == gid;
				});
			}
			return baseData;
		}
	}

	public void SetData (JsonData d)
	{
		this.id = (int)d ["id"];
		this.uid = (int)d ["uid"];
		this.gid = (int)d ["gid"];
		this.num = (int)d ["num"];
		this.baseData = null;
	}

	/// <summary>
	/// The copy starts with no cached definition and looks it up again on first use.
	/// </summary>
	public User_gem Copy ()
	{
		return new User_gem () {
			id = this.id,
			uid = this.uid,
			gid = this.gid,
			num = this.num,
		};
	}
}
