/*
 * Keeps one EggGameData per pid, creating it on first lookup, and fills it from server JSON in
 * three parts: base data, user data and user items. LoadUser raises OnEggGameDataChanged after
 * each user record, while the base and item loads raise nothing. IsPlanHasRed reports whether a
 * plan has something to collect.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_GameEgg :IPort
{
	private List<EggGameData> listGameData = new List<EggGameData>();
	public int refreshTime;
	public Action<EggGameData> OnEggGameDataChanged;

	public Port_GameEgg ()
	{
	}

	public void LoadBaseData(JsonData jd)
	{
		// The pid of the first element decides which egg receives the whole array.
		if (jd.IsArray && jd.Count > 0) {
			JsonData temp = jd [0];
			int pid = (int)temp ["pid"];
			EggGameData egg = GetGameData (pid);
			egg.SetBaseData (jd);
		}
	}

	public void LoadRefreshTime(JsonData jd)
	{
		refreshTime = (int)jd;
	}

	public void LoadUserData(JsonData jd)
	{
		if (jd.IsArray) {
			for (int i = 0; i < jd.Count; i++) {
				LoadUser (jd [i]);
			}
		} else {
			LoadUser (jd);
		}
	}

	private void LoadUser(JsonData jd)
	{
		int pid = (int)jd ["pid"];
		EggGameData egg = GetGameData (pid);
		egg.SetUserData (jd);
		if (OnEggGameDataChanged != null)
			OnEggGameDataChanged (egg);
	}

	public void LoadUserEggItem(JsonData jd)
	{
		if (jd.IsArray) {
			for (int i = 0; i < jd.Count; i++) {
				LoadItem (jd [i]);
			}
		} else {
			LoadItem (jd);
		}
	}

	private void LoadItem(JsonData jd)
	{
		int pid = (int)jd ["pid"];
		EggGameData egg = GetGameData (pid);
		egg.SetUserEggItem (jd);
	}

	public List<User_plan_egg> GetAllUserData()
	{
		List<User_plan_egg> temp = new List<User_plan_egg>();
		foreach (EggGameData item in listGameData) {
			if (item != null)
				temp.Add (item.userData);
		}
		return temp;
	}

	/// <summary>
	/// userData can still be null for an egg that this lookup has just created.
	/// </summary>
	public User_plan_egg GetUserData(int pid)
	{
		EggGameData egg = GetGameData (pid);
		return egg.userData;
	}

	/// <summary>
	/// The list is set to null here, so the object must not be used after Destroy.
	/// </summary>
	public void Destroy()
	{
		foreach (EggGameData item in listGameData) {
			item.Destroy ();
		}
		listGameData.Clear ();
		listGameData = null;
		OnEggGameDataChanged = null;
	}

	public List<EggGameData> GetAllEggGameData()
	{
		return listGameData;
	}

	/// <summary>
	/// Never returns null. An unknown pid gets a new empty entry added to the list, so lookups also
	/// register pids.
	/// </summary>
	public EggGameData GetGameData(int pid)
	{
		EggGameData egg = listGameData.Find (d => d.pid == pid);
		if (egg == null) {
			egg = new EggGameData ();
			egg.pid = pid;
			listGameData.Add (egg);
		}
		return egg;
	}

	public User_plan_egg_item GetUserEggItem(int pid,int eid)
	{
		User_plan_egg_item item = null;
		EggGameData egg = GetGameData (pid);
		if (egg != null && egg.listUserItem.ContainsKey (eid))
			item = egg.listUserItem [eid];
		return item;
	}

	//计划页签的红点
	public bool IsPlanHasRed(int pid)
	{
		EggGameData _egg = GetGameData (pid);
		User_plan_egg egg = _egg.userData;
		// Returns true when server time has passed egg.ET or any item has num above 0; an egg
		// without user data returns false.
		if (egg != null) {
			//有可领取的刷新次数
			if (Singleton.Instance.curServerTime - egg.ET > 0)
				return true;
			//有可领取的清除次数
			foreach (User_plan_egg_item item in _egg.listUserItem.Values) {
				if (item.num > 0)
					return true;
			}
		}
		return false;
	}
}
