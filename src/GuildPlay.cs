/*
 * Lays out the guild activity entries and acts as the static access point their cells use to close
 * the view. At Start the serialized entries are sorted by each one's IGuildPlay_Cell.openLv, and
 * their sibling order is rewritten to match, so the layout follows opening level. instance is set
 * after that and cleared on destroy.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Common;

public class GuildPlay : MonoBehaviour
{
	[SerializeField]
	private GameObject[] Objs;

	public static GuildPlay instance;

	void Awake()
	{
	}

	/// <summary>
	/// 初始化
	/// </summary>
	void Start ()
	{
		List<GameObject> arrGm = new List<GameObject>();
		for(int i=0;i<Objs.Length;i++)
		{
			arrGm.Add(Objs[i]);
		}
		//根据Lv排序
		arrGm.Sort(delegate(GameObject a, GameObject b) {
			// Every object in Objs must carry an IGuildPlay_Cell component or this comparison
			// fails; a lower openLv sorts first.
			if (a.GetComponent<IGuildPlay_Cell>().openLv() < b.GetComponent<IGuildPlay_Cell>().openLv())
			{
				return -1;
			}
			else if(a.GetComponent<IGuildPlay_Cell>().openLv() > b.GetComponent<IGuildPlay_Cell>().openLv())
			{
				return 1;
			}
			else
			{
				return 0; //0 不变
			}
		});
		//根据Lv，重新设置加入UI的次序
		for(int i=0;i<arrGm.Count;i++)
			arrGm[i].transform.SetSiblingIndex(i);

		instance = this;
	}

	public void OnBeforeEnter()
	{
	}

	public void OnAfterEnter()
	{
		UpdateRedMessage();
	}

	public void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("guild/game/battle/bating");
		DataPort.redMessage.UpdateMessageByName("guild/game/battle/empty");
		DataPort.redMessage.UpdateMessageByName("guild/game/battle");
		DataPort.redMessage.UpdateMessageByName("guild/game/guess");
		DataPort.redMessage.UpdateMessageByName("guild/game/mantio");
		DataPort.redMessage.UpdateMessageByName("guild/game/worldBoss");

	}

	public void OnClickClose()
	{
		DataPort.redMessage.UpdateCopyActReadMessage();
		UIViewSwitcher.SetState("GuildPlay", ViewState.Hide, null, true, true, false, null);
	}

	void OnDestroy ()
	{
		instance = null;
	}
}
