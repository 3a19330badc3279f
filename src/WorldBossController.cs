/*
 * Drives the world-boss panel. BeforeShowEnter requests WorldBoss.init, and the reply loads the
 * unsorted rank queue into the list and fills the player's own row. The reply also sets the boss
 * name, the remaining help and fight counts, and the background. List cells are filled through
 * WorldBossCell.SetContent. Buttons open the prize, help and pre-fight panels, and red-dot keys
 * are refreshed after init and after the help view leaves a state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SimpleSQL;
using System.Linq;
using LitJson;

public class WorldBossController : DataListController<Port_WorldBoss.WorldBossRank> {

	[SerializeField]
	private Image imgBg = null;
	[SerializeField]
	private Sprite[] sprBg = null;
	[SerializeField]
	private Text txtBossName = null;
	[SerializeField]
	private WorldBossCell worldBossCell = null;
	[SerializeField]
	private Text txtHelp = null;
	[SerializeField]
	private Text txtFight = null;

	public void BeforeShowEnter()
	{
		JsonData param = new JsonData();
		SocketController.api("WorldBoss.init", param, delegate(JsonData data)
		{
			dataList = DataPort.worldBoss.queueNotSort;
			Reload();
			DataPort.redMessage.InitWorldBossRedMessage();
			worldBossCell.SetContent (DataPort.worldBoss.userWorldBossRank);
			txtBossName.text = DataPort.worldBoss.baseWorldbossToday.name;
			// Remaining counts are today's allowance minus what the player used. For example,
			// invite 5 with 2 used shows 3/5.
			txtHelp.text = string.Concat(Language.Get(50024),(DataPort.worldBoss.baseWorldbossToday.invite - DataPort.worldBoss.userWorldBossRank.invite),"/",DataPort.worldBoss.baseWorldbossToday.invite);
			txtFight.text = string.Concat(Language.Get(50024),DataPort.worldBoss.baseWorldbossToday.times - DataPort.worldBoss.userWorldBossRank.times,"/",DataPort.worldBoss.baseWorldbossToday.times);
			// Boss type is 1-based, so type 1 uses sprBg[0].
			imgBg.sprite = sprBg[DataPort.worldBoss.baseWorldbossToday.type-1];
			UpdateRedMessage();
		},true);	
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		WorldBossCell _target = cell.GetComponent<WorldBossCell>();
		_target.SetContent(dataList [i]);
	}

	public void OnClickPrize()
	{
		MainController.OpenUI("WorldBossPrize",MainController.ContainerTop);
	}

	public void OnClickHelp()
	{
		MainController.OpenUI("WorldBossHelp",MainController.ContainerTop,null,false,false,(GameObject o) => {
			UIView view = o.GetComponent<UIView>();
			// The callback runs with the created help view. This listener re-runs UpdateRedMessage
			// after its second state transform is left, so the red dots reflect changes made in
			// the help panel.
			view.stateTransform[1].callAfterLeaveState.AddListener(()=>{
				UpdateRedMessage();
			});
		});
	}

	/// <summary>
	/// Child keys are updated before their parents, ending with copyAct/worldBoss. WorldBossHelp
	/// updates the same keys in the same order.
	/// </summary>
	void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/record");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/battle");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/times");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss");
	}
	
	public void OnClickFight()
	{
		// Blocks the fight once used times reach or pass today's times, for example 3 of 3.
		if(DataPort.worldBoss.baseWorldbossToday.times - DataPort.worldBoss.userWorldBossRank.times <= 0) 
		{
			DataPort.tip.ViewSys(Language.Get(50025),false);
			return;
		}
		WorldBossReadyFightData data = new WorldBossReadyFightData();
		// The fight target id is the player's own uid.
		data.fid = DataPort.user.data.uid;
		MainController.OpenUI("WorldBossReadyFight",MainController.ContainerTop,data);
	}

	public void OnClickExplain()
	{
		DataPort.tip.ViewExplain(16);
	}

	public void OnClickClose()
	{
		MainController.CloseUI("WorldBoss");
	}

	void OnDestroy()
	{

	}
}
