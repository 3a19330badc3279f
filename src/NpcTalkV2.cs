using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Talk with an NPC: the lines of the NPC's mission one click at a time (the end talk once the
/// mission is done), then the NpcTalkEndCell to accept or claim it. An NPC without a mission for
/// the player goes straight to its own talk and screen button.
/// </summary>
public class NpcTalkV2 : MonoBehaviour
{
	[SerializeField]
	NpcTalkEndCell endCell;
	[SerializeField]
	GameObject talkCont;
	[SerializeField]
	Text txtTalkName;
	[SerializeField]
	Text txtTalk;

	/// <summary>
	/// True while the talk is open.
	/// </summary>
	public static bool isOpenIng;

	Base_npc npc;
	NpcMissionVO vo;
	List<Dictionary<bool, string>> lines;
	int index;

	public void OnBeforeEnter()
	{
		isOpenIng = true;
		npc = UIViewPipeline.Get(UIViewName.NPCTALK) as Base_npc;
		if (npc == null)
		{
			return;
		}
		User_mission um = FindMission(npc.nid);
		if (um == null)
		{
			ShowEnd();
			return;
		}
		vo = new NpcMissionVO();
		vo.userMission = um;
		lines = (um.status == 1 && um.isReceive) ? vo.ListTalkDictEnd : vo.ListTalkDict;
		index = 0;
		ShowLine();
	}

	/// <summary>
	/// The mission the NPC has for the player: one it gives (not done yet), or one done that ends
	/// with it (its end NPC, or its own NPC when there is none).
	/// </summary>
	static User_mission FindMission(int nid)
	{
		int lv = DataPort.user.data.lv;
		return DataPort.mission.GetAllUserMission().Find(m =>
		{
			Base_mission bm = m.BaseMission;
			if (bm == null || bm.lv > lv)
			{
				return false;
			}
			if (m.status == 1)
			{
				return (bm.npcEnd != 0 ? bm.npcEnd : bm.npc) == nid;
			}
			return bm.npc == nid;
		});
	}

	void ShowLine()
	{
		// Lines with neither speaker are skipped.
		while (index < lines.Count && lines[index].Count == 0)
		{
			index++;
		}
		if (index >= lines.Count)
		{
			ShowEnd();
			return;
		}
		talkCont.SetActive(true);
		endCell.gameObject.SetActive(false);
		foreach (KeyValuePair<bool, string> kv in lines[index])
		{
			// true: the NPC speaks; false: the player.
			txtTalkName.text = kv.Key ? npc.name : DataPort.user.data.name;
			txtTalk.text = kv.Value;
		}
	}

	public void OnClickNext()
	{
		index++;
		ShowLine();
	}

	void ShowEnd()
	{
		talkCont.SetActive(false);
		endCell.gameObject.SetActive(true);
		if (vo != null)
		{
			endCell.setData(vo);
		}
		else
		{
			endCell.setData(npc);
		}
	}

	void OnDisable()
	{
		isOpenIng = false;
	}

	void OnDestroy()
	{
		isOpenIng = false;
	}
}
