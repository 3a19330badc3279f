/*
 * Shows a player card popup for a chat sender. Show places the small tip at a position;
 * onClickData asks the server through Chat.GetChatPlayerData and ShowData fills the name, fight
 * value, captain icon and up to five pets, then switches to the data panel. onClickSend opens a
 * private chat only for friends, and onClickFriend sends a friend request. Five User_pet objects
 * are created once in initPet and reused for every lookup.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChatNameTip : MonoBehaviour
{
	[SerializeField] ChatAll cParent;
	[SerializeField] Transform tip;
	[SerializeField] Transform data;
	string uid;
	[SerializeField] GameObject icon;
	[SerializeField] List<SocialInfoRole> pets;
	[SerializeField] Text nameTxt;
	[SerializeField] Text fight;

	User_pet iconPet;
	List<User_pet> upets;

	CommonCell commonCell;

	string[] Group = new string[7] { "暂无组别", "帝王组", "钻石组", "黄金组", "白银组", "见习组", "新兵组" };

	void OnDestroy()
	{
		// Clears exactly five slots, matching the count initPet creates.
		if (upets != null)
		{
			for (int i = 0; i < 5;i++)
			{
				upets[i] = null;
			}
			upets = null;
		}
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}

	public void initPet()
	{
		// Created once only; later calls keep the same five objects.
		if (upets == null)
		{
			upets = new List<User_pet>();
			for (int i = 0; i < 5; i++)
			{
				upets.Add(new User_pet());
			}
		}
	}

	public void Show(string _uid, Vector3 pos, float moveX)
	{
		initPet();
		uid = _uid;
		tip.position = pos;
		// The tip is placed at the world position, then shifted by moveX in local space.
		tip.SetLocalPositionX(tip.localPosition.x + moveX);
		ShowSwitch(true, true);
		
	}

	/// <summary>
	/// The call without arguments hides everything; (true, true) shows only the tip and (true,
	/// false, true) shows only the data panel.
	/// </summary>
	void ShowSwitch(bool all = false, bool _tip = false, bool _data = false)
	{
		if (all)
		{
			UIViewSwitcher.SetState("TipRole", ViewState.Show);
		}
		gameObject.SetActive(all);
		tip.gameObject.SetActive(_tip);
		data.gameObject.SetActive(_data);
	}

	public void Close()
	{
		ShowSwitch();
	}

	public void onClickSend()
	{
		// uid must parse as an integer here, or int.Parse throws before the friendship check.
		DataPort.social.chkIsFriend(int.Parse(uid), (isFriend) =>
		{
			if (isFriend)
			{
				DataPort.chat.AddPrivateChat(uid, null, () =>
				{
					cParent.SwitchPrivateChat();
				});
			}
			else
			{
				Debug.Log("你们还不是好友，不能私聊！");
			}
			ShowSwitch();
		});
		
	}

	public void GetData(string _uid)
	{
		JsonData d = new JsonData();
		d["ouid"] = _uid;
		SocketController.api("Chat.GetChatPlayerData", d, ShowData, true);
	}

	public void onClickData()
	{
		GetData(uid);
	}

	void ShowData(JsonData data)
	{
		// A "noPlayer" key closes the popup instead of filling it.
		if (data.Keys.Contains("noPlayer"))
		{
			Debug.Log("网络异常！");
			ShowSwitch();
			return;
		}
		nameTxt.text = (string)data["name"];
		fight.text = "战力："+(string)data["fight"];
		// The captain's id selects the base pet used for the icon, with the level taken from the
		// reply.
		Base_pet pet = DataPort.pet.SelectFirstBase(int.Parse(data["captain"].ToString()));
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(icon.transform);
		}
		CommonCellData thisCell = new CommonCellData(pet,0);
		thisCell.lv = int.Parse(data["lv"].ToString());
		commonCell.Data = thisCell;

		for (int i = 0; i < 5;i++)
		{
			// Shows at most 5 pets; slots beyond the returned count are hidden.
			if (i < data["pets"].Count)
			{
				// Reuses the preallocated User_pet objects and fills them from the reply, so pets
				// and upets must both hold at least five entries.
				upets[i].pid = (int)data["pets"][i]["pid"];
				upets[i].grow = (int)data["pets"][i]["grow"];
				upets[i].lv = (int)data["pets"][i]["lv"];
				pets[i].Data = new CommonCellData(upets[i], 0);
				pets[i].Data = upets[i];
				pets[i].gameObject.SetActive(true);
			}
			else
			{
				pets[i].gameObject.SetActive(false);
			}
		}
		ShowSwitch(true, false, true);
	}

	public void onClickFriend()
	{
		DataPort.social.MakeFriendAskFor(uid, () =>
		{
			Debug.Log("申请好友发送成功！！");
			ShowSwitch();
		});
	}
}
