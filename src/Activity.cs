/*
 * Hosts the activity window and its tab panels. Start and OnAfterShow reorder the tab buttons by
 * each ActivityControl's sort value and red-dot state. Start then opens a requested tab, or the
 * first visible one, and destroys the window when nothing can be shown. A tab click loads the
 * matching prefab from the "town/ui" bundle, asynchronously if needed, and createPanel replaces
 * the single current panel under panelView. A repeating timer counts down the days left in the
 * new-server period and closes the window when they run out. ActivityControl decides per tab
 * whether its activity is shown at all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Activity : MonoBehaviour
{
	public const int Type_Bank = 2;
	public const int Type_SighWeek = 3;
	public const int Type_SighDay = 4;
	public const int Type_OneYuan = 5;
	public const int Type_Picture = 10;
	public const int Type_Rank = 11;
	/// <summary>
	/// Requested tab. It stays -1 unless OnBeforeShow reads a value from the pipeline or the
	/// tutorial check in Start forces the picture tab.
	/// </summary>
	private int tabIndex = -1;

	[SerializeField]
	private GameObject btns;
	[SerializeField]
	private TabController tabs;
	[SerializeField]
	private Transform panelView;
	[SerializeField]
	private Text txt_endTime;
	private GameObject currPanel;
	public static Activity instance;

	private string preAchieve = "ActivityPanelAchieve";
	private string preAction = "ActivityPanelAction";
	private string preBank = "ActivityPanelBank";
	private string preShop = "ActivityPanelShop";
	private string preSign = "ActivityPanelSign";
	private string preSignMth = "ActivityPanelSignMth";
	private string preSnatch = "ActivityPanelSnatch";
	private string preSum = "ActivityPanelSum";
	private string preTreasure = "ActivityPanelTreasure";
	private string prePicture = "ActivityPanelPicture";
	private string preRankList = "ActivityPanelRankList";

	private void Awake()
	{
		tabs.clickCB = onClickTopTab;
		Activity.instance = this;
	}

	private void Start()
	{
		// Refreshes the remaining-days text right away and then every 20 seconds until OnDestroy
		// cancels it.
		InvokeRepeating("updataTime", 0, 20);
		List<ActivityControl> list = new List<ActivityControl>();
		for (int i = 0; i < tabs.btnTabs.Length; i++) {
			list.Add(tabs.btnTabs[i].transform.parent.GetComponent<ActivityControl>());
		}
		// Entries without data go last. When two sort values differ, an entry with a new red dot
		// goes before one without it, and otherwise the lower sort value comes first. Example: a
		// has sort 1 and no red dot, b has sort 2 and a red dot, so the result is 1 and b comes
		// first. Equal sort values compare as 0 whatever their red state.
		list.Sort(new Comparison<ActivityControl>((a, b) =>
		{
			if (a.data == null) {
				return 1;
			}
			if (b.data == null) {
				return -1;
			}
			bool redA = DataPort.redMessage.IsActivityNewRed(a.data.id);
			bool redB = DataPort.redMessage.IsActivityNewRed(b.data.id);
			if (a.data.sort < b.data.sort) {
				if (redA && !redB) {
					return -1;
				} else if (!redA && redB) {
					return 1;
				}
				return -1;
			} else if (a.data.sort > b.data.sort) {
				if (redA && !redB) {
					return -1;
				} else if (redB && !redA) {
					return 1;
				}
				return 1;
			}
			return 0;
		}));

		// Sibling order becomes display order, and the fallback selection below depends on it.
		for (int i = 0; i < list.Count; i++) {
			list[i].transform.SetSiblingIndex(i);
		}

		// While WeakTip's current step is a WeakTip_StepPicture at step 3, the picture tab is
		// opened regardless of the requested tab.
		if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null && WeakTip.instances.STEP_VO.GetType() == typeof(Weak.Step.WeakTip_StepPicture) && WeakTip.instances.CurrStep == 3) {
			tabIndex = Activity.Type_Picture;
		}
		// A requested tab opens only if its button's parent is active. Otherwise message 17015 is
		// shown and the code falls through to the first visible tab.
		if (tabIndex > -1 && tabIndex < tabs.btnTabs.Length) {
			if (tabs.btnTabs[tabIndex].transform.parent.gameObject.activeSelf) {
				tabs.OnSwitchTab(tabIndex);
				return;
			} else {
				if (tabIndex != -1) {
					DataPort.tip.ViewSys(Language.Get(17015));
				}
			}
		}
		
		// The limit starts above every possible sibling index, so the first active tab found
		// always qualifies, and the active tab with the lowest sibling index wins.
		int limit = tabs.btnTabs.Length + 1;
		int index = -1;
		for (int i = 0; i < tabs.btnTabs.Length; i++) {
			if (tabs.btnTabs[i].transform.parent.gameObject.activeSelf && tabs.btnTabs[i].transform.parent.GetSiblingIndex() < limit) {	
				limit = tabs.btnTabs[i].transform.parent.GetSiblingIndex();
				index = i;
			}
		}
		if (index != -1) {
			tabs.OnSwitchTab(index);
			return;
		}
		// The window is destroyed only when no tab is visible and none was requested.
		if (tabIndex == -1) {
			Destroy(this.gameObject);
			DataPort.tip.ViewSys(Language.Get(17016));
		}
	}

	public void OnBeforeShow()
	{
		// The pipeline value for "Activity", if present, is unboxed as the tab index that Start
		// will use.
		object info = UIViewPipeline.Get("Activity", false);
		if (info == null) {
			return;
		}
		tabIndex = (int)info;
	}

	/// <summary>
	/// Refreshes red dots before re-sorting, because the comparison reads the red state of each
	/// activity.
	/// </summary>
	public void OnAfterShow()
	{
		UpdateRedMessage();
		
		List<ActivityControl> list = new List<ActivityControl>();
		for (int i = 0; i < tabs.btnTabs.Length; i++) {
			list.Add(tabs.btnTabs[i].transform.parent.GetComponent<ActivityControl>());
		}
		list.Sort(new Comparison<ActivityControl>((a, b) =>
		{
			if (a.data == null) {
				return 1;
			}
			if (b.data == null) {
				return -1;
			}
			bool redA = DataPort.redMessage.IsActivityNewRed(a.data.id);
			bool redB = DataPort.redMessage.IsActivityNewRed(b.data.id);
			if (a.data.sort < b.data.sort) {
				if (redA && !redB) {
					return -1;
				} else if (!redA && redB) {
					return 1;
				}
				return -1;
			} else if (a.data.sort > b.data.sort) {
				if (redA && !redB) {
					return -1;
				} else if (redB && !redA) {
					return 1;
				}
				return 1;
			}
			return 0;
		}));

		for (int i = 0; i < list.Count; i++) {
			list[i].transform.SetSiblingIndex(i);
		}
	}

	private void updataTime() {
		// Days left in the new-server period, counting today. Example: newActivDays 7 and
		// CreateDay 5 give 3. At 0 or below, the text and tip switch to message 17017 and the
		// window closes.
		int daysBetween = DataPort.activity.newActivDays - DataPort.user.data.CreateDay + 1;
		//新服活动,达到结束时间关闭
		if (daysBetween <= 0) {
			txt_endTime.text = Language.Get(17017);
			DataPort.tip.ViewSys(Language.Get(17017));
			onClickClose();
		} else {
			txt_endTime.text = Language.Get(17013, new string[] { daysBetween.ToString() }, '*');
		}
	}

	/// <summary>
	/// The child paths are refreshed before their parents "activity/new", "activity/plan" and
	/// "activity".
	/// </summary>
	private void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("activity/new/limitTimeActivity");
		DataPort.redMessage.UpdateMessageByName("activity/new/serverSign");
		DataPort.redMessage.UpdateMessageByName("activity/new/addCharge");
		DataPort.redMessage.UpdateMessageByName("activity/new/addCost");
		DataPort.redMessage.UpdateMessageByName("activity/new/luckMoney");
		DataPort.redMessage.UpdateMessageByName("activity/new/powerGift");
		DataPort.redMessage.UpdateMessageByName("activity/new/limitBuy");
		DataPort.redMessage.UpdateMessageByName("activity/new/onePieceBuy");
		DataPort.redMessage.UpdateMessageByName("activity/new/moneyBowl");
		DataPort.redMessage.UpdateMessageByName("activity/firstCharge");
		DataPort.redMessage.UpdateMessageByName("activity/new/rankList");
		DataPort.redMessage.UpdateMessageByName("activity/new/puzzle");
		DataPort.redMessage.UpdateMessageByName("activity/new");
		DataPort.redMessage.UpdateMessageByName("activity/plan/daySign");
		DataPort.redMessage.UpdateMessageByName("activity/plan");
		DataPort.redMessage.UpdateMessageByName("activity");
	}

	public void OnBeforeHide()
	{
		UpdateRedMessage();
	}

	/// <summary>
	/// Indices 0 and 1 share the sum prefab. An index with no case leaves viewname empty.
	/// </summary>
	private void onClickTopTab(int index)
	{
		string viewname = string.Empty;
					 
		switch (index) {
		case 0:
		case 1:
			viewname = preSum;
			break;
		case Activity.Type_Bank:
			viewname = preBank;
			break;
		case Activity.Type_SighWeek:
			viewname = preSign;
			break;
		case Activity.Type_SighDay:
			viewname = preSignMth;
			break;
		case 5:
			viewname = preSnatch;
			break;
		case 6:
			viewname = preAction;
			break;
		case 7:
			viewname = preAchieve;
			break;
		case 8:
			viewname = preShop;
			break;
		case 9:
			viewname = preTreasure;
            break;
		case Activity.Type_Picture:
			viewname = prePicture;
			break;
		case Activity.Type_Rank:
			viewname = preRankList;
			break;
		}
		// An asset already in the loaded bundle is used at once. Otherwise it is loaded and looked
		// up again in the completion callback, and no panel is created if it is still missing.
		GameObject tres = LoadManager.GetBundleAsset<GameObject>("town/ui", viewname);
		if (tres) {
			createPanel(index, tres);
		} else {
			AppLoad.LoadAsset("town/ui",viewname,()=>{
				tres = LoadManager.GetBundleAsset<GameObject>("town/ui", viewname);
				if(tres != null)
				createPanel(index, tres);
			});
		}
	}

	private void createPanel(int index, GameObject res)
	{
		// Tab 0 opens the sum panel in recharge mode (true) and tab 1 opens it with false.
		switch (index) {
		case 0:
			switchPanelLimit(true, res);
			break;
		case 1:
			switchPanelLimit(false, res);
			break;
		case Activity.Type_Bank:
			switchPanelBank(res);
			break;
		case Activity.Type_SighWeek:
			switchPanelSign(true, res);
			break;
		case Activity.Type_SighDay:
			switchPanelSignMth(res);
			break;
		case 5:
			switchPanelSnatch(res);
			break;
		case 6:
			switchPanelAction(res);
			break;
		case 7:
			switchPanelAchieve(res);
			break;
		case 8:
			switchPanelShop(res);
			break;
		case 9:
			switchPanelTreasure(res);
			break;
		case Activity.Type_Picture:
			switchPanelPicture(res);
			break;
		case Activity.Type_Rank:
			switchPanelPicture(res);
			break;
		}
	}

	private void switchPanelAchieve(GameObject res)
	{
		destroyCurrPanel();
		currPanel = GameObject.Instantiate(res);
		currPanel.transform.SetParent(panelView, false);
	}

	private void switchPanelSign(bool isweek, GameObject res)
	{
		// When this branch does not apply, the current panel is destroyed and a fresh instance is
		// created and set up for the week flag.
		if (currPanel != null && currPanel.GetType() == typeof(ActivityPanelSign)) {
			currPanel.GetComponent<ActivityPanelSign>().setData(isweek);
		} else {
			destroyCurrPanel();
			currPanel = GameObject.Instantiate(res);
			currPanel.transform.SetParent(panelView, false);
			currPanel.GetComponent<ActivityPanelSign>().setData(isweek);
		}
	}

	private void switchPanelSignMth(GameObject res)
	{
		if (currPanel != null && currPanel.GetType() == typeof(ActivityPanelSignMth)) {
			currPanel.GetComponent<ActivityPanelSignMth>().setData();
		} else {
			destroyCurrPanel();
			currPanel = GameObject.Instantiate(res);
			currPanel.transform.SetParent(panelView, false);
			currPanel.GetComponent<ActivityPanelSignMth>().setData();
		}
	}

	private void switchPanelLimit(bool isRech, GameObject res)
	{
		if (currPanel != null && currPanel.GetType() == typeof(ActivityPanelSum)) {
			currPanel.GetComponent<ActivityPanelSum>().setData(isRech);
		} else {
			destroyCurrPanel();
			currPanel = GameObject.Instantiate(res);
			currPanel.transform.SetParent(panelView, false);
			currPanel.GetComponent<ActivityPanelSum>().setData(isRech);
		}
	}

	private void switchPanelSnatch(GameObject res)
	{
		destroyCurrPanel();
		currPanel = GameObject.Instantiate(res);
		currPanel.transform.SetParent(panelView, false);
		currPanel.GetComponent<ActivityPanelSnatch>().setData();
	}

	private void switchPanelPicture(GameObject res)
	{
		destroyCurrPanel();
		currPanel = GameObject.Instantiate(res);
		currPanel.transform.SetParent(panelView, false);
	}

	private void switchPanelTreasure(GameObject res)
	{
		destroyCurrPanel();
		currPanel = GameObject.Instantiate(res);
		currPanel.transform.SetParent(panelView, false);
	}

	private void switchPanelShop(GameObject res)
	{
		destroyCurrPanel();
		currPanel = GameObject.Instantiate(res);
		currPanel.transform.SetParent(panelView, false);
	}

	private void switchPanelAction(GameObject res)
	{
		destroyCurrPanel();
		currPanel = GameObject.Instantiate(res);
		currPanel.transform.SetParent(panelView, false);
		currPanel.GetComponent<ActivityPanelAction>().setData();
	}

	private void switchPanelBank(GameObject res)
	{
		destroyCurrPanel();
		currPanel = GameObject.Instantiate(res);
		currPanel.transform.SetParent(panelView, false);
		currPanel.GetComponent<ActivityPanelBank>().setData();
	}

	/// <summary>
	/// Keeps at most one panel under panelView, and every switch calls this before instantiating
	/// the new one.
	/// </summary>
	private void destroyCurrPanel()
	{
		if (currPanel != null && currPanel.gameObject) {
			GameObject.Destroy(currPanel.gameObject);
			currPanel = null;
		}
	}

	void OnDestroy()
	{
		// Stops the repeating updataTime call and clears the static instance so nothing refers to
		// a destroyed window.
		CancelInvoke();
		Activity.instance = null;
	}

	public void onClickClose()
	{
		MainController.CloseUI("Activity");
	}
}


/// <summary>
/// Sits on each tab button's parent and hides that tab when no activity record matches its voID or
/// when a closing rule applies.
/// </summary>
public class ActivityControl : MonoBehaviour
{	
	[SerializeField]
	private ActivityType voID;
	public Base_activity data;
	private long timeShow;
	private	long timeStart;
	private long timeEnd;
	private long timeHide;

	void Awake()
	{
		init();
	}

	public void init()
	{
		if (data == null) {
			// Looks up the activity only when data was not assigned already, matching the record
			// id against the numeric voID.
			data = DataPort.activity.baseActivList.Find(p => p.id == (int)voID);
		}
		if (data == null) {
			this.gameObject.SetActive(false);
			return;
		}
		if (isCloseOther()) {
			this.gameObject.SetActive(false);
			return;
		}
	}

	/// <summary>
	/// Returns true when the tab should be hidden. SignDays is always hidden. Every activity is
	/// hidden once the user's CreateDay passes newActivDays, and a timed activity (days &gt; 0) is
	/// hidden once it has ended.
	/// </summary>
	private bool isCloseOther()
	{
		if (voID == ActivityType.SignDays) {
			return true;
		}
		if (DataPort.user.data.CreateDay > DataPort.activity.newActivDays) {
			return true;
		}
		if (data != null && data.days > 0 && data.IsEnd) {
			return true;
		}
		if (voID == ActivityType.MoneyBasin) {
			User_activityTreasure p = DataPort.activityTreasure.GetUserOne();
			if (p == null) {
				return true;
			}
			// The largest num over all treasure base rows is the cap. Example: rows 3, 5 and 8
			// give 8, so a user num of 8 hides the tab.
			List<Base_activityTreasure> list = Singleton.Instance.DBH.SelectDB<Base_activityTreasure>("base_activity_treasure", "1");
			int maxNum = 0;
			for (int j = 0; j < list.Count; j ++) {
				if (list[j].num > maxNum) {
					maxNum = list[j].num;
				}
			}
			if (maxNum <= p.num) {
				return true;
			}
		} else if (voID == ActivityType.SignWeek) {
			// The week sign tab is hidden when no sign data exists or when 7 or more weekly
			// sign-ins are recorded.
			if (DataPort.sign.GetDataAll().Count > 0) {
				int d = DataPort.sign.GetDataAll()[0].weekSignNum;
				if (d >= 7) {
					return true;
				}
			} else {
				return true;
			}
		} else if (voID == ActivityType.Bank) {
			if (DataPort.activity.bankTime == 0) {
				return true;
			}
		} else if (voID == ActivityType.Recharge) {
		}
		return false;
	}

	private void updataUI() {
		// Hides the tab when the server time is before timeShow or after timeHide.
		if(Singleton.Instance.curServerTime < timeShow || Singleton.Instance.curServerTime > timeHide){
			this.gameObject.SetActive(false);
			return;
		}
	}

	public bool isStart()
	{
		// Both bounds are exclusive, so a server time exactly equal to timeStart or timeEnd counts
		// as not started.
		if(Singleton.Instance.curServerTime > timeStart && Singleton.Instance.curServerTime < timeEnd){
			return true;
		} else {
			return false;
		}
	}

	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
	}

	
	void OnDestroy()
	{
	}

}
