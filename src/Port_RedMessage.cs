using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The red dots. Each dot is a node named by a path ("role/property/title"); a node is red when
/// its own check says so or any node below it is red. RedNode objects listen on their node;
/// callers refresh a node after its data changed, children before parents. Things already seen
/// (titles, activities, clicked nodes) are recorded on this device per player.
/// </summary>
public class Port_RedMessage
{
	/// <summary>
	/// Red flags the server keeps for the player (RedType names as keys).
	/// </summary>
	private Dictionary<RedType, bool> redStatus = new Dictionary<RedType, bool>();

	private Dictionary<string, System.Func<bool>> rules = new Dictionary<string, System.Func<bool>>();
	private Dictionary<string, bool> states = new Dictionary<string, bool>();
	private Dictionary<string, Action<bool, int>> listeners = new Dictionary<string, Action<bool, int>>();

	/// <summary>
	/// Nodes red until first clicked (kept on the device), and nodes red until clicked once in this
	/// run.
	/// </summary>
	private Dictionary<string, int> oneHasRed = new Dictionary<string, int>();
	private HashSet<string> clickedOnce = new HashSet<string>();

	public bool firstWorldBossHasData = false;

	/// <summary>
	/// Sets up the checks of the nodes that have one of their own.
	/// </summary>
	public void init()
	{
		rules.Clear();
		rules["menu/mail"] = () => DataPort.mail.hasAvailable;
		rules["menu/social"] = () => DataPort.social.GetSocialNoticeNum() > 0;
		rules["menu/social/flowerRecord/page99"] = () => GetRedStatus(RedType.Flower99);
		rules["copyAct/worldBoss/apply/battle"] = () => GetRedStatus(RedType.WorldBossInvite);
		rules["copyAct/worldBoss/apply/record"] = () => GetRedStatus(RedType.WorldBossAccept);
		rules["actSeven"] = () =>
		{
			if (!DataPort.seven.IsOpenActivityCrazy()) return false;
			for (int i = 1; i <= 7; i++)
			{
				if (DataPort.seven.IsCanGetDay(i)) return true;
			}
			return false;
		};
		rules["role/property/title"] = () => HasUnreadTitle("role/property/title");
		rules["menu/title/flower"] = () => HasUnreadTitle("menu/title/flower");
		rules["card/time"] = () => DataPort.box.userBoxData != null && DataPort.box.userBoxData.oneET <= 0;
		rules["mission"] = () => DataPort.mission.isHaveNew();
		rules["mission/today"] = () => DataPort.missionDaily.isHaveNew();
		rules["artifact/active"] = () => DataPort.artifact.IsCheckArtifactActivity();
		rules["artifact/upgrade"] = () => DataPort.artifact.IsArtifactDiskRed();
	}

	/// <summary>
	/// Server red flags: each key a RedType name, true/1 for red.
	/// </summary>
	public void Load(JsonData jsonData)
	{
		foreach (RedType t in System.Enum.GetValues(typeof(RedType)))
		{
			if (((IDictionary)jsonData).Contains(t.ToString()))
			{
				string v = jsonData[t.ToString()].ToString().ToLower();
				redStatus[t] = v == "1" || v == "true";
			}
		}
	}

	public bool GetRedStatus(RedType type)
	{
		bool red;
		return redStatus.TryGetValue(type, out red) && red;
	}

	/// <summary>
	/// add 1 to listen on a node, -1 to stop.
	/// </summary>
	public void HandlerNodeListener(string name, Action<bool, int> cb, int add)
	{
		Action<bool, int> cur;
		listeners.TryGetValue(name, out cur);
		listeners[name] = add > 0 ? cur + cb : cur - cb;
	}

	private bool IsUnder(string child, string name)
	{
		return child.Length > name.Length && child.StartsWith(name) && child[name.Length] == '/';
	}

	private bool Compute(string name)
	{
		System.Func<bool> rule;
		if (rules.TryGetValue(name, out rule) && rule())
		{
			return true;
		}
		int index;
		if (oneHasRed.TryGetValue(name, out index) && !clickedOnce.Contains(name))
		{
			return true;
		}
		foreach (string child in rules.Keys)
		{
			if (IsUnder(child, name) && rules[child]())
			{
				return true;
			}
		}
		foreach (KeyValuePair<string, bool> kv in states)
		{
			if (kv.Value && IsUnder(kv.Key, name) && !rules.ContainsKey(kv.Key))
			{
				return true;
			}
		}
		return false;
	}

	private void Notify(string name, bool red, int index)
	{
		states[name] = red;
		Action<bool, int> cb;
		if (listeners.TryGetValue(name, out cb) && cb != null)
		{
			cb(red, index);
		}
	}

	/// <summary>
	/// Works out a node again and tells its listeners; "all" does every node.
	/// </summary>
	public void UpdateMessageByName(string name, object data = null)
	{
		if (name == "all")
		{
			UpdateAll();
			return;
		}
		Notify(name, Compute(name), -1);
	}

	/// <summary>
	/// Every node with a check or a listener, deepest first so parents see their children.
	/// </summary>
	public void UpdateAll()
	{
		List<string> names = new List<string>(rules.Keys);
		foreach (string n in listeners.Keys)
		{
			if (!names.Contains(n)) names.Add(n);
		}
		names.Sort((a, b) => b.Split('/').Length.CompareTo(a.Split('/').Length));
		foreach (string n in names)
		{
			Notify(n, Compute(n), -1);
		}
	}

	private string RecordKey(string name)
	{
		return DataPort.user.GetUser().uid + "_red_" + name;
	}

