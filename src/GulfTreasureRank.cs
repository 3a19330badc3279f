/*
 * Shows the treasure ranking in two tabs. Tab 0 requests Chest.CheckNowLog and tab 1 requests
 * Chest.CheckLastLog, and ServerCb handles the reply in both cases. The reply's players become the
 * list, and the user's own row is filled from local chest data and myRank. Selecting a row opens
 * that player's info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LitJson;
using UnityEngine;

public class GulfTreasureRank : DataListController<GulfTreasureRankVo>
{
	[SerializeField]
	private Text txtRank;
	[SerializeField]
	private Text txtLv;
	[SerializeField]
	private Text txtName;
	[SerializeField]
	private Text txtFight;
	[SerializeField]
	private Button btnScore;
	[SerializeField]
	private Button btnScoreAgo;
	[SerializeField]
	private TabController tabController;

	private int curSelectTab;
	private List<GulfTreasureRankVo> listData;
	private int myRank;
	private GulfTreasureRankVo selectData;

	protected override void Awake(){
		base.Awake();
	}
	protected override void OnUpdateCell(RectTransform cell, int i){
		GulfTreasureRankCell item = cell.GetComponent<GulfTreasureRankCell>();
		// A row's rank is its list position plus one, so the server's order is taken as the
		// ranking.
		item.SetData(dataList[i],i+1,OnSelectCell);
	}

	private void OnSelectCell(GulfTreasureRankVo d){
		selectData = d;
		TipUserInfoVo tip = new TipUserInfoVo();
		tip.uid = d.uid.ToString();
		DataPort.tip.ViewUserInfo(tip);
	}

	protected override void OnBeforeShow(){
		Init();
	}

	private void Init(){
		selectTab(0);
		tabController.OnSwitchTab(curSelectTab);
	}

	public void selectTab(int _curSelectTab = 0){
		curSelectTab = _curSelectTab;
		JsonData query = new JsonData();
		if(curSelectTab == 0){
			SocketController.api("Chest.CheckNowLog",query,ServerCb,true);
		}else if(curSelectTab == 1){
			SocketController.api("Chest.CheckLastLog",query,ServerCb,true);
		}
	}

	private void ServerCb(JsonData data){
		listData = new List<GulfTreasureRankVo>();
		for(int i=0;i<data["players"].Count;i++){
			GulfTreasureRankVo d = new GulfTreasureRankVo();
			d.SetDataForUser(data["players"][i]);
			listData.Add(d);
		}
		if(listData.Count == 0){
			DataPort.tip.ViewSys(Language.Get(36004,null,'#'),false);
		}
		// When myRank is absent or null, the value from the previous response is kept.
		if(((IDictionary)data).Contains("myRank") && data["myRank"] != null){
			myRank = (int)data["myRank"];
		}
		dataList = listData;
		Reload();
		ViewMine();
	}

	private void ViewMine(){
		// Uses integral for tab 0 and oldIntegral for tab 1.
		txtFight.text = Language.Get(36007,null,'#') + (curSelectTab == 0 ? DataPort.chest.userChest.integral : DataPort.chest.userChest.oldIntegral);
		txtLv.text = Language.Get(28013,null,'#') + DataPort.user.data.lv.ToString();
		txtName.text = DataPort.user.data.name;
		txtRank.text = myRank.ToString();
	}

	public void OnClickClose(){
		MainController.CloseUI("GulfTreasureRank");
	}
}
