using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's achievements (user_achieve), by id; DataPort creates and resets it. The new-server
/// activity window lists them: recharge and spending tiers in its sum tab, the rest in its
/// achievement tab.
/// </summary>
public class AchievePort
{
	/// <summary>
	/// User_achieve.type of the accumulated recharge tiers; TYPE_COST those of the spending ones.
	/// </summary>
	public const int TYPE_RECHARGE = 1;
	public const int TYPE_COST = 2;

	private Dictionary<int, User_achieve> queue = new Dictionary<int, User_achieve>();

	public event System.Action<User_achieve> onValueChanged;

	~AchievePort()
	{
		this.onValueChanged = null;
	}

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				this.AddUserAchieve(jsonData[i]);
			}
		}
		else
		{
			this.AddUserAchieve(jsonData);
		}
	}

	private void AddUserAchieve(JsonData jsonData)
	{
		int id = (int)jsonData["id"];
		User_achieve ua;
		if (this.queue.TryGetValue(id, out ua))
		{
			ua.SetData(jsonData);
		}
		else
		{
			ua = new User_achieve(jsonData);
			this.queue.Add(id, ua);
		}
		if (this.onValueChanged != null)
		{
			this.onValueChanged(ua);
		}
	}

	public User_achieve GetUserAchieve(int id)
	{
		User_achieve ua;
		return this.queue.TryGetValue(id, out ua) ? ua : null;
	}

	/// <summary>
	/// The achievements of one type, by id.
	/// </summary>
	public List<User_achieve> GetListByType(int type)
	{
		List<User_achieve> list = new List<User_achieve>();
		foreach (User_achieve ua in this.queue.Values)
		{
			if (ua.type == type)
			{
				list.Add(ua);
			}
		}
		list.Sort((a, b) => a.id.CompareTo(b.id));
		return list;
	}

	/// <summary>
	/// The achievements that are no recharge or spending tier, by id.
	/// </summary>
	public List<User_achieve> GetListAchieve()
	{
		List<User_achieve> list = new List<User_achieve>();
		foreach (User_achieve ua in this.queue.Values)
		{
			if (ua.type != TYPE_RECHARGE && ua.type != TYPE_COST)
			{
				list.Add(ua);
			}
		}
		list.Sort((a, b) => a.id.CompareTo(b.id));
		return list;
	}
}
