/*
 * Stores the player's farm plots, friends' public plots, friends, visit records and wish data from
 * server JSON, each keyed by the record's id or uid and merged in place when seen again. Getters
 * return fresh lists copied from the dictionaries, and the red-dot checks compare plot maturity
 * with the current server time. Plot loads report the new plot count through onValueChanged, and
 * wish loads pass the wish object through onValueChangedWish.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class FarmPort
{
	#region 玩家农场土地相关
	/// <summary>
	/// Receives the plot count after each plot record, so an array of n records raises it n times.
	/// </summary>
	public event Action<int> onValueChanged;
	private Dictionary<int, User_farm> queue =new  Dictionary<int, User_farm>();
	private Dictionary<int, User_farm> friendFarmqueue = new Dictionary<int, User_farm>();
	private Dictionary<int, Friend> friendqueue = new Dictionary<int, Friend>();
	private Dictionary<int, User_social_visit> socialvisitqueue = new Dictionary<int, User_social_visit>();

	/// <summary>
	/// Finalizer drops the listeners of both events.
	/// </summary>
	~FarmPort() {
		onValueChanged = null;
		onValueChangedWish = null;
	}

	public void Load(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(int i = 0; i < jsonData.Count; i ++) {
				AddUserFarm(jsonData[i]);
			}
		} else {
			AddUserFarm(jsonData);
		}
	}

	private void AddUserFarm(JsonData jsonData) {
		int id = (int)jsonData["id"];
		if(queue.ContainsKey(id)) {
			User_farm uf = queue[id];
			uf.SetData(jsonData);
		} else {
			queue.Add(id, new User_farm(jsonData));
		}
		if(onValueChanged != null) {
			onValueChanged(queue.Count);
		}
	}

	public void LoadFriendFarm(JsonData jsonData) {
		if(jsonData.IsArray) {
		     // An array replaces all friend plots with a fresh dictionary, while a single object
		     // is merged into the current one.
		     friendFarmqueue = new Dictionary<int, User_farm>();
			for(int i = 0; i < jsonData.Count; i ++) {
				AddFriendFarm(jsonData[i]);
			}
		} else {
			AddFriendFarm(jsonData);
		}
	}

	private void AddFriendFarm(JsonData jsonData) {
		int id = (int)jsonData["id"];
		if(friendFarmqueue.ContainsKey(id)) {
			User_farm uf = friendFarmqueue[id];
			uf.SetData(jsonData);
		} else {
			friendFarmqueue.Add(id, new User_farm(jsonData));
		}
	}

	public User_wish wishData;
	public event Action<User_wish> onValueChangedWish;

	public void LoadWish(JsonData jsonData) {
		// The first wish payload builds the object; later payloads update that same instance, so
		// listeners always get one shared object.
		if(wishData == null) {
			wishData = new User_wish(jsonData);
		} else {
			wishData.SetData(jsonData);
		}
		if(onValueChangedWish != null) {
			onValueChangedWish(wishData);
		}
	}
	
	/// <summary>
	/// 查询玩家农场土地 
	/// </summary>
	public List<User_farm> GetAllUserFarm() {
		List<User_farm> queueCache = new List<User_farm>();
		foreach(User_farm uf in queue.Values) {
			queueCache.Add(uf);
		}
		return queueCache;
	}

	public User_farm GetUserFarm(int id) {
		if(queue.ContainsKey(id)) {
			return queue[id] ;
		}
		return null;
	}

	public User_farm GetUserFarmLandId(int landId) {
		// Matches on farmid rather than the dictionary key and returns the first hit, or null.
		foreach(User_farm uf in queue.Values) {
			if(landId == uf.farmid) {
				return uf;
			}
		}
		return null;
	}

	public User_farm GetUserFarmLandId(int landId, List<User_farm> curUserFarm) {
		// i holds the count and n the index; returns the first plot in the given list with that
		// farmid, or null.
		for (int i = curUserFarm.Count, n = 0; n < i; n++) {
			if(landId == curUserFarm[n].farmid) {
				return curUserFarm[n];
			}
		}
		return null;
	}

	/// <summary>
	/// 注意协议可能会有端口数据变化的情况，只能找数量
	/// </summary>
	public int GetUserFarmNum() {
		return queue.Count;
	}

	#endregion

	#region 好友
	public void LoadFriend(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(int i = 0; i < jsonData.Count; i ++) {
				AddUserFriend(jsonData[i]);
			}
		} else {
			AddUserFriend(jsonData);
		}
	}

	private void AddUserFriend(JsonData jsonData) {
		int fid = (int)jsonData["uid"];
		if(friendqueue.ContainsKey(fid)) {
			Friend uf = friendqueue[fid];
			uf.SetData(jsonData);
		} else {
			friendqueue.Add(fid, new Friend(jsonData));
		}
	}
	#endregion

	#region 留言
	public void LoadSocialVisit(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(int i = 0; i < jsonData.Count; i ++) {
				AddUserSocialVisit(jsonData[i]);
			}
		} else {
			AddUserSocialVisit(jsonData);
		}
	}

	private void AddUserSocialVisit(JsonData jsonData) {
		int fid = (int)jsonData["uid"];
		if(socialvisitqueue.ContainsKey(fid)) {
			User_social_visit uf = socialvisitqueue[fid];
			uf.SetData(jsonData);
		} else {
			socialvisitqueue.Add(fid, new User_social_visit(jsonData));
		}
	}
	
	public List<User_social_visit> GetAllUserSocialVisit() {
		List<User_social_visit> queueCache = new List<User_social_visit>();
		foreach(User_social_visit uf in socialvisitqueue.Values) {
			queueCache.Add(uf);
		}
		return queueCache;
	}
	#endregion

	#region 查询玩家好友
	
	/// <summary>
	/// 查询玩家好友
	/// </summary>
	public List<Friend> GetAllUserFarmFriends() {
		List<Friend> queueCache = new List<Friend>();
		foreach(Friend uf in friendqueue.Values) {
			queueCache.Add(uf);
		}
		return queueCache;
	}

	public void DelUserFarmFriends(string _fid ) {
		
		// int.Parse throws on text that is not an integer; an id that is not present changes
		// nothing.
		if (friendqueue.ContainsKey(int.Parse(_fid)))
		{
			friendqueue.Remove(int.Parse(_fid));

		}
	}
	
	/// <summary>
	/// 获取好友公开的农场数据
	/// </summary>
	public List<User_farm> GetFriendFarms() {
		List<User_farm> queueCache = new List<User_farm>();
		foreach(User_farm uf in friendFarmqueue.Values) {
			queueCache.Add(uf);
		}
		return queueCache;
	}
	
	/// <summary>
	/// 查询公开的farm
	/// </summary>
	public User_farm GetFriendFarm(int id) {
		if(friendFarmqueue.ContainsKey(id)) {
			return friendFarmqueue[id] ;
		}
		return null;
	}
	#endregion

	#region 红点提示
	public int isCanPlant() {
		// Returns 0 when any planted plot has matured (matureET at or before server time), else 1
		// when some plot is empty (seedid 0), else -1. Example: empty, growing and mature plots
		// give 0, since the mature plot stops the loop; empty and growing plots give 1.
		int _res = -1;
		foreach(User_farm uf in queue.Values) {
			if(uf.seedid == 0) {
				 _res = 1;
			}
			if(uf.seedid != 0 && uf.matureET <= Singleton.Instance.curServerTime) {
				_res = 0;
				break;
			}
		}

		return _res;
	}

	/// <summary>
	/// 是否有可以采摘
	/// </summary>
	/// <returns></returns>
	public bool isCanGaher() {
		bool _res = false;
		foreach(User_farm uf in queue.Values) {
			// True when at least one planted plot's matureET is at or before the current server
			// time.
			if(uf.seedid != 0 && uf.matureET <= Singleton.Instance.curServerTime) {
				_res = true;
			}
		}
		return _res;
	}
	#endregion

	#region 社交访问
	public List<User_social_visit> GetAllSocialVisit()
	{
		// Builds a new list on each call, so changing it leaves socialvisitqueue as it was.
		List<User_social_visit> queueCache = new List<User_social_visit>();
		foreach(User_social_visit uf in socialvisitqueue.Values) {
			queueCache.Add(uf);
		}
		return queueCache;
	}
	#endregion
}
