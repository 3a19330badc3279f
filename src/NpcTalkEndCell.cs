/*
 * Drives the lower panel of the NPC talk view in one of two modes. setData with a mission VO shows
 * the mission's NPC, text and award grid, and sets the button to receive the mission or collect
 * its award. setData with an NPC row shows idle talk and a button that opens that NPC's view.
 * onClickBtn dispatches on btnType to the receive, collect, open-view or close handler. The
 * receive and collect handlers send a server request, then chain unlock, level-up and weak-tip
 * prompts through haseOpenFuncTip before moving on to the main mission list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using DORVILIO.Walk;

public class NpcTalkEndCell:MonoBehaviour
{

	[SerializeField]
	LanguageLabel txt_Name;
	[SerializeField]
	LanguageLabel txt_info;
	[SerializeField]
	LanguageLabel txt_btnGo;
	[SerializeField]
	TableView view;
	[SerializeField]
	GameObject awardCont;
	[SerializeField]
	Button btn_Go;
	[SerializeField]
	GameObject cellPrentRes;

    private Base_npc npcVo;
	int _btnType;
	/// <summary>
	/// The setter only updates the button label: 0 and 1 use fixed language entries, 2 uses the
	/// NPC's talkBtnName, and 3 uses entry 1. Setting 2 with no NPC row reassigns 3 through the
	/// setter, so btnType ends up as 3.
	/// </summary>
	int btnType{
		get{ return _btnType;}
		set{
			_btnType = value;
			if(_btnType==0){
				txt_btnGo.text = Language.Get(11013);
			}else if(_btnType==1){
				txt_btnGo.text = Language.Get(11014);
			}else if(_btnType==2){
                if (npcVo != null)
                {
			        txt_btnGo.text = npcVo.talkBtnName;
			    }
                else
                {
			        btnType = 3;
			        return;
			    }
			}
            else if (_btnType == 3)
            {
				txt_btnGo.text = Language.Get(1);
			}
		}
	} 
	string[] listAward;
	List<CommonCell> commList;
	NpcMissionVO Vo;
    /// <summary>
    /// Weak-tip id chosen when collecting. It is kept in a field so the award reply callback can
    /// read it.
    /// </summary>
    int missionCompWeakID = -1; //完成任务后的弱提示

	void Start()
	{
	}

	/// <summary>
	/// Server time of the last accepted receive or collect click. setData resets it to 0 so the
	/// first click on a new entry is not throttled.
	/// </summary>
	int currTime = 0; //防止二次点击事件
	public void setData(NpcMissionVO _vo)
	{
		currTime = 0;
		Vo = _vo;
		// Order matters: updataUI fills listAward, which the cell delegates set in updataItemView
		// read when ReloadData builds the grid.
		updataUI ();
		updataItemView ();
		view.ReloadData (- 2, false); //滑动到底部
	}

	//开启休闲界面
	public void setData(Base_npc _vo)
	{
		currTime = 0;
		npcVo = _vo;
        // A null row leaves the previous labels and btnType in place.
        if (npcVo == null)
        {
            return;
        }
		btnType = 2;
		txt_Name.text = npcVo.name;
		txt_info.text = npcVo.talkInfo;
	    awardCont.gameObject.SetActive(false);
		// A viewName of "none" hides the button, since btnType 2 would otherwise open that view.
		if(npcVo.viewName.Equals("none")){
			btn_Go.gameObject.SetActive(false);
		}else{
			btn_Go.gameObject.SetActive(true);
		}
	}

	void updataUI()
	{
		if (Vo == null) {
			return;
		}
		txt_info.text = Vo.info;
		listAward = Func.GetAwardSubEquipList (Vo.award).ToArray ();
		txt_Name.text = Vo.baseNpc.name;
		
		if (Vo.userMission.status == 1 && Vo.userMission.isReceive) { //该做的已经做完了，在对话结尾领奖
			awardCont.gameObject.SetActive (true);
			btnType = 1;
			if(Vo.userMission.BaseMission.npcEnd!=0){
				txt_Name.text = Vo.baseNpcEnd.name;
			}
		} else if (Vo.talks.Length >= 1) { //开始对话或者对话中 正在做任务 或者做完这个任务结尾对话只有一句
			awardCont.gameObject.SetActive (false);
			btn_Go.gameObject.SetActive (false);
		}

        // talkEndCallBack runs after the branches above and sets btnType, button visibility and
        // awardCont again, so the final state comes from it. Of the branches above, only the
        // switch to baseNpcEnd's name stays in effect.
        talkEndCallBack();
		Teach.StepNext (1, -1);
	}

	void talkEndCallBack()
	{
		if (Vo.userMission.status == 1 && Vo.userMission.isReceive) { //该做的已经做完了，在对话结尾领奖
			btnType = 1;
			// The collect button appears only when there is award text; the go button appears only
			// when the mission has a jump target.
			btn_Go.gameObject.SetActive (Vo.award!=string.Empty);
		} else {
			btnType =0;
			btn_Go.gameObject.SetActive (Vo.userMission.BaseMission.jump!=string.Empty);
		}
		awardCont.gameObject.SetActive (true);
	}

	void updataItemView()
	{
		if (commList == null) {
			commList = new List<CommonCell> ();
		}
		// The delegates read the listAward field when called, so a later updataUI with a different
		// award list changes what the grid shows on its next reload.
		view.delegateNumberOfCells = delegate (TableView t)
		{
			return listAward.Length;
		};
		//每个Cell的长度 = Offset + (Size + Space) * Count, Count为Cell的数目
		view.delegateSizeOfIndex = delegate (TableView t,int i)
		{
			return 105f;
		};

		view.delegateTransformOfIndex = delegate (TableView t,int i)
		{
			// New cells are created from cellPrentRes and tracked in commList for OnDestroy.
			// Reused cells only receive new award data, with a second argument of 0.
			RectTransform trans = t.DequeueReusabelCell(i);
			if (trans == null)
			{
				var go = GameObject.Instantiate(cellPrentRes) as GameObject;
				CommonCell donationCell = CommonCell.Create(go.transform,listAward[i]);
                donationCell.onPointerClick = clickCell;
				commList.Add(donationCell);
				trans = go.GetComponent<RectTransform>();
			}
			else
			{
				GameObject go = trans.gameObject;
			    go.GetComponentInChildren<CommonCell>().Data = new CommonCellData(listAward[i],0);
			}
			return trans;
		};
	}

    private void clickCell(CommonCell cell)
    {
    }

    //说话即任务，结束任务
	public void onClickBtn(){
		if(btnType==0){
			OnClickGo();
		}else if(btnType==1){
			OnClickGet();
		}else if(btnType==2){
            // Type 2 closes the talk view first, then opens the NPC's view; "Farm" goes through
            // enterFarm instead of OpenUI.
            MainController.CloseUIToView("NpcTalkV2", true, true, false);
			if(npcVo!=null){
                if (npcVo.viewName == "Farm")
                {
                    MainController.enterFarm();
                }
                else
                {
                    MainController.OpenUI(npcVo.viewName, null, null, false, false, null);
                }
			}
		}
        else if (btnType == 3)
        {
            OnClickClose();
        }
	}

	//前往
	void OnClickGo()
	{
		// Throttle: a click less than 3 time units after the last accepted one shows a too-fast
		// tip. Example: last click at 100, now 102 is rejected, and 103 is accepted.
		if (Singleton.Instance.curServerTime - currTime < 3) {
			DataPort.tip.ViewSys(Language.Get(10));//ListTips.CLICKTOOFAST
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		JsonData data = new JsonData ();
		data ["mid"] = Vo.userMission.mid;
        int weakid = missionWeakTipID(2);
        // Sends the weak-tip id found for this mission, or the user's current weakID when none
        // (-1) is found.
        data["weakID"] = weakid == -1 ? DataPort.user.data.weakID : weakid;

        SocketController.api("Mission.ReceiveMission", data, (JsonData da) =>
        {
            MainController.CloseUI("NpcTalkV2", true);
            // teachID 17 takes a fixed tutorial path, advances the id to 18, and skips all the
            // prompts below.
            if (DataPort.user.data.teachID == 17)
            {
                DataPort.user.data.teachID++;
                UIController.instance.SetUICameraActive(false);
                LocalRoleCreater.singleton.sceneChange();
                Teach.DestroyTeach();
                DataPort.tip.ViewBlock();
            }
            else
            {
                bool isOpenTip = false;
                // Missions not yet at status 1 check type 2 unlock prompts, then either continue
                // the weak tip or head to the mission's target. Finished missions check type 3 and
                // return to the main mission list.
                if (Vo.userMission.status != 1)
                {
                    isOpenTip = haseOpenFuncTip(Vo.userMission, 2, () =>
                    {
                        if (weakid != -1)
                        {
                            WeakTip.setVO();
                            if (Vo.userMission.BaseMission.jump == "Copy")
                            {
                                MissionListController.JumpTo_MainMission(Vo.userMission);
                            }
                            WeakTip.onClickBtnNext(null, "Main");

                            if (weakid == 30012)
                            {
                                TipRideEgg.Show();
                            }
                            else if (weakid == 30016)
                            {
                                TipSuperEquip.Show(BtnFuncCellType.mis神器);
                            }
                        }
                        else
                        {
                            if (Vo.userMission.BaseMission.jump == "Copy")
                            {
                                ControllerScene.instance.setShowHideScene(true, false);
                                LocalRoleCreater.singleton.gotoNpc(LocalRoleCreater.npcCopy, Vo, openMissionTip);
                            }
                            else
                            {
                                MissionListController.JumpTo_MainMission(Vo.userMission);
                            }
                        }
                    });
                }
                else
                {
                    isOpenTip = haseOpenFuncTip(Vo.userMission, 3, () =>
                    {
                        MissionListController.ToMainMission();
                    });
                }

                // StepNext runs here only when no prompt took over. When an unlock prompt opens
                // for type 2, haseOpenFuncTip has already stepped.
                if (!isOpenTip)
                    Teach.StepNext();
            }
        }, true);
	}

    /// <summary>
    /// Returns -1 when the mission's c_id is one of 5, 22, 23, 24 or 25 and weakTipMission rejects
    /// it. Otherwise it returns whatever getWeakIDbuyMid gives for this mid and type: 2 when
    /// receiving, 3 when collecting.
    /// </summary>
    int missionWeakTipID(int type)
    {
        int weakID = -1;
        if (MissionListController.weakTipMission(Vo.userMission.BaseMission.c_id))
        {            
            weakID = WeakTipManage.getWeakIDbuyMid(Vo.userMission.mid, type);
        }
        else if (Vo.userMission.BaseMission.c_id != 22
            && Vo.userMission.BaseMission.c_id != 5
            && Vo.userMission.BaseMission.c_id != 23
            && Vo.userMission.BaseMission.c_id != 24
            && Vo.userMission.BaseMission.c_id != 25)
        {
            weakID = WeakTipManage.getWeakIDbuyMid(Vo.userMission.mid, type); 
        }
        return weakID;
    }

    //如果有功能开启
    private bool haseOpenFuncTip(User_mission um, int type, Action CB)
    {
        // Only the first match's mid is checked with HasMid, but all matches are handed to the
        // unlock tip.
        List<Base_openFunc> ListOpen = OpenFunc.baseList.FindAll(p => p.mid == um.mid && p.openType == type && p.tip == 1);
        // CB is stored as the level-up callback when the unlock tip opens, passed to CheckOldLvUp
        // when a level-up tip takes over, or called at once otherwise. False is returned only in
        // that last case.
        if (ListOpen != null && ListOpen.Count > 0 && DataPort.user.HasMid(type, ListOpen[0].mid))
        {
            if(type != 3){
                Teach.StepNext();
            }
            Teach.ShowHideFinger(false);
            Tip_TeamLvUp.lvUpCallBack = CB;
            TipOpenFunc.isShowPower = false;
            DataPort.tip.ViewOpenFunc(ListOpen);
            return true;
        }
        else if(Tip_TeamLvUp.CheckOldLvUp(CB))
        {
            return true;
        }
        else
        {
            if (CB != null) CB();
        }
        return false;
    }

	void openMissionTip(System.Object obj)
	{
		MissionListController.JumpTo_MainMission((obj as NpcMissionVO).userMission);
	}


	//领取
	void OnClickGet()
	{
		if (Singleton.Instance.curServerTime - currTime < 3) {
			DataPort.tip.ViewSys(Language.Get(10));//ListTips.CLICKTOOFAST
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		// Only status 1 missions can be collected; otherwise a tip is shown and nothing is sent.
		// The throttle timestamp has already been updated by this point.
		if (Vo.userMission.status != 1) {
			DataPort.tip.ViewSys (Language.Get (11010));
			return;
		}
		JsonData data = new JsonData ();
		data ["mid"] = Vo.userMission.mid;
        missionCompWeakID = missionWeakTipID(3);
        data["weakID"] = missionCompWeakID == -1 ? DataPort.user.data.weakID : missionCompWeakID;
		SocketController.api ("Mission.GetMissionAward", data, delegate(JsonData obj) {

            // The two keys are checked independently, so one reply can close the view and also
            // show the award list.
            if (obj.Keys.Contains("delectMissions")) //完成删除
            {
                MainController.CloseUI("NpcTalkV2",true);
                Teach.StepNext();
                // Type 3 unlock prompts run first. The callback then either shows the weak tip
                // saved in missionCompWeakID, also storing it as the user's weakID, or continues
                // to the next mission.
                haseOpenFuncTip(Vo.userMission, 3, () =>
                {
                    if (missionCompWeakID != -1) //弱提示
                    {
                        DataPort.user.data.weakID = missionCompWeakID;
                        WeakTip.setVO();
                        WeakTip.onClickBtnNext(null, "Main");
                        // For ids 30019 to 30021, the id itself is cast to BtnFuncCellType.
                        if (missionCompWeakID == 30019 || missionCompWeakID == 30020 || missionCompWeakID == 30021)
                        {
                            TipSuperEquip.Show((BtnFuncCellType)missionCompWeakID);
                        }
                    }
                    else
                    {
                        OnClickGoOn();
                    }
                });
            }
            if (obj.Keys.Contains("addWards"))
            {
                print("获得奖励:"+obj["addWards"].ToString());
                DataPort.tip.ViewAwardList(obj["addWards"].ToString(), null);
            }

        }, true);
	}

    public void OnClickGoOn()
    {
        bool hasNext = true; //y有下一个任务
        User_mission um = null;
        // Only the first single-line mission is considered, and it counts as next only if its
        // level is at most the user's level.
        List<User_mission> missions = DataPort.mission.GetAllMissionBuyType(1); //单线
        if (missions.Count > 0)
        {
            um = missions[0];
        }
        if (um == null)    hasNext = false;
        else if (um.BaseMission.lv > DataPort.user.data.lv)  hasNext = false;
        if (hasNext)
        {
            // When a level-up tip takes over, it is given tomissionGoOn (or null when there is no
            // next mission), and this method stops. Otherwise navigation happens directly, even
            // when there is no next mission.
            if (Tip_TeamLvUp.CheckOldLvUp(tomissionGoOn))
            {
                return;
            }
        }
        else
        {
            if (Tip_TeamLvUp.CheckOldLvUp(null))
            {
                return;
            }
        }
        tomissionGoOn();
    }

    void tomissionGoOn()
    {
        Teach.StepNext(0);
        MissionListController.ToMainMission();
    }

	public void OnClickClose()
	{
	    // Only the NPC-mode button types close the view here; mission modes ignore the call.
	    if (btnType != 2 && btnType != 3)
	    {
	        return;
	    }
	    MainController.CloseUI("NpcTalkV2", false);
	}

	void OnDestroy()
	{
		// Each created cell is cleared before the list is dropped.
		if (commList != null) {
			for (int i = 0; i < commList.Count; i++) {
				commList [i].Clear ();
			}
			commList.Clear ();
		}
		commList = null;
	}
}
