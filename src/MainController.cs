/*
 * Drives the main city and farm screen: it reacts to the bottom tab buttons and other UI clicks,
 * opens and closes named panels, and loads the city or farm scene. Scene transitions go through
 * loadMainScene, loadMainSceneF or enterFarmCB, which set the static curScene, READY_OPEN_NAME and
 * READY_OPEN_DATA before a scene load. After the reload, Start reads those fields to open a queued
 * panel and then clears them. OpenUI and CloseUI are static and reach the live component through
 * the static instance, which Awake sets and OnDestroy clears. Together they pick a parent
 * container per view name, close conflicting panels, and update the tab buttons before calling
 * UIViewSwitcher.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using DORVILIO.Walk;

public class MainController : MonoBehaviour
{
	/// <summary>
	/// Scene tags stored in curScene; comparisons elsewhere use string equality, so only these
	/// exact values count as city or farm.
	/// </summary>
	public const string CITY = "city";
	public const string FARM = "farm";

	/// <summary>
	/// Tab buttons in fixed order: index 0 SuperEquip, 1 Mission, 2 HeroUpgradeMainRole, 3 HeroPet;
	/// OnClickFloorBtnCB and setFloorBtnInteractable both rely on this order.
	/// </summary>
	[SerializeField]
	private Button[] tabBtns;
	public static MainController instance;
	public static string curScene = CITY;
	[SerializeField]
    private Sprite[] iconArr;
    [SerializeField]
    private Sprite sprRoleMan;
    [SerializeField]
    private Sprite sprRoleGirl;
    [SerializeField]
    private GameObject m_mainMenu;
	[SerializeField]
	private GameObject m_farmBtns;
    [SerializeField]
    private GameObject m_FloorBtns;
    [SerializeField]
	private GameObject m_TopBarPanel;
	[SerializeField]
	private GameObject m_ContainerNormal;
	[SerializeField]
	private GameObject m_ContainerFarm;
	[SerializeField]
	private GameObject m_ContainerMiddle;
	[SerializeField]
	private GameObject m_ContainerTop;
	[SerializeField]
	private GameObject m_ContainerFrontTop;
	[SerializeField] private GameObject activBtnList;
	[SerializeField] private GameObject btnBackCity;
	[SerializeField] private GameObject btnMission;
	[SerializeField] private GameObject activityCrazyBtn;
    [SerializeField]
    private GameObject yueCardBtn;
    [SerializeField] private GameObject facebookBtn;

	/// <summary>
	/// True while a farm sub-view opened from the seeds or wish buttons is up; CloseUI then forces
	/// isAdd so the farm menu is not reshown.
	/// </summary>
	public static bool isOpenFarmUI = false;
	/// <summary>
	/// Panel to open once the city scene's Start runs; written by the load methods before a scene
	/// change and cleared after use.
	/// </summary>
	public static string READY_OPEN_NAME = string.Empty;
	public static object READY_OPEN_DATA;
	public static InCityType inCityType = InCityType.NORMAL;
	
	public static bool IsCopyClickAct = false;

	public GameObject FloorBtns
    {
        get { return m_FloorBtns; }
    }

    /// <summary>
    /// Static accessors return null when no MainController is alive, so callers in OpenUI must cope
    /// with a null container.
    /// </summary>
    public static GameObject ContainerNormal { get { return instance ? instance.m_ContainerNormal : null; } }
    public static GameObject ContainerFarm { get { return instance ? instance.m_ContainerFarm : null; } }
    public static GameObject ContainerMiddle { get { return instance ? instance.m_ContainerMiddle : null; } }
    public static GameObject ContainerTop { get { return instance ? instance.m_ContainerTop : null; } }
    public static GameObject ContainerFrontTop { get { return instance ? instance.m_ContainerFrontTop : null; } }


    /// <summary>
    /// Sets up the activity, monthly-card and Facebook buttons from player data, then picks a
    /// tutorial path; two branches return early and skip WeakTip.Show.
    /// </summary>
    private void Awake()
    {
		DataPort.num2str.Init();
	    activityCrazyBtn.SetActive(DataPort.seven.IsOpenActivityCrazy());
        yueCardBtn.SetActive(DataPort.user.data.RMBTotal > 0);
        facebookBtn.SetActive(DataPort.BaseInit.fb != null && DataPort.BaseInit.fb != string.Empty);

		activBtnList.gameObject.SetActive(false);
		BtnBackCityShowHide(false);
		Input.multiTouchEnabled = false;

        // Assigned before the tutorial branches so that callbacks they trigger, such as
        // OnClickMainMission, already find the static instance.
        instance = this;
        // When teachID equals 4, the tutorial is shown with a callback that jumps to the main
        // mission.
        if (DataPort.user.data.teachID == 4)
        {
            Teach.ShowTeach(
                () =>
                {
                    OnClickMainMission();
                }
                );
        }
        else if (ControllerScene.curSceneType == "scene_2" && LocalRoleCreater.isActiveSceneTwo)
        {
            Teach.ShowTeach();
            UIController.instance.SetUICameraActive(false);
            return;
        }
        else if (ControllerScene.curSceneType == "scene_1" && DataPort.user.data.teachID == 17)
        {
            DataPort.tip.ViewBlock();
            DataPort.user.data.teachID++;
            UIController.instance.SetUICameraActive(false);
            LocalRoleCreater.singleton.sceneChange();
            Teach.DestroyTeach();
            return;
        }
        else
            Teach.ShowTeach();
        WeakTip.Show();
    }

	/// <summary>
	/// Registers the refresh actions and the cell pool, then, in the city, decides which panel to
	/// open first before the notes, chat and title systems start.
	/// </summary>
	void Start()
	{
		IsCopyClickAct = false;
        setAudio();
        RenewAction.AddCompAction();
        ReNewBuyAction.AddBuyAction();
        HeroSkillReNew.AddCompAction();
        UpDatePower.AddCompAction(gameObject);
		CommonCell.CreatePool();
        if (curScene == CITY)
        {
			// Order of priority: the notice panel wins when it is open, not set to auto and the
			// player just logged in; otherwise sign-in offers are checked, and only on a fresh
			// login.
			if(NoticeAct_Controller.IsOpen_NoticeAct() && DataPort.noticeAct.userData.isAuto == 0 && Port_sign.isLand && OpenFunc.IsOpen(BtnFuncCellType.h活动公告))
			{
				READY_OPEN_NAME = "NoticeAct";
			}
			else if (Port_sign.isLand)
			{
				
				if(DataPort.sign.HasSignBuyServerOrDay(0))
				{
					READY_OPEN_NAME = "Activity";
					READY_OPEN_DATA = 3;
				}
				else if(DataPort.sign.HasSignBuyMth())
				{
                    READY_OPEN_NAME = "SignMthPanel";
				}
            }
            // Cleared so the login-only popups are chosen only once per login, not on later
            // returns to the city.
            Port_sign.isLand = false;
            instance.m_TopBarPanel.gameObject.SetActive(false);
			// A panel queued by loadMainScene or by the logic above is opened once, then both
			// ready fields are reset so a later Start does not reopen it.
			if (READY_OPEN_NAME != null && !READY_OPEN_NAME.Equals(string.Empty))
			{
				OpenUI(READY_OPEN_NAME, null, READY_OPEN_DATA);
				READY_OPEN_NAME = string.Empty;
				READY_OPEN_DATA = null;
			}
		}
		else if (curScene == FARM)
		{
			instance.m_TopBarPanel.gameObject.SetActive(true);
		}
        DataPort.note.OpenNote();
        ChatWorldScroll.Open();
        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
        // Delayed by 0.3 seconds, called by method name, so the weak-tip step runs after the
        // scene's panels have set up.
        Invoke("delayWeaktip", 0.3f);
        #region 按中断方式添加ViewList
        UIViewManager.instance.AddViews(ContainerNormal);
        #endregion
        DataPort.redMessage.init();
        DataPort.redMessage.UpdateMessageByName("all");
	}

	/// <summary>
	/// Advances the weak tip with the "Main" key if the current step came from a scene change;
	/// otherwise it does so only when no mission step is pending, after setVO.
	/// </summary>
	private void delayWeaktip()
	{
		if(WeakTip.instances && WeakTip.instances.stepGet != null && WeakTip.instances.stepGet.isChangScene)
		{
			WeakTip.onClickBtnNext(this.gameObject,"Main");
		}
		else if(!WeakTip.hasVOToMissionStep())
		{
			WeakTip.setVO();
			WeakTip.onClickBtnNext(this.gameObject,"Main");
		}
	}

	/// <summary>
	/// Shows or hides the middle, normal and top containers plus the floor buttons together; the
	/// farm and front-top containers are not touched.
	/// </summary>
	public void setShowCont(bool isShow)
	{
		ContainerMiddle.gameObject.SetActive(isShow);
		ContainerNormal.gameObject.SetActive(isShow);
		ContainerTop.gameObject.SetActive(isShow);
		FloorBtns.gameObject.SetActive(isShow);
	}

    /// <summary>
    /// Stops the current MasterAudio playlist and starts the scene's own sound when a
    /// ControllerScene exists.
    /// </summary>
    public void setAudio()
    {
		MasterAudio.StopPlaylist();
        if (ControllerScene.instance != null)
        {
            ControllerScene.instance.PlaySceneSound();
        }
    }

	// 主线任务
	public void OnClickMainMission(Button btn=null)
	{
        // Debounce on server time: with currTime 100, a click at 100 gives 0, which is below 1,
        // and is ignored; a click at 101 goes through. currTime starts at 0.
        if (Singleton.Instance.curServerTime - currTime < 1)
            return;
        currTime = Singleton.Instance.curServerTime;
		// The weak tip is told about the mission click unless the current step already expects
		// "MainToMission" and has an open-panel function.
		if(WeakTip.instances == null || WeakTip.instances.stepGet == null || WeakTip.instances.stepGet.openPanelFunc == null || WeakTip.instances.stepGet.nextTypes.IndexOf("MainToMission") == -1)
		{
			WeakTip.onClickBtnNext(this.gameObject,"MainToMission");
		}
		// toMainMission runs directly only when CommonAPI.IsHas returns false for it; enterFarm
		// and OnClickFloorBtn use the same check.
		if (!CommonAPI.IsHas(toMainMission))
		{
			toMainMission();
		}
		// Only for real button clicks: if the guide step's jump target is a function that is not
		// open yet, a system tip is shown.
		if (btn != null && WeakTip.instances != null && WeakTip.instances.STEP_VO != null)
		{
			if (WeakTip.instances.STEP_VO.jumpOpenFunc != -1 && !OpenFunc.IsOpen((BtnFuncCellType)WeakTip.instances.STEP_VO.jumpOpenFunc))
			{
				DataPort.tip.ViewSys(Language.Get(36), false);
				return;
			}
		}
	}

	private void toMainMission(object _obj = null)
	{
		Teach.StepNext(StepType.进行主线任务, -1);
		MissionListController.ToMainMission(null);
	}

    public void OnClickFloorBtn(Button btn)
    {
        if (!CommonAPI.IsHas(OnClickFloorBtnCB, btn))
        {
            OnClickFloorBtnCB(btn);
        }

    }

	public void OnClickActivBtn()
	{
		if(activBtnList)
		{
			activBtnList.gameObject.SetActive(!activBtnList.activeSelf);
		    DataPort.redMessage.UpdateActivityPanel();
		}
	}

	public void OnClickBackCity()
	{
        ControllerNode.onCloseUI("HeroPet");
        ControllerNode.onCloseUI("SuperEquip");
        ControllerNode.onCloseUI("HeroUpgradeMainRole");
		loadMainScene(string.Empty);
	}

	public void BtnBackCityShowHide(bool isShow)
	{
		if (btnBackCity != null)
		{
			btnBackCity.gameObject.SetActive(isShow);
			btnMission.gameObject.SetActive(!isShow);
		}
	}

	/// <summary>
	/// Maps the clicked tab to a view name by its index in tabBtns, checks that the function is
	/// open, shows the loader, and opens the view in the normal container with isAdd false.
	/// </summary>
	private void OnClickFloorBtnCB(object _btn)
	{
        Button tempBtn = _btn as Button;
        string viewName = string.Empty;
        bool isAdd = false;

		if (tempBtn == tabBtns[0])
		{
            viewName = "SuperEquip";
		}
        else if (tempBtn == tabBtns[1])
        {
			viewName = "Mission";
		}
        else if (tempBtn == tabBtns[2])
        {
            viewName = "HeroUpgradeMainRole";
            // Only the role-upgrade tab advances the tutorial step for clicking the role button.
            Teach.StepNext(StepType.点击角色启动按钮, -1);
        }
        else if (tempBtn == tabBtns[3])
        {
            viewName = "HeroPet";
        }
        if (!OpenFunc.IsOpen(viewName))
        {
            DataPort.tip.ViewSys(Language.Get(36), false);
            return;
        }

		LoaderUI.Instance.SetLoaderUIShowHide(true);
        OpenUI(viewName, null, null, false, isAdd);
    }

	//设置按钮是否置灰状态
	public void setFloorBtnInteractable(string viewName,bool isAdd)
	{
		if(tabBtns == null)
		{
			return;
		}
		if (viewName == "SuperEquip")
			tabBtns[0].interactable = isAdd;
		else if (viewName == "Mission")
			tabBtns[1].interactable = isAdd;
		else if (viewName == "HeroUpgradeMainRole")
			tabBtns[2].interactable = isAdd;
		else if (viewName == "HeroPet")
			tabBtns[3].interactable = isAdd;
	}

	/// <summary>
	/// Greys out the tab of the view being opened; the isAdd argument is not used here.
	/// </summary>
	private void setFloorBtnStatus(string viewName,bool isAdd)
	{
		setFloorBtnInteractable(viewName,false);//当前功能界面为打开的，这对应的按钮为置灰状态
	}

	/// <summary>
	/// Exactly one tab, the one passed in, ends up disabled and every other tab is enabled; a
	/// button not in tabBtns enables them all.
	/// </summary>
	private void setBtnStatus(Button btn)
	{
		foreach(Button tempBtn in tabBtns)
		{
			if(tempBtn == btn)
			{
				tempBtn.interactable = false;
				continue;
			}
			tempBtn.interactable = true;
		}
	}

	public void OnClickOpenUI(string _viewName)
    {
		// Opening the copy activity panel from a click resets IsCopyClickAct before OpenUI runs.
		if(_viewName.Equals("CopyActivPanel"))
		{
			IsCopyClickAct = false;
		}
        OpenUI(_viewName);
    }

    public void OnClickFacebook()
    {
        Application.OpenURL(DataPort.BaseInit.fb);
    }

	/// <summary>
	/// Leaving an edited dress-up screen first hides it and stores the return action in
	/// DressUpSaveController.CB; otherwise the action runs at once and closes the UI or leaves the
	/// farm, depending on curScene.
	/// </summary>
	public void onClickCity()
	{
		System.Action backAction = () =>
		{
			if (curScene == CITY)
			{
				ResetBtnEnabled();
				CloseUI(string.Empty, false);
			}
			else if (curScene == FARM)
			{
				OnClickLeaveFarm();
			}
		};
		if (DressUpController.isChanged())
		{
			CloseUIToView("DressUp", true, true, false);
			DressUpSaveController.CB = backAction;
		}
		else
		{
			backAction();
		}
	}

	public static void ResetBtnEnabled()
	{
	}

	/// <summary>
	/// Checks that the view is unlocked and, for payment views, that charging is allowed. It then
	/// closes Mission unless Mission is the target, picks a parent container from the view name,
	/// and loads the view to Show. Any exception is reported to the server along with the view
	/// name, except for NpcTalkV2.
	/// </summary>
	public static void OpenUI(string _UIViewName, GameObject _parent = null, object obj = null, bool isAdd = false, bool isShowLoading = false, System.Action<GameObject> callBack = null)
	{
        try
        {
            if (!OpenFunc.IsOpen(_UIViewName, obj)
                || ((_UIViewName == "FirstRecharge" || _UIViewName == "Charge") && !GameConfig.canCharge))
            {
                DataPort.tip.ViewSys(Language.Get(36), false);
                return;
            }

            if (instance && instance.activBtnList)
            {
                instance.activBtnList.gameObject.SetActive(false);
            }

            //检查是否需要检查/添加流动治疗提示
            TipUserInfoCity.CheckTipUserInfoCity();

            #region 弱引导步骤处理
            WeakTip.NextStep(_UIViewName);
            #endregion

            // 点击UI停止角色动作
            if(LocalRoleCreater.singleton != null)
				LocalRoleCreater.singleton.stopUserRole ();
			
			// Default parent is the normal container; the switch below replaces it per view, and
			// isFuncView marks full-screen function views that need extra cleanup.
			GameObject tempContainer = ContainerNormal;
			bool isFuncView = false;
			if(_UIViewName!="Mission")
			{
				if(UIViewManager.FindPanel("Mission"))
					CloseUIToView("Mission",true,true,false);
			}
			switch (_UIViewName)
			{			
				case "NoticeAct":
				case "ResetHero":
					tempContainer = UIController.instance.canvasFront.gameObject;
					break;
				case "ReadyFightActivBoar":
				case "ReadyFightActiv":
				case "TowerPanel":
					// Inside a copy scene with no explicit parent, these views go into the copy's
					// second panel container.
					if(Copy.single && _parent == null)
					{
						tempContainer = Copy.single.ContainerPanel2;
					}
					else
					{
						tempContainer = ContainerNormal;
					}
					closeOther(_UIViewName);
					break;
				case "CopyActiv_dig":
				case "CopyActivPanel":
				case "CopyActivList":
				case "CopyActivList_boar":
					if(Copy.single)
						tempContainer = Copy.single.ContainerPanel;
					else
						tempContainer = ContainerTop;
					if(_UIViewName.Equals("CopyActivPanel"))
					{
						IsCopyClickAct = false;
					}
					closeOther(_UIViewName);
					break;
				case "GuildList":
					tempContainer = ContainerMiddle;
					break;
				case "SelectMap":
				case "title":
				case "SignMthPanel":
                case "ActivTurnDisc":
					tempContainer = ContainerTop;
					break;
				case "Menu":
				case "Mission":
				case "ResetName":
				case "Chat":
				case "Social":
				case "SocialSendFlower":
				case "SocialFlowerRecord":
                case "Mail":
                case"Bag":
                case "Options":
				case "NpcTalkV2":
				case "Forge":
				case "ActivityCrazy":
					tempContainer = ContainerTop;
					closeOther(_UIViewName);
					break;
				case "EquipsStone":
				case "EquipsRefine":
				case "EquipsStrengthen":
 				case "HeroUpgrade":
                case "HeroUpgradeMainRole"://角色升级面板
                case "GuideStrengthen":
                case "ReadyFight":
                case "CopySelect":
                case "MaidLive2D":
                case "ChouCardV2":
                case "Exchange":
                case "DressUp":
                case "Ladder":
                case "Activity":
				case "RideDressUp":
				case "GameGuess":
                case "GuildMain":
				case "MonsterCard":
				case "SuperEquip":
					isFuncView = true;
					break;
				case "Farm":
					UIViewManager.instance.TogglePanelStateInst(UIViewManager.FindPanel("Farm.Menu"), ViewState.Show, ViewState.Show, false, true, false);
					tempContainer = ContainerFarm;
					break;
				case "GulfTreasure":
					tempContainer = ContainerFarm;
					break;
                case"FirstRecharge":
                case "VIP":
                case "GoldPointing":
                case "Charge":
                case "Ranking":
                case"TipTitle":
                case "BoundMobile":
                case "TipBuyAction":
                    #region 按中断方式添加ViewList
                    // Front-layer popups are opened with isAdd true; when no instance exists this
                    // container is null and the tagged CanvasFront below is used instead.
                    tempContainer = instance ? UIController.instance.canvasFront.gameObject : null;
                    #endregion
                    isAdd = true;
                    break;
				default:
					break;
			}
			if (isFuncView)
			{
	            if (_UIViewName.Equals("GuildMain"))
	            {
	                // Guild_List.Show gets the first say for GuildMain; when it returns true the
	                // function view is not opened.
	                if (Guild_List.Show(obj))
	                    return;
	            }
	            else if (_UIViewName.Equals("ChouCardV2"))
	            {
	                // Opening ChouCardV2 hides every UIView under the front-top container first,
	                // one by one and not queued.
	                UIView[] views = ContainerFrontTop.GetComponentsInChildren<UIView>();
	                if (views != null)
	                    for (int i = 0; i < views.Length; i++)
						{
	                        CloseUIToView(views[i].name, true, false, false);
						}
	            }

	            if (_UIViewName.Equals("RideDressUp") && GuildMain.instance)
	                GuildMain.instance.OnClickClose();

	            if (UIViewManager.FindPanel("HeroUpExp"))
	                CloseUIToView("HeroUpExp", true, true, false);

	            if (UIViewManager.FindPanel("EquipUpgrade"))
	                CloseUIToView("EquipUpgrade", true, true, false);

	            if (UIViewManager.FindPanel("Bag"))
	                CloseUIToView("Bag", true, true, false);

				if (UIViewManager.FindPanel("Activity"))
					CloseUIToView("Activity", true, true, false);

	            //没有父节点时，设置父节点
	            if (_UIViewName == "Exchange" || _UIViewName == "Activity")
	            {
	                if (_parent == null)
	                {
						if(_UIViewName.Equals("Exchange") && UIViewManager.FindPanel("title"))
						{
							CloseUIToView("title",true,true,false);
						}
	                    if (_UIViewName.Equals("Exchange") && (DataPort.ladder.LadderController != null || DrawHeroCardV2.instance != null))
	                    { tempContainer = UIController.instance.canvasFront.gameObject; }
	                    else { tempContainer = ContainerMiddle; }
	                }
	            }
			}

			if (instance)
			{
				instance.setFloorBtnStatus(_UIViewName, isAdd);
			}
			// Fallback when no parent could be found: the object tagged CanvasFront.
			if(_parent == null && tempContainer == null)
			{
				_parent = GameObject.FindWithTag("CanvasFront");
			}
			// Touch is blocked through the tip system before the load request is issued.
			DataPort.tip.ViewNoTouchShow();
			UIViewSwitcher.LoadToState(_parent == null ? tempContainer.transform : _parent.transform, _UIViewName, ViewState.Show, obj, isAdd, callBack : callBack, useLoading : isShowLoading);
		}
        catch (Exception e)
        {
			if( _UIViewName != "NpcTalkV2")
            	Server.SocketServer.ReportErr(e.StackTrace + "   viewName:" + _UIViewName);
        }
	}

	/// <summary>
	/// Opens a view with no unlock checks or container rules, under the tagged Canvas unless a
	/// parent is given.
	/// </summary>
	public static void directOpen(string _UIViewName, GameObject _parent = null, object obj = null, bool isAdd = false)
	{
        UIViewSwitcher.LoadToState(_parent == null ? GameObject.FindWithTag("Canvas").transform : _parent.transform, _UIViewName
			, ViewState.Show, obj, isAdd);
	}

	//关闭同一父节点的其它界面
	private static void closeOther(string _UIViewName)
	{
		// CopySelect stays open when one of the copy or tower views is opening on top of it.
		if(_UIViewName != "CopyActivList_boar" && _UIViewName != "TowerPanel" && _UIViewName != "CopyActiv_dig" && _UIViewName != "CopyActivList" && _UIViewName != "CopyActivPanel"&& UIViewManager.FindPanel("CopySelect"))
		{
			CloseUI("CopySelect");
		}
		if (UIViewManager.FindPanel("HeroUpgradeMainRole"))
			CloseUI("HeroUpgradeMainRole");
        if (UIViewManager.FindPanel("HeroPet"))
            CloseUI("HeroPet");
		if (UIViewManager.FindPanel("Exchange"))
			CloseUI("Exchange");
        if (UIViewManager.FindPanel("DressUp"))
            CloseUI("DressUp");
        if (UIViewManager.FindPanel("Ladder"))
            CloseUI("Ladder");
        if (UIViewManager.FindPanel("title"))
            CloseUI("title");
        if (UIViewManager.FindPanel("ChouCardV2"))
            CloseUI("ChouCardV2");
        if (UIViewManager.FindPanel("SuperEquip"))
            CloseUI("SuperEquip");
		if (UIViewManager.FindPanel("Activity"))
			CloseUI("Activity");
	}

	/// <summary>
	/// Hides a view and, in the city or the farm, decides whether the base screen is restored.
	/// isAdd true means another function view is taking over, so nothing else is reactivated.
	/// </summary>
	public static void CloseUI(string viewName, bool isAdd = false)
	{
        #region 弱引导步骤处理
        WeakTip.NextStep(viewName, true);
        #endregion
		// In the farm, while a farm sub-view is open, every close is treated as isAdd so the farm
		// menu is not reshown.
		if (curScene == FARM && isOpenFarmUI)
		{
			isAdd = true;
		}
		switch(viewName)
		{
		// Exchange closes with isAdd true when HeroUpgradeMainRole or Ladder is still open beneath
		// it.
		case "Exchange":		//兑换界面特殊处理，打开背包取得倒掉界面不会显示
			if(UIViewManager.FindPanel("HeroUpgradeMainRole"))
			{
				isAdd = true;
			}
            if (UIViewManager.FindPanel("Ladder"))
            {
                isAdd = true;
            }
			break;
		// Mission and the payment or ladder popups return early with fixed flags, so they skip the
		// farm-menu restore below.
		case "Mission":
			ResetBtnEnabled();
			CloseUIToView(viewName, false, false, true);
			return;
		case "Bag":
		case "CopySelect":
		case "ChouCardV2":
		case "HeroUpgradeMainRole":
        case "HeroPet":
			ResetBtnEnabled();
			break;
		case "VIP":
		case "GoldPointing":
		case "Charge":
        case "Ranking":
        case "LadderFightRecord":
        case "LadderInstruction":
        case "ladderPlayerInfo":
        case "FirstRecharge":
        case "TipForgeDecomposeConfirm":
			CloseUIToView(viewName, true, false, true);
			return;
		case "Activity":
			// Activity closes as an overlay only while a RideUpController is present.
			if (RideUpController.Instance)
			{
				CloseUIToView(viewName, true, false, true);
				return;
			}
			break;
		}

		CloseUIToView(viewName, isAdd, false, true);

		if (!instance)
			return;

		if (isAdd)
			return;	 //新打开的界面是功能界面，不需要激活按钮
		// A plain close in the farm with no sub-view open brings the farm menu back.
		if (curScene == FARM)
		{
			if (!isOpenFarmUI)
			{
				UIViewManager.instance.TogglePanelStateInst(UIViewManager.FindPanel("Farm.Menu"), ViewState.Show, ViewState.Show, true, true, false);
			}
		}
	}

	/// <summary>
	/// Does nothing when the panel is not found; otherwise switches it to Hide with the given add,
	/// queue and instant flags.
	/// </summary>
	public static void CloseUIToView(string viewName, bool isAdd = true, bool queued = true, bool instant = false)
	{
		UIView panel = UIViewManager.FindPanel(viewName);
		if (panel)
		{
            UIViewSwitcher.SetState(viewName, ViewState.Hide, isAdd: isAdd, queued: queued, useInstant: instant);
		}
	}

	/// <summary>
	/// 点击地标Btn，离开庄园加载主场景
	/// </summary>
	public void OnClickLeaveFarm()
	{
		Farm.curView = string.Empty;
		loadMainScene();
	}

    /// <summary>
    /// Server time of the last accepted main-mission click, used by the debounce in
    /// OnClickMainMission.
    /// </summary>
    private int currTime;

    /// <summary>
    /// Stores the panel to open and the entry type, marks the scene as city, then loads the current
    /// map scene with the Main UI scene; the queued panel is opened later by Start.
    /// </summary>
    public static void loadMainScene(string _viewName = "", object _data = null, InCityType _inCityType = InCityType.NORMAL)
    {
        READY_OPEN_NAME = _viewName;
        READY_OPEN_DATA = _data;
        curScene = CITY;
		isOpenFarmUI = false;
		inCityType = _inCityType;
		// Entering the city for a fight sets the flag on TeachStepManage before the load begins.
		if (_inCityType == InCityType.FIGHT)
		{
			TeachStepManage.isFightOue = true;
		}

		UISceneLoader.Create(new UISceneLoadConfig("scene_" + ControllerMap.curSence, true, textFadeOutDuration: 40f), 
			new UISceneLoadConfig("Main", true, textFadeOutDuration: 40f), 
			true, string.Empty, true);
    }



    /// <summary>
    /// Like loadMainScene, but during the tutorial any requested panel is dropped. It also passes
    /// the view name to the loader, and a return from the gulf treasure reloads that scene instead.
    /// </summary>
    public static void loadMainSceneF(string _viewName = "", object _data = null, InCityType _inCityType = InCityType.NORMAL)
    {
		if(TeachStepManage.IsTeach())
		{
			_viewName = string.Empty;
			_data = null;
		}
		READY_OPEN_NAME = _viewName;
		READY_OPEN_DATA = _data;
		curScene = CITY;
		isOpenFarmUI = false;
		inCityType = _inCityType;
		if (_inCityType == InCityType.FIGHT)
		{
			TeachStepManage.isFightOue = true;
		}
		// For GulfTreasureBack nothing is queued, and the gulf treasure scene is loaded only when
		// no GulfTreasure instance exists; when one does, no scene load happens.
		if (_viewName.Equals("GulfTreasureBack"))
		{
			READY_OPEN_NAME = string.Empty;
			if (GulfTreasure.instance == null)
			{
				UISceneLoader.Create(new UISceneLoadConfig("scene_gulftreasure", true, textFadeOutDuration: 40f),
					new UISceneLoadConfig("Main", true, textFadeOutDuration: 40f),
					true, "GulfTreasure", true);
			}
		}
		else
		{
			UISceneLoader.Create(new UISceneLoadConfig("scene_" + ControllerMap.curSence, true, textFadeOutDuration: 40f),
				new UISceneLoadConfig("Main", true, textFadeOutDuration: 40f),
				true, _viewName, true);
		}
    }

	/// <summary>
	/// Refuses with a system tip when farming is locked and does nothing when already in the farm.
	/// </summary>
	public static void enterFarm()
	{
		if(!OpenFunc.IsOpen(BtnFuncCellType.z庄园种植))
		{
			DataPort.tip.ViewSys(Language.Get(36), false);
			return;
		}
		if (curScene == FARM)
			return;
		if (!CommonAPI.IsHas(enterFarmCB))
		{
			enterFarmCB();
		}
	}

	/// <summary>
	/// curScene is set to farm before the load so the next MainController's Start takes the farm
	/// branch and shows the top bar.
	/// </summary>
	private static void enterFarmCB(object obj = null)
	{
		curScene = FARM;

		//加载场景
		WeakTip.NextStep("tofarm");//进入庄园，加载彩蛋
		UISceneLoader.Create(new UISceneLoadConfig("scene_farm", true, textFadeOutDuration: 40f), 
			new UISceneLoadConfig("Main", true, textFadeOutDuration: 40f), 
			true, string.Empty, true);
	}

	public void OnClickEnterFarm()
	{
		enterFarm();
	}

    //进入种子状态
	public void OnClickGotoFarmSeeds()
    {
		// The flag is cleared during the menu close so CloseUI does not force isAdd, then set so
		// later closes in the farm keep the menu hidden; the seeds mode is passed to the Farm view
		// as its data.
		isOpenFarmUI = false;
        CloseUI("Farm.Menu", false);
		isOpenFarmUI = true;
        OpenUI("Farm",m_ContainerFarm, "seeds");
    }

    //进入许愿状态
    public void OnClickGotoFarmWish()
    {
		// Same sequence as the seeds entry, with the wish mode passed to the Farm view.
		isOpenFarmUI = false;
        CloseUI("Farm.Menu", false);
		isOpenFarmUI = true;
        OpenUI("Farm",m_ContainerFarm, "wish");
    }

	//进入状态前被调用
    public void OnShowBeforeEnterState() { Debug.Log("onShowBeforeEnterState"); }

	//进入状态后被调用
	public void OnShowAfterEnterState()
	{
	}

	//离开状态前被调用
    public void OnShowBeforeLeaveState() {Debug.Log("OnShowBeforeLeaveState");}

	//离开状态后被调用
	public void OnShowAfterLeaveState()
	{
		Debug.Log("OnShowAfterLeaveState");
	}
    
    //进入始化状态前被调用
	public void OnHideBeforeEnterState() { Debug.Log("onHideBeforeEnterState"); }

    //进入始化状态后被调用
    public void OnHideAfterEnterState() { Debug.Log("onHideBeforeEnterState"); }

    //离开始化状态前被调用
    public void OnHideBeforeLeaveState() { Debug.Log("OnHideBeforeLeaveState"); }

	//离开始化状态后被调用
	public void OnHideAfterLeaveState() { }
	
	/// <summary>
	/// Object returned by the last weak-tip sound played; StopSound destroys it.
	/// </summary>
	private static GameObject audioObj;

	public static void StopSound()
	{
		if (audioObj != null)
		{
			GameObject.Destroy(audioObj);
			audioObj = null;
		}
	}
	/// <summary>
	/// AudioPlay returns true when the clip is not loaded yet; then the asset is loaded and
	/// playback is retried in the load callback. Load exceptions are swallowed.
	/// </summary>
	public static void PlaySound(string url, string key)
	{
		if (AudioPlay(url, key))
		{
			try
			{
				AppLoad.LoadAsset(url, key, () =>
				{
					AudioPlay(url, key);
				});
			}
			catch (Exception)
			{

			}
		}
	}

	/// <summary>
	/// Plays the clip as a 2D MasterAudio sound and stores the result in audioObj; playback
	/// exceptions are swallowed. It returns true only when the clip is missing.
	/// </summary>
	private static bool AudioPlay(string url, string key)
	{
		AudioClip tempClip = LoadManager.GetBundleAsset<AudioClip>(url, key);
		if (tempClip == null)
		{
			return true;
		}
		else
		{
			try
			{
				audioObj = MasterAudioExtensions.PlayKeySound2D(MasterAudio.SafeInstance, tempClip, "weaktip", null, null, 1f,
					null, 0f, null, false, true);
			}
			catch (Exception)
			{
			}
		}
		return false;
	}

	//根据iconid获取图片资源
	public static Sprite GetIconFunc(int iconid)
	{
		Sprite spr = null;
		if (iconid != -1 && instance && iconid < instance.iconArr.Length)
		{
			if (iconid == 24)
			{
				if (DataPort.user.data.roleId == 1001)
				{
					spr = instance.sprRoleMan;
				}
				else if (DataPort.user.data.roleId == 3000)
				{
					spr = instance.sprRoleGirl;
				}
				else
				{
					spr = instance.sprRoleGirl;
				}
			}
			else
			{
				spr = instance.iconArr[iconid];
			}
				
		}
		if(spr == null && instance)
		{
			spr = instance.iconArr[0];
		}
		return spr;
	}

	/// <summary>
	/// Stops the weak-tip sound and clears the static instance, so the container accessors return
	/// null until the next Awake; outside the farm the weak-tip state is also reset.
	/// </summary>
	private void OnDestroy()
	{
		StopSound();
		instance = null;
		if(curScene != FARM && WeakTip.instances)
		{
			WeakTip.instances.end = false;
			WeakTip.instances.hideClear(false);
		}
	}
}