	private List<string> ReadRecords(string name)
	{
		string s = PlayerPrefs.GetString(RecordKey(name), string.Empty);
		return s == string.Empty ? new List<string>() : new List<string>(s.Split(','));
	}

	private void AddRecords(string name, List<string> ids)
	{
		List<string> list = ReadRecords(name);
		foreach (string id in ids)
		{
			if (!list.Contains(id)) list.Add(id);
		}
		PlayerPrefs.SetString(RecordKey(name), string.Join(",", list.ToArray()));
	}

	/// <summary>
	/// Marks a node as red until it is first clicked (SetPointerDownActive); index is the dot.
	/// </summary>
	public void SetDicOneHasRed(string name, int index)
	{
		if (PlayerPrefs.GetInt(RecordKey(name) + "_entered", 0) == 1)
		{
			return;
		}
		oneHasRed[name] = index;
		Notify(name, true, index);
	}

	/// <summary>
	/// The first click on a node: its one-time red goes for good.
	/// </summary>
	public void SetPointerDownActive(string name, bool active)
	{
		if (active)
		{
			return;
		}
		PlayerPrefs.SetInt(RecordKey(name) + "_entered", 1);
		oneHasRed.Remove(name);
		UpdateMessageByName(name);
	}

	/// <summary>
	/// A click on a node that is red until clicked once in this run.
	/// </summary>
	public void SetPointerDownOneActive(string name, bool active)
	{
		if (active)
		{
			clickedOnce.Remove(name);
		}
		else
		{
			clickedOnce.Add(name);
		}
		UpdateMessageByName(name);
	}

	/// <summary>
	/// A click on a node carrying data (such as an activity id): that thing counts as seen.
	/// </summary>
	public void OnRedNodeClick(string name, string data)
	{
		if (!string.IsNullOrEmpty(data))
		{
			AddRecords(name, new List<string>() { data });
		}
		UpdateMessageByName(name);
	}

	/// <summary>
	/// True while the activity has not been looked at yet.
	/// </summary>
	public bool IsActivityNewRed(int id)
	{
		return !ReadRecords("activity").Contains(id.ToString());
	}

	public void UpdateActivityPanel()
	{
		UpdateMessageByName("activity/new");
		UpdateMessageByName("activity");
	}

	/// <summary>
	/// tid if the player has seen that title under the node, else 0.
	/// </summary>
	public int ReadRedRecord(string uid, string name, string tid)
	{
		string s = PlayerPrefs.GetString(uid + "_red_" + name, string.Empty);
		return Array.IndexOf(s.Split(','), tid) != -1 ? int.Parse(tid) : 0;
	}

	/// <summary>
	/// Marks a title as seen under the node; 0 marks every title just earned.
	/// </summary>
	public void onUpdateTitleRec(string name, int tid)
	{
		List<string> ids = new List<string>();
		if (tid != 0)
		{
			ids.Add(tid.ToString());
		}
		else
		{
			foreach (User_title ut in DataPort.title.user_title_manager.ListUserTitleData)
			{
				if (ut.status == 1) ids.Add(ut.tid.ToString());
			}
		}
		AddRecords(name, ids);
	}

	private bool HasUnreadTitle(string name)
	{
		List<string> read = ReadRecords(name);
		return DataPort.title.user_title_manager.ListUserTitleData.Exists(ut => ut.status == 1 && !read.Contains(ut.tid.ToString()));
	}

	/// <summary>
	/// Whether a god's gem sockets (all, or the one at index) can take or raise a gem.
	/// </summary>
	public bool CheckForHeroGemRedMessage(User_pet up, int index = -1)
	{
		if (index == -1)
		{
			return DataPort.pet.IsPetCanEquipGem(up) || DataPort.pet.IsPetGemUpLv(up);
		}
		return DataPort.pet.IsCanEquipGem(up, index) || DataPort.pet.IsCanGemUpLv(up, index);
	}

	public bool CheckHeroSkillRedMessage(User_pet up)
	{
		return DataPort.pet.IsPetCanUpgradeSkills(up) || DataPort.pet.IsPetCanStudySkill(up);
	}

	/// <summary>
	/// The event stages were looked at.
	/// </summary>
	public void UpdateCopyActReadMessage()
	{
		PlayerPrefs.SetInt(RecordKey("copyAct") + "_read", Singleton.Instance.curServerTime);
		UpdateMessageByName("copyAct");
	}

	public void UpdateShopReadMessage()
	{
		PlayerPrefs.SetInt(RecordKey("shop") + "_read", Singleton.Instance.curServerTime);
	}

	public void UpdateShopSilverReadMessage()
	{
		PlayerPrefs.SetInt(RecordKey("shop/silver") + "_read", Singleton.Instance.curServerTime);
	}

	public void UpdateShopLadderReadMessage(bool update)
	{
		PlayerPrefs.SetInt(RecordKey("shop/ladder") + "_read", Singleton.Instance.curServerTime);
		if (update)
		{
			UpdateMessageByName("ladder/record");
		}
	}

	public void InitWorldBossHasData()
	{
		firstWorldBossHasData = true;
	}

	public void InitWorldBossRedMessage()
	{
		UpdateMessageByName("copyAct/worldBoss/apply/battle");
		UpdateMessageByName("copyAct/worldBoss/apply/record");
		UpdateMessageByName("copyAct/worldBoss/apply");
		UpdateMessageByName("copyAct/worldBoss");
		UpdateMessageByName("copyAct");
	}

	public void Destroy()
	{
		listeners.Clear();
		states.Clear();
		oneHasRed.Clear();
		clickedOnce.Clear();
		redStatus.Clear();
	}
}
