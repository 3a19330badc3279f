/*
 * Shows the pre-battle panel for one normal or hard stage, with a reward icon list, the hero
 * display, and actions for formation, sweep, buying more attempts and starting the fight. UpdateUI
 * passes the view data to init, which stores the panel in the static single, builds the reward
 * list from the main pet's career and refreshes texts and buttons through updataUI. Store changes
 * arrive through copyChange, subscribed in Awake, and are skipped while a fight request is pending
 * or a battle is loading. A fight runs ClickGoFight, then GoFight, then loadFB for stages with
 * part 4 or more, then GoFightApi, and finally goFightCB, which hands the stage record to
 * GameInfo. OnDestroy drops the static reference and the subscription, and clears cells and
 * re-shows the note view only when no fight was launched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Battle;
using CustomLitJson;

public class Panel_ReadyFight : UIViewController<Vo_CellCopy>
{
	[SerializeField]
	private Image bgMap;
	[SerializeField]
	private TableView itemView;
	/// <summary>
	/// Holds each CommonCell created for a new table row, so the cells can be cleared when the
	/// panel leaves for battle or is destroyed.
	/// </summary>
	private List<CommonCell> commList = new List<CommonCell>();
	/// <summary>
	/// Set by init and reset by OnDestroy; showPanel returns early while it is set, so a second
	/// panel is not opened on top of a live one.
	/// </summary>
	public static Panel_ReadyFight single;
	private Vo_CellCopy vo;

	[SerializeField]
	private Text txt_sweep;
	[SerializeField]
	private Text txt_action;
	[SerializeField]
	private Text txt_power1;
	[SerializeField]
	private Text txt_power;
	[SerializeField]
	private GameObject prefabIcoItem;
	[SerializeField]
	private Cell_CopyMissionBtn missionBtn;
	[SerializeField]
	private GameObject raidsCont;
	[SerializeField]
	private GameObject topBar;
	[SerializeField]
	private Button btnFight;
	[SerializeField]
	private Text txt_BtnFight;
	[SerializeField]
	private GameObject btnAddNum;
	[SerializeField]
	private Button btnSweep;
	[SerializeField]
	private CopyLoadHeroCH loadHeroCH;
	[SerializeField]
	private CopyLoadHeroTW loadHeroTW;

	/// <summary>
	/// Awake points this at loadHeroTW, and all later hero loading and showing or hiding goes
	/// through it.
	/// </summary>
	private CopyLoadHero currLoad;

	/// <summary>
	/// Reward ids shown in itemView; rebuilt by init and read by the table delegates on each
	/// reload.
	/// </summary>
	private List<string> listIcoStrItem;
	/// <summary>
	/// Set by goFightCB once the server accepts the fight, so OnDestroy then skips clearing cells
	/// and re-showing the note view; updataUI resets it.
	/// </summary>
	public bool isGoFight = false;
	/// <summary>
	/// Blocks repeat fight requests: false from the request until a failed reply or the 6-second
	/// delaySetBtnClick timeout, and while false copyChange ignores store updates.
	/// </summary>
	private bool isCanClickFight = true;
	// 教學
	private PersonModel teachModel;
	/// <summary>
	/// Server time of the last accepted ClickFormat, used to drop clicks less than 2 apart.
	/// </summary>
	private int currtime;

	public Panel_ReadyFight() { }	

	/// <summary>
	/// currLoad is set before base.Awake runs; the store subscription made here is removed in
	/// goFightCB when a fight starts or in OnDestroy.
	/// </summary>
	protected override void Awake()
	{
		loadHeroCH.gameObject.SetActive(false);
		loadHeroTW.gameObject.SetActive(true);
		currLoad = loadHeroTW;

		base.Awake ();
		DataPort.copy.onValueChanged += copyChange;
	}
	
	public override void UpdateUI ()
	{
		base.UpdateUI ();
		init (data);
	}

	public void AfterEnter()
	{
		// Tutorial step 3 advances only when teachID is above 2; step 4 is advanced on every
		// entry.
		if (DataPort.user.data.teachID > 2) 
		{
			Teach.StepNext(3, -1);
		}
        
		Teach.StepNext(4);

        // Relies on vo having been set by init through UpdateUI before the view finishes entering.
        if (vo.isFightClick == true)
        {
            Battle.InGameManager.I.CloseMainCamera();
        }

        {
            Panel_CopyList panel = Panel_CopyList.single;
            if (panel != null)
            {
                panel.OnClickClose();
            }
        }
    }


	/// <summary>
	/// Reward filtering: awardShow is split on commas, and each entry is split on dashes. With
	/// "1001-2,1002", "1001" is kept only when 2 equals the main pet's career text, while "1002"
	/// has no dash part and is kept whole.
	/// </summary>
	private void init (Vo_CellCopy _vo)
	{
		topBar.gameObject.SetActive(_vo.isFightClick);
		DataPort.note.View(false);
		if (Copy.single) Copy.single.setShow(false);
		if (MainController.instance) MainController.instance.FloorBtns.gameObject.SetActive(false);
		single = this;
		vo = _vo;

		missionBtn.setData(vo);

		listIcoStrItem = new List<string>();
		User_pet petM = DataPort.pet.GetRoleMain();
		string[] bb = vo.dataBase.awardShow.ToArray(',', true, true);
		for (int i = 0; i < bb.Length; i++)
		{
			string[] cc = bb[i].ToArray('-', true, true);
			if (cc.Length > 1)
			{
				if (cc[1].Equals(petM.BasePet.career.ToString()))
				{
					listIcoStrItem.Add(cc[0]);
				}
			}
			else
			{
				listIcoStrItem.Add(bb[i]);
			}
		}
		updataItemView();

		currLoad.loadRide();
		currLoad.loadHero();
		updataUI();
	}

	private void copyChange(User_copy cp)
	{
		// Returns while a fight request is pending or a battle load has not ended; otherwise swaps
		// in the new record and redraws.
		if ((isCanClickFight==false)||((GameInfo.isLoadFight && !GameInfo.isFightEnd)))
			return;
        
		if (cp != null && vo != null) vo.dataUser = cp;
		if (isCanClickFight) updataUI();
	}

	///<summary>
	///更新ui
	///</summary>
	private void updataItemView()
	{
		// The table asks for the row count from listIcoStrItem and gives each row a fixed size of
		// 140. An empty reused row gets a new prefab instance, whose CommonCell is registered in
		// commList. A reused row only receives new data for index i. Every cell shows num 0.
		itemView.delegateNumberOfCells = (t)=>{ return listIcoStrItem.Count; };
		itemView.delegateSizeOfIndex = (t, i)=>{ return 140; };
		itemView.delegateTransformOfIndex = (t, i)=>
		{
			RectTransform recTra = t.DequeueReusabelCell(i);
			if (recTra == null)
			{
				GameObject goTmp = Instantiate(prefabIcoItem) as GameObject;
				CommonCellData ccd = new CommonCellData(listIcoStrItem[i], 0);
				ccd.num = 0;
				CommonCell cc = CommonCell.Create(goTmp.transform);
				cc.Data = ccd;
				commList.Add(cc);
				recTra = goTmp.GetComponent<RectTransform>();
			}
			else
			{
				GameObject goTmp = recTra.gameObject;
				CommonCellData ccd = new CommonCellData(listIcoStrItem[i], 0);
				ccd.num = 0;
				goTmp.GetComponentInChildren<CommonCell>().Data = ccd;
			}
			return recTra;
		};
	}

	private void onClickCell(CommonCell _cell)
	{
	}

	///<summary>
	///更新ui
	///</summary>
	private void updataUI()
	{
		// Hard stages and other stages get different fight button labels.
		if (vo.dataBase.type == Base_copy.TYPE_HARD) {
			txt_BtnFight.text = Language.Get (43009);
		}
		else
		{
			txt_BtnFight.text = Language.Get (43007);
		}
		// Sweep is disabled and greyed while starNum is below 3, the same limit ClickSweep checks.
		if (vo.dataUser.starNum < 3)
		{
			btnSweep.interactable = false;
			btnSweep.gameObject.SetGrey(true,true,true);
		}
		else
		{
			btnSweep.interactable = true;
			btnSweep.gameObject.SetGrey(false, true, true);
		}

		// The add-attempts button appears only when no attempts remain (num of 0 or less).
		btnAddNum.gameObject.SetActive(vo.dataUser.num <= 0);

		// Sprite name is the stage part plus "_1", so part 3 loads "3_1" from the "town/ui"
		// bundle.
		bgMap.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", vo.dataBase.part + "_1");
		txt_power.text = User_pet.UserFightPower.ToString("N0");
		
		// The info text is split on a full-width colon if it has one, otherwise on an ASCII colon.
		// The piece after the first colon is shown, so "X:12000" gives "12000". A text without a
		// colon shows "0". ClickFormat passes this label as the recommended power.
		string[] parList;
		if (vo.dataBase.info.Contains("："))
		{
			parList = vo.dataBase.info.ToArray('：', true, true);
		}
		else
		{
			parList = vo.dataBase.info.ToArray(':', true, true);
		}
		txt_power1.text = Language.Get(43020) + (parList.Length > 1 ? parList[1] : "0");
		
		isGoFight = false;
		txt_sweep.text = Language.Get(43021) + vo.dataUser.num;
		txt_action.text = vo.dataBase.needAction.ToString();
		// ReloadData re-runs the table delegates, so rows pick up the current listIcoStrItem.
		if (itemView != null)
		{
			itemView.ReloadData();
		}
	}

	private void Start()
	{
	}

	public void ClickTeamL()
	{
	}

	/// <summary>
	/// Loads the bundle list for group "2" under the key "FightAssetBundleKey". cbFunc runs from
	/// the load's completion callback. The loader is a coroutine on this component, so it stops if
	/// the panel is destroyed.
	/// </summary>
	private void loadFB(System.Action cbFunc)
	{
		List<string> arr = new List<string>();
		arr.AddRange(AssetBundles.AssetBundleUpdate.GetBundleList("2"));
		var cc = LoadManager.LoadAssetBundle(arr.ToArray(),"FightAssetBundleKey",AssetBundles.UpdateTestingUI.CreateYesDownloadRequestUI(false), null, null, (arg1, arg2) => {
			if (cbFunc != null)
				cbFunc ();
		});
		StartCoroutine(cc);
	}

	///<summary>
	///c击前往按o
	///</summary>
	public void ClickGoFight()
	{
		// Hard stages go to the friend assist list and other stages go straight to GoFight. When
		// StartFightCheckFormation returns true, the flow is left to it with these callbacks;
		// otherwise the next step is called here.
		if (vo.dataBase.type == Base_copy.TYPE_HARD) {
			if (DataPort.pet.StartFightCheckFormation(FormationType.NORMAL, ClickFormat, showFriendList))
				return;
			showFriendList ();
		} else {
			if (DataPort.pet.StartFightCheckFormation(FormationType.NORMAL, ClickFormat, GoFight))
				return;
			GoFight();
		}
	}

	///<summary>
	///显示好友助力 ->前往 ->
	///</summary>
	private void showFriendList()
	{
		JsonData sendData = new JsonData();
		// Nothing happens when the reply lacks "assistList"; otherwise the hero is hidden and
		// CopyFriendList opens with this stage and the list.
		SocketController.api("Social.assistInfo", sendData, (p)=>
		                     {
			if (p.Contains("assistList"))
			{
				JsonData listData = p["assistList"];
				setHeroVisible(false);

				MainController.directOpen("CopyFriendList", this.gameObject, new CopyFriendList_VO(vo, listData));
			}
		});
	}

	///<summary>
	///前往砍
	///</summary>
	private void GoFight()
	{
        if (isCanClickFight == false)
		{
			return;
		}

		// Reads the current record from the store instead of vo.dataUser. With no attempts left,
		// remaining resets are the VIP row's resetEliteT minus resetNum, so 3 - 3 = 0 shows a tip
		// and stops, while 3 - 1 = 2 opens AddChallenge.
		User_copy up = DataPort.copy.GetCopyBuyID(vo.dataBase.id);
		if (up.num < 1)
		{
			Base_vip bv = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv(), "");
			int reNum = bv.resetEliteT - up.resetNum;
			if(reNum <= 0)
			{
				DataPort.tip.ViewSys(Language.Get(43024));
				return;
			}
			new AddChallenge(vo.dataBase.id,0,up,null);
			DataPort.tip.ViewSys(Language.Get(43025));
		}
		else if(isCanFight(vo.dataBase.id,true))
		{
			// The timer is started by name so StopCoroutine with the same name can cancel it. It
			// is restarted before the request, so the button reopens 6 seconds after the latest
			// step if no reply arrives.
			btnFight.interactable = false;

			if (vo.dataBase.part >= 4) 
			{                                                      
				StopCoroutine("delaySetBtnClick");
				StartCoroutine("delaySetBtnClick");
				loadFB(()=>
				{
					isCanClickFight = false;
					StopCoroutine("delaySetBtnClick");
					StartCoroutine("delaySetBtnClick");

					DataPort.copy.GoFightApi(vo.dataBase.id, goFightCB);
				}); 
			}
			else 
			{
				isCanClickFight = false;
				StopCoroutine("delaySetBtnClick");
				StartCoroutine("delaySetBtnClick");

				DataPort.copy.GoFightApi(vo.dataBase.id, goFightCB); 
			}
		}
	}

	private IEnumerator delaySetBtnClick()
	{
		yield return new WaitForSeconds(6);
		isCanClickFight = true;
		btnFight.interactable = true;
	}
	/// <summary>
	/// An "ok" other than 1 reopens the button. A reply without "ok" is treated as accepted.
	/// </summary>
	private void goFightCB(JsonData p)
	{
		if(p.Contains("ok"))
		{
			if ((int)p["ok"] != 1) 
			{
				isCanClickFight = true;
				btnFight.interactable = true;
				return;
			}
		}
		StopCoroutine("delaySetBtnClick");
		isCanClickFight = false;
		btnFight.interactable = false;
		
		// halfAward is split on '&' into GameInfo.listAwards, and the reward cells are cleared
		// because the panel is left for battle.
		GameInfo.listAwards = new List<string>(p["halfAward"].ToString().ToArray('&', true, true));
		foreach (CommonCell cell in commList)
		{
			cell.Clear();
		}
		commList.Clear();
		
		isGoFight = true;
		User_copy cppppo = DataPort.copy.GetCopyBuyID(vo.dataBase.id);
		// Unsubscribing here keeps store updates made during the battle from reaching this panel.
		DataPort.copy.onValueChanged -= copyChange;

        // Registers a "Role" common fight property that carries the player's plv.
        FightBasePropertyData _fightProperty = new FightCommonPropertyData();
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("plv", DataPort.user.GetUser().plv);
        _fightProperty.SetData(data);
        DataPort.fightProperty.Add("Role", FightStartTypeEnum.Common, _fightProperty);
        
        // FT from the reply picks the fight type and stays 0 when absent; isFightClick chooses
        // between restarting the battle and loading the battle scene.
        int fType = 0;
		if(p.Contains("FT"))
		{
			fType = int.Parse(p["FT"].ToString());
		}
		
		if (vo.isFightClick == true)
		{           
			GameInfo.ReFight(cppppo, fType);
        }
		else 
		{
			GameInfo.LoadBattleScene(cppppo, fType);
		}
	}


	public void setHeroVisible(bool value)
	{
		currLoad.gameObject.SetActive(value);
	}

	/// <summary>
	/// Throttle: after an accepted click at server time 100, a click at 101 is dropped and one at
	/// 102 is accepted. The hero is hidden, and the Formation view opens with the recommended power
	/// and background. Its second state transform calls formatCB after entering.
	/// </summary>
	public void ClickFormat()
	{
		if (Singleton.Instance.curServerTime - currtime < 2)
			return;
		
		currtime = Singleton.Instance.curServerTime;
		setHeroVisible (false);
		ForamtionData data = new ForamtionData ();
		data.curFormationType = FormationType.NORMAL;
		data.recommendPower=txt_power1.text;
		data.bgFight = bgMap.sprite;


		UIViewSwitcher.LoadToState(
			this.transform.parent, "Formation", ViewState.Show, data, true, isAdjustClickView: false, isLoadMask:false, callBack:(obj)=>{
				UIView _obj = obj.GetComponent<UIView>();
				_obj.stateTransform[1].callAfterEnterState.AddListener(formatCB);
				Teach.StepNext(-1);
			}, isCancelRayCast:false
		);
	}

	/// <summary>
	/// Shows the hero again and reloads it and the power text, because the formation view may
	/// change the team.
	/// </summary>
	private void formatCB()
	{
		Teach.StepNext(-1);

		setHeroVisible (true);
		currLoad.loadRide();
		currLoad.loadHero();
		txt_power.text = User_pet.UserFightPower.ToString ("N0");
	}

	///<summary>
	///前往扫
	///</summary>
	public void ClickSweep()
	{
		// Sweeping needs a passed stage and at least 3 stars; the Raids view opens under raidsCont
		// with the user record.
		if (vo.dataUser.isPass == 0)
		{
			DataPort.tip.ViewSys(Language.Get(43022));
			return;
		}
		if (vo.dataUser.starNum < 3)
		{
			DataPort.tip.ViewSys(Language.Get(43023));
			return;
		}
		setHeroVisible(false);
		UIViewSwitcher.LoadToState(raidsCont.transform, "Raids", ViewState.Show, vo.dataUser);
	}
	
	///<summary>
	///扫荡返回
	///</summary>
	///<param name="p">JsonData</param>
	private void SignCallBack(JsonData p)
	{
		// Shows the raidsAwards string from a sweep reply; a reply without that key is ignored.
		if (p.Contains("raidsAwards"))
		{
			string awards = (string)p["raidsAwards"];
			DataPort.tip.ViewAwardList(awards);
			print("奖励：" + awards);
		}
	}

	public void ClickAddChallenge()
	{
		if (vo.dataUser.num <= 0)
		{
			new AddChallenge(vo.dataBase.id,0,vo.dataUser,null);
		}
	}

	///<summary>
	///c击P]按o
	///</summary>
	public void ClickClose()
	{
		// With Copy.single present, the copy view is shown again and this view is hidden;
		// otherwise the UI is closed through MainController.
		if (CopySelectMap.single) CopySelectMap.single.setYunEffVisable(false);

		if (Copy.single)
		{
			Copy.single.setShow(true);
			UIViewSwitcher.SetState("ReadyFight", ViewState.Hide);
		}
		else{
			MainController.CloseUI("ReadyFight");
		}

		if (vo.isFightClick == true)
		{
			GameInfo.CloseBattleScene(false);
		}
	}

	///<summary>
	///@示面板
	///</summary>
	///<param name="cid">卡片id</param>
	///<param name="_parent">面板的I父</param>
	public static void showPanel(int cid, GameObject _parent)
	{
		User_copy uc = DataPort.copy.GetCopyBuyID(cid);
		if (uc == null)
		{
			DataPort.tip.ViewSys(Language.Get(43014));
			return;
		}
		showPanel(new Vo_CellCopy(uc), _parent);
	}

	///<summary>
	///@示面板
	///</summary>
	///<param name="_vo">Vo_CellCopy</param>
	///<param name="_parent">面板的I父</param>
	public static void showPanel(Vo_CellCopy _vo, GameObject _parent)
	{
		// Returns while a panel is already open, so only the tutorial step runs.
		Teach.StepNext(-1);
		if (single) return;
		UIViewSwitcher.LoadToState(_parent.transform, "ReadyFight", ViewState.Show, _vo);
	}

	///<summary>
	///判嗑蛊鹗欠裼凶砍
	///</summary>
	///<param name="cid">卡片id</param>
	///<param name="isTip">_null:不A提示</param>
	///<return>true:足砍</return>
	public static bool isCanFight(int cid, bool isTip = false)
	{
		// Checks run in this order: record exists, open level, action points, attempts. True is
		// returned only after all of them pass. With isTip false, no tips or dialogs are shown.
		User_copy uc = DataPort.copy.GetCopyBuyID(cid);
		if (uc == null)
		{
			if (isTip)
			{
				// A missing record gets one of three tips: cid 0, no base_copy row, or a row with
				// no user record.
				if (cid == 0)
				{
					DataPort.tip.ViewSys(Language.Get(43026));
				}
				else
				{
					Base_copy bc = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + cid, "");
					if (bc == null)
					{
						DataPort.tip.ViewSys(Language.Get(43027));
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(43014));
					}
				}
			}
			return false;
		}
		
		if (uc.baseData.openLv > DataPort.user.data.lv)
		{
			if (isTip) DataPort.tip.ViewSys(Language.Get(58, new string[] { uc.baseData.openLv.ToString() }));
			return false;
		}
		
		if (DataPort.user.data.action < uc.baseData.needAction)
		{
			if (isTip)
			{
				DataPort.tip.ViewSys(Language.Get(43028));
				MainController.OpenUI("TipBuyAction");
			}
			return false;
		}
		
		// Mirrors GoFight: with tips on, an exhausted reset count shows a tip and anything left
		// opens AddChallenge, but the result is still false.
		if (uc.num < 1)
		{
			if (isTip)
			{
				Base_vip bv = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv(), "");
				int reNum = bv.resetEliteT - uc.resetNum;
				if(reNum <= 0)
				{
					DataPort.tip.ViewSys(Language.Get(43024));
					return false;
				}
				new AddChallenge(uc.copyID, 0, uc, null);
				DataPort.tip.ViewSys(Language.Get(43025));
			}
			return false;
		}
		
		return true;
	}

	public void outAfter()
	{
		
	}
	
	private void OnDestroy()
	{
		// Skipped when a fight started, since goFightCB already cleared the cells and the battle
		// follows.
		if (!isGoFight)
		{
			foreach (CommonCell cell in commList)
			{
				cell.Clear();
			}
			commList.Clear();
			
			if (!Copy.single)
			{
				DataPort.note.View(true);
			}
		}
		
		listIcoStrItem = null;
		single = null;
		vo = null;

		DataPort.copy.onValueChanged -= copyChange;
		StopCoroutine("delaySetBtnClick");

		MainBarShowHide.SetStatus ("ReadyFight", false);
	}
}
