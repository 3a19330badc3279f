/*
 * Runs the world-boss help panel with three tabs: friends (1), invite (2) and help record (3).
 * Each sub-view is told whether it is the selected one. OnBeforeEnter loads friends first when the
 * list is empty, then opens tab 1 and refreshes the red-dot keys. Opening tab 2 or 3 sends
 * WorldBoss.closeReds with type 1 or 2 when the matching red status is set; the reply is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SimpleSQL;
using System.Linq;
using LitJson;

public class WorldBossHelp : MonoBehaviour {
	[SerializeField]
	private WorldBossMyFriends worldBossMyFriends = null;
	[SerializeField]
	private WorldBossInvite worldBossInvite = null;
	[SerializeField]
	private WorldBossHelpRecord worldBossHelpRecord = null;
	int selectTab = 1;
	
	public void OnBeforeEnter()
	{
		// With no friends loaded, tab 1 opens only in the Get callback. The red dots are refreshed
		// right away in either case.
		if(DataPort.social.Friends.Count <= 0)
			DataPort.social.Get(delegate {
				OnClickTab(1);
			});
		else
			OnClickTab(1);
		UpdateRedMessage();
	}
	void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/record");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/battle");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/times");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss");
	}
	
	public void OnClickTab(int _selectTab)
	{
		selectTab = _selectTab;
		worldBossMyFriends.SetContent (selectTab == 1);
		worldBossInvite.SetContent (selectTab == 2);
		worldBossHelpRecord.SetContent (selectTab == 3);
		if(selectTab == 2)
		{
			// The notice shows only when firstWorldBossHasData is false and the invite log is
			// empty. InitWorldBossHasData runs afterwards either way.
			if(!DataPort.redMessage.firstWorldBossHasData && DataPort.worldBoss.queueNotSortInviteLog.Count == 0)
			DataPort.tip.ViewSys(Language.Get(50039),false);
			DataPort.redMessage.InitWorldBossHasData();
			if(DataPort.redMessage.GetRedStatus(RedType.WorldBossInvite))
			{
				JsonData param = new JsonData();
				param["type"] = 1;
				SocketController.api("WorldBoss.closeReds", param, delegate(JsonData data)
				                      {
					return;
				},true);
			}
		}
		if(selectTab == 3)
		{
			if(DataPort.redMessage.GetRedStatus(RedType.WorldBossAccept))
			{
				JsonData param = new JsonData();
				param["type"] = 2;
				SocketController.api("WorldBoss.closeReds", param, delegate(JsonData data)
				                     {
					return;
				},true);
			}
		}
	}

	public void OnClickCloseUI()
	{
		MainController.CloseUI("WorldBossHelp");
	}

	void OnDestroy()
	{

	}
}
