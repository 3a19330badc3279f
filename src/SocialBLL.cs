/*
 * Holds the social state as plain lists that server replies replace or edit. Every request goes
 * through SocketController.api, the lists change only inside its reply callback, and the caller's
 * callback runs after that. Get is the full load and sets isInitData, which chkIsFriend relies on
 * to avoid fetching again. Load refreshes uSocial and raises onValueChanged. Each notice, apply
 * and flower row carries a SocialFriendInfo built from the same JSON row, with its uid overwritten
 * by the row's own id field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's friends, black list, friend requests, the stamina ("action") given between friends
/// and the flowers received; talks to the server's Social module.
/// </summary>
public class SocialBLL
{
	/// <summary>
	/// A friend or any other player as the friend lists show them: iconId is the first entry of
	/// formation, status 1 while online, timeLogin the last login.
	/// </summary>
	public class SocialFriendInfo
	{
		public int uid;
		public string name;
		public int lv;
		public int iconId;
		public int fight;
		public int flower;
		public int status;
		public int timeLogin;

		/// <summary>
		/// Each field is set only when its key is present and is otherwise left at 0 or null.
		/// iconId comes from the first formation entry ("1203,1305" gives 1203), but a separate
		/// iconId key is read afterwards and wins. int.Parse throws on non-numeric values.
		/// </summary>
		public SocialFriendInfo(JsonData jsonData)
		{
			IDictionary ti = jsonData;
			if (ti.Contains("uid"))
				uid = int.Parse(jsonData["uid"].ToString());
			if (ti.Contains("name"))
				name = jsonData["name"].ToString();
			if (ti.Contains("lv"))
				lv = int.Parse(jsonData["lv"].ToString());
			if (ti.Contains("formation"))
				iconId = int.Parse(jsonData["formation"].ToString().Split(',')[0]);
			if (ti.Contains("iconId"))
				iconId = int.Parse(jsonData["iconId"].ToString());
			if (ti.Contains("fight"))
				fight = int.Parse(jsonData["fight"].ToString());
			if (ti.Contains("flower"))
				flower = int.Parse(jsonData["flower"].ToString());
			if (ti.Contains("status"))
				status = int.Parse(jsonData["status"].ToString());
			if (ti.Contains("timeLogin"))
				timeLogin = int.Parse(jsonData["timeLogin"].ToString());
		}
	}

	~SocialBLL()
	{
		onValueChanged = null;
	}

	/// <summary>
	/// Raised with uSocial by Load, AddFriend and GetFlowerLog.
	/// </summary>
	public Action<user_social> onValueChanged;

	public user_social uSocial = new user_social();
	/// <summary>
	/// Set after the first Get reply, even when that reply lacked some lists.
	/// </summary>
	public bool isInitData;

	public List<SocialFriendInfo> Friends = new List<SocialFriendInfo>();
	/// <summary>
	/// Filled by both GetRandUsers and Search, so whichever reply comes last wins.
	/// </summary>
	public List<SocialFriendInfo> RandUser = new List<SocialFriendInfo>();
	public List<User_social_black> BlackFriends = new List<User_social_black>();
	public List<user_social_fid_applyfor> MakeFriend_Notice = new List<user_social_fid_applyfor>();
	public List<user_social_action_notice> Action_Notice = new List<user_social_action_notice>();
	public List<User_social_action_apply> ActionNoticeApply = new List<User_social_action_apply>();
	public List<User_social_flower> UserSocialFlower = new List<User_social_flower>();
	public List<User_social_flower_log> UserSocialFlowerLog = new List<User_social_flower_log>();

	public int DEFAULT_NUMBEROF_FRIENDS
	{
		get { return uSocial.DEFAULT_NUMBEROF_FRIENDS; }
	}

	/// <summary>
	/// The player's social summary (user_social).
	/// </summary>
	public void Load(JsonData jsonData)
	{
		uSocial.setData(jsonData);
		if (onValueChanged != null) onValueChanged(uSocial);
	}

	/// <summary>
	/// Fetches friends, requests, the stamina given and asked for, and the black list.
	/// </summary>
	public void Get(Action cb)
	{
		// Each list is replaced only when its key is in the reply; lists missing from the reply
		// keep their old contents.
		SocketController.api("Social.getFriends", new JsonData(), delegate (JsonData d)
		{
			IDictionary ti = d;
			if (ti.Contains("user_social"))
				Load(d["user_social"]);
			if (ti.Contains("friends"))
				Friends = ToFriendInfos(d["friends"]);
			if (ti.Contains("applys"))
			{
				MakeFriend_Notice = new List<user_social_fid_applyfor>();
				for (int i = 0; i < d["applys"].Count; i++)
				{
					user_social_fid_applyfor apply = new user_social_fid_applyfor(d["applys"][i]);
					apply.info = new SocialFriendInfo(d["applys"][i]);
					// info.uid is forced to apply_id, the value MakeFriendAgree compares against
					// Friends.
					apply.info.uid = apply.apply_id;
					// sortId records the row's position in the server's array.
					apply.sortId = i;
					MakeFriend_Notice.Add(apply);
				}
			}
			if (ti.Contains("actions"))
				SetActionNotice(d["actions"]);
			if (ti.Contains("actionApplys"))
			{
				ActionNoticeApply = new List<User_social_action_apply>();
				for (int i = 0; i < d["actionApplys"].Count; i++)
				{
					User_social_action_apply apply = new User_social_action_apply(d["actionApplys"][i]);
					apply.info = new SocialFriendInfo(d["actionApplys"][i]);
					apply.info.uid = apply.fid;
					ActionNoticeApply.Add(apply);
				}
			}
			// Blacks are applied after friends, so a player on both lists is removed from Friends.
			if (ti.Contains("blacks"))
				PostGetBlackFriendCb(d["blacks"], null);
			isInitData = true;
			if (cb != null) cb();
		}, true);
	}

	private List<SocialFriendInfo> ToFriendInfos(JsonData list)
	{
		List<SocialFriendInfo> infos = new List<SocialFriendInfo>();
		for (int i = 0; i < list.Count; i++)
		{
			infos.Add(new SocialFriendInfo(list[i]));
		}
		return infos;
	}

	private void SetActionNotice(JsonData list)
	{
		Action_Notice = new List<user_social_action_notice>();
		for (int i = 0; i < list.Count; i++)
		{
			user_social_action_notice notice = new user_social_action_notice(list[i]);
			notice.info = new SocialFriendInfo(list[i]);
			notice.info.uid = notice.fid;
			notice.info.name = notice.fName;
			Action_Notice.Add(notice);
		}
	}

	/// <summary>
	/// Online friends first, then by fight power.
	/// </summary>
	public List<SocialFriendInfo> GetMyFriendSort(List<SocialFriendInfo> list)
	{
		// Sorts a copy, so the caller's list keeps its order.
		List<SocialFriendInfo> sorted = new List<SocialFriendInfo>(list);
		sorted.Sort(delegate (SocialFriendInfo x, SocialFriendInfo y)
		{
			// Higher status first, then higher fight: status 1 with fight 500 comes before status
			// 0 with fight 9000.
			if (x.status != y.status)
				return y.status.CompareTo(x.status);
			return y.fight.CompareTo(x.fight);
		});
		return sorted;
	}

	public void chkIsFriend(int uid, Action<bool> cb)
	{
		// Before the first load, this runs a full Get and answers from its result.
		if (isInitData)
		{
			cb(Friends.Exists(f => f.uid == uid));
			return;
		}
		Get(delegate
		{
			cb(Friends.Exists(f => f.uid == uid));
		});
	}

	public void AddFriend(SocialFriendInfo info)
	{
		// Ignores null and players already listed, so fids never gets the same uid appended twice
		// by this method.
		if (info == null || Friends.Exists(f => f.uid == info.uid))
			return;
		Friends.Add(info);
		// Appends to the comma list: "" becomes "42", and "42" becomes "42,57".
		uSocial.fids = string.IsNullOrEmpty(uSocial.fids) ? info.uid.ToString() : uSocial.fids + "," + info.uid;
		if (onValueChanged != null) onValueChanged(uSocial);
	}

	/// <summary>
	/// Drops a friend from the local data after the server removed them.
	/// </summary>
	public void DelFriendNotice(int uid)
	{
		// Unlike AddFriend, this does not raise onValueChanged.
		Friends.RemoveAll(f => f.uid == uid);
		if (!string.IsNullOrEmpty(uSocial.fids))
		{
			// Empty entries are dropped while splitting, so "42,,57" with 42 removed becomes "57";
			// List.Remove takes out only the first matching entry.
			List<string> fids = new List<string>(uSocial.fids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			fids.Remove(uid.ToString());
			uSocial.fids = string.Join(",", fids.ToArray());
		}
	}

	public void DelFriend(string uid, Action<string> cb)
	{
		JsonData jd = new JsonData();
		jd["fid"] = uid;
		SocketController.api("Social.delFriend", jd, delegate (JsonData d)
		{
			// Matches by the uid's decimal text; uSocial.fids is not touched here.
			Friends.RemoveAll(f => f.uid.ToString() == uid);
			if (cb != null) cb(uid);
		}, true);
	}

	public void GetRandUsers(Action cb)
	{
		SocketController.api("Social.randUsers", new JsonData(), delegate (JsonData d)
		{
			if (((IDictionary)d).Contains("users"))
				RandUser = ToFriendInfos(d["users"]);
			if (cb != null) cb();
		}, true);
	}

	public void Search(string text, Action cb)
	{
		JsonData jd = new JsonData();
		jd["name"] = text;
		SocketController.api("Social.search", jd, delegate (JsonData d)
		{
			if (((IDictionary)d).Contains("users"))
				RandUser = ToFriendInfos(d["users"]);
			if (cb != null) cb();
		}, true);
	}

	public void MakeFriendAskFor(string uid, Action cb)
	{
		JsonData jd = new JsonData();
		jd["fid"] = uid;
		SocketController.api("Social.applyFriend", jd, delegate (JsonData d)
		{
			if (cb != null) cb();
		}, true);
	}

	/// <summary>
	/// Accepts a request (notice id); the callback gets the new friend's uid, or an empty string
	/// when the server says they are already friends.
	/// </summary>
	public void MakeFriendAgree(string id, Action<string> cb)
	{
		JsonData jd = new JsonData();
		jd["id"] = id;
		SocketController.api("Social.agreeFriend", jd, delegate (JsonData d)
		{
			// The notice is looked up before Load runs, by its id compared as text.
			user_social_fid_applyfor apply = MakeFriend_Notice.Find(p => p.id.ToString() == id);
			if (((IDictionary)d).Contains("user_social"))
				Load(d["user_social"]);
			bool isFriend = apply != null && Friends.Exists(f => f.uid == apply.apply_id);
			// An empty string when no notice matched the id or the player is already in Friends;
			// otherwise the new friend's apply_id.
			if (cb != null) cb(apply == null || isFriend ? string.Empty : apply.apply_id.ToString());
		}, true);
	}

	public void MakeFriendCancel(string id, Action<string> cb)
	{
		JsonData jd = new JsonData();
		jd["id"] = id;
		SocketController.api("Social.refuseFriend", jd, delegate (JsonData d)
		{
			if (cb != null) cb(id);
		}, true);
	}

	public void SendAction(string fid, Action cb)
	{
		SendActions(fid, cb);
	}

	/// <summary>
	/// Gives stamina to the friends in fids (comma separated).
	/// </summary>
	public void SendActions(string fids, Action cb)
	{
		JsonData jd = new JsonData();
		jd["fids"] = fids;
		SocketController.api("Social.sendAction", jd, delegate (JsonData d)
		{
			if (((IDictionary)d).Contains("user_social"))
				Load(d["user_social"]);
			// Marks every apply row whose fid is in the list, e.g. "12,34" marks the rows for 12
			// and 34, so they stop counting in GetSocialNoticeNum.
			string[] sent = fids.Split(',');
			for (int i = 0; i < ActionNoticeApply.Count; i++)
			{
				if (Array.IndexOf(sent, ActionNoticeApply[i].fid.ToString()) != -1)
					ActionNoticeApply[i].isGive = true;
			}
			if (cb != null) cb();
		}, true);
	}

	/// <summary>
	/// Takes the stamina of the notices in ids (comma separated).
	/// </summary>
	public void GetAction(string ids, Action<string> cb)
	{
		JsonData jd = new JsonData();
		jd["ids"] = ids;
		SocketController.api("Social.getAction", jd, delegate (JsonData d)
		{
			if (((IDictionary)d).Contains("user_social"))
				Load(d["user_social"]);
			string[] got = ids.Split(',');
			// Notices whose id appears in the comma list are removed locally.
			Action_Notice.RemoveAll(n => Array.IndexOf(got, n.id.ToString()) != -1);
			if (cb != null) cb(ids);
		}, true);
	}

	public void GetActionNotice(Action cb)
	{
		SocketController.api("Social.actionNotice", new JsonData(), delegate (JsonData d)
		{
			if (((IDictionary)d).Contains("actions"))
				SetActionNotice(d["actions"]);
			if (cb != null) cb();
		}, true);
	}

	/// <summary>
	/// Asks every friend for stamina.
	/// </summary>
	public void RequestFriActions(Action cb)
	{
		SocketController.api("Social.requestAction", new JsonData(), delegate (JsonData d)
		{
			if (cb != null) cb();
		}, true);
	}

	public int GetSocialNoticeNum()
	{
		// Counts every friend request, stamina notices whose passtime is still ahead of the server
		// time, and apply rows not yet answered whose time is still ahead, so expired ones drop
		// out.
		int now = Singleton.Instance.curServerTime;
		return MakeFriend_Notice.Count
			+ Action_Notice.FindAll(n => n.passtime > now).Count
			+ ActionNoticeApply.FindAll(a => !a.isGive && a.time > now).Count;
	}

	public bool CheckInBlack(string uid)
	{
		// Compares fid as decimal text against the given uid.
		return BlackFriends.Exists(b => b.fid.ToString() == uid);
	}

	/// <summary>
	/// Replaces the black list with the server's.
	/// </summary>
	public void PostGetBlackFriendCb(JsonData blacks, Action cb)
	{
		// A fresh list, so old entries are gone even if the reply holds none; cb may be null.
		BlackFriends = new List<User_social_black>();
		AddBlackFriend(blacks);
		if (cb != null) cb();
	}

	/// <summary>
	/// Adds black-list rows (one or an array); a blacked friend is no longer a friend.
	/// </summary>
	public void AddBlackFriend(JsonData blacks)
	{
		// Accepts an array or a single object; other JSON values add nothing.
		if (blacks.IsArray)
		{
			for (int i = 0; i < blacks.Count; i++)
			{
				AddBlack(new User_social_black(blacks[i]));
			}
		}
		else if (blacks.IsObject)
		{
			AddBlack(new User_social_black(blacks));
		}
	}

	private void AddBlack(User_social_black black)
	{
		// A repeated fid replaces the earlier row, and the player leaves Friends; uSocial.fids is
		// left unchanged.
		BlackFriends.RemoveAll(b => b.fid == black.fid);
		BlackFriends.Add(black);
		Friends.RemoveAll(f => f.uid == black.fid);
	}

	/// <summary>
	/// Flowers received (UserSocialFlower) and sent (UserSocialFlowerLog), with who sent or got them.
	/// </summary>
	public void GetFlowerLog(Action cb)
	{
		// Each list is rebuilt only when its key is present, then listeners are told even if
		// nothing changed.
		SocketController.api("Social.flowerLog", new JsonData(), delegate (JsonData d)
		{
			IDictionary ti = d;
			if (ti.Contains("flowers"))
			{
				UserSocialFlower = new List<User_social_flower>();
				for (int i = 0; i < d["flowers"].Count; i++)
				{
					User_social_flower flower = new User_social_flower(d["flowers"][i]);
					flower.socialFriendInfo = new SocialFriendInfo(d["flowers"][i]);
					flower.socialFriendInfo.uid = flower.fid;
					UserSocialFlower.Add(flower);
				}
			}
			if (ti.Contains("logs"))
			{
				UserSocialFlowerLog = new List<User_social_flower_log>();
				for (int i = 0; i < d["logs"].Count; i++)
				{
					User_social_flower_log log = new User_social_flower_log(d["logs"][i]);
					log.socialFriendInfo = new SocialFriendInfo(d["logs"][i]);
					log.socialFriendInfo.uid = log.fid;
					UserSocialFlowerLog.Add(log);
				}
			}
			if (onValueChanged != null) onValueChanged(uSocial);
			if (cb != null) cb();
		}, true);
	}

	/// <summary>
	/// Opens the send-flower screen for a player; cb runs once it opens, sendFlowerCb when it
	/// closes again.
	/// </summary>
	public void SendFlowerPerson(string uid, Action cb, Action sendFlowerCb = null)
	{
		// A friend already in the local list opens the screen at once, with no request.
		SocialFriendInfo info = Friends.Find(f => f.uid.ToString() == uid);
		if (info != null)
		{
			OpenSendFlower(info, cb, sendFlowerCb);
			return;
		}
		JsonData jd = new JsonData();
		jd["fid"] = uid;
		SocketController.api("Social.userInfo", jd, delegate (JsonData d)
		{
			// not under "user", which the dispatcher takes for the player's own
			if (((IDictionary)d).Contains("userInfo"))
				OpenSendFlower(new SocialFriendInfo(d["userInfo"]), cb, sendFlowerCb);
		}, true);
	}

	private void OpenSendFlower(SocialFriendInfo info, Action cb, Action sendFlowerCb)
	{
		// sendFlowerCb is attached to the after-enter event of the view's second state transition,
		// so it fires each time that state is entered.
		MainController.OpenUI("SocialSendFlower", null, info, true, false, delegate (UnityEngine.GameObject o)
		{
			if (sendFlowerCb != null)
			{
				UIView component = o.GetComponent<UIView>();
				component.stateTransform[1].callAfterEnterState.AddListener(delegate { sendFlowerCb(); });
			}
		});
		// cb runs right after OpenUI returns, not from the load callback.
		if (cb != null) cb();
	}
}
