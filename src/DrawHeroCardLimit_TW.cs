/*
 * Drives the limited hero draw panel. Awake reads the one-draw and ten-draw costs from the second
 * '|' group of pumpcost and sends BoxPump.open; cbOpen then fills in the featured pets. The draw
 * buttons check the coupon item, throttle requests by server time and send BoxPump.limitBox. Each
 * reply plays the draw animation through showHeroEff and queues extra awards in expStr.
 * showExpAward merges those awards into a tip, which Update shows a few frames later, and user
 * changes re-run SetVipOpen through a listener that OnDestroy removes.
 */
using UnityEngine;
using System.IO;
using System;
using LitJson;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class DrawHeroCardLimit_TW : MonoBehaviour
{
	[SerializeField]
	GameObject m_OneChou;
	[SerializeField]
	Text txtDate;
	[SerializeField]
	Text txtOneSpar;
	[SerializeField]
	Text txtTenSpar;
	[SerializeField]
	Text txtRunNum;
	[SerializeField]
	private Transform iconOne;
	[SerializeField]
	private CellItemList cellList;
	[SerializeField]
	private GameObject btnVipOpen;
	[SerializeField]
	private GameObject btnVipOpenTip;
	[SerializeField]
	private Text txtVipOpenTip;
	
	string cardAwards;
	string[] prizes;
	public static DrawCardModel data;
	private int currTime;//购买角色时间
	
	private int oneHeroCoupon;
	private int tenHeroCoupon;
	/// <summary>
	/// Frame countdown set by showExpAward; Update shows showAwardStr when it reaches zero.
	/// </summary>
	public int showAwardTime = 0;
	public static DrawHeroCardLimit_TW instance;
	private CommonCell cellOne;

	private CardDrawController drawCard;
	private string showAwardStr = string.Empty;

	void Awake ()
	{
		// pumpcost holds '|'-separated groups of ','-separated "key:cost" pairs. This panel uses
		// group 1, with the first pair for one draw and the second for ten, so "x:3,y:27" gives 3
		// and 27.
		string[] items = DataPort.BaseInit.pumpcost.ToArray('|');
		items = items[1].ToArray(',');
		oneHeroCoupon = System.Convert.ToInt32 (items [0].ToArray (':') [1]);
		tenHeroCoupon = System.Convert.ToInt32 (items [1].ToArray (':') [1]);
		instance = this;
		LitJson.JsonData data = new LitJson.JsonData ();
		SocketController.api ("BoxPump.open", data, cbOpen);

		//监听VIP变化
		DataPort.user.onValueChanged += OnValueChanged;
	}

	void OnValueChanged (User obj)
	{
		//显示VIP
		SetVipOpen ();
	}

	
	void cbOpen (JsonData obj)
	{
		string pids = string.Empty;

		// The type 1 entry is a single pet shown in iconOne, and its pid starts the id list.
		User_box_show uItemShow = DataPort.box.userBoxShowTWList.Find(p => p.type == 1);
		if (uItemShow != null) {
			if (cellOne == null) cellOne = CommonCell.Create(iconOne);
			cellOne.Data = new CommonCellData("p_" + uItemShow.pid + ":0",0);
			cellOne.setStar(false);
			pids += uItemShow.pid;
		}

		// The type 0 entry carries the date line and a comma-separated pid list. A type 1 pid "7"
		// with type 0 pids "3,5" gives pids "7,3,5" and cells "p_3:0,p_5:0". The empty check
		// avoids a leading comma when there is no type 1 entry.
		uItemShow = DataPort.box.userBoxShowTWList.Find(p => p.type == 0);
		if (uItemShow != null) {
			txtDate.text = uItemShow.time + "\n" + Language.Get (50047);
			string[] pidArr = uItemShow.pid.ToArray (',');
			string cellStr = string.Empty;
			for (int i = 0; i < pidArr.Length; i++) {
				if (pids.Equals (string.Empty))
					pids = pidArr [i];
				else
					pids = pids + "," + pidArr [i];
				if (i == 0)
					cellStr = "p_" + pidArr [i] + ":0";
				else
					cellStr = cellStr + ",p_" + pidArr [i] + ":0";
			}
			cellList.isShowStar = false;
			cellList.setData (cellStr, ',');
		}

		// Passes all ids, featured one first, to the CardHeroLimit_TW component on the same
		// object.
		GetComponent<CardHeroLimit_TW> ().putIDs (pids);
	}
	
	void Start ()
	{
		// Hides the main card view while this panel exists; OnDestroy shows it again.
		if (MonsterCardMain.instances) MonsterCardMain.instances.setVisible (false);
		
		data = new DrawCardModel ();
		m_OneChou.gameObject.SetActive (true);
		if (txtOneSpar != null) {
			txtOneSpar.text = oneHeroCoupon.ToString ();
		}
		txtTenSpar.text = tenHeroCoupon.ToString ();

		txtRunNum.text = DataPort.box.userBoxDataTW.limitnum.ToString();

		//显示VIP
		SetVipOpen ();
	}

	public void onVisible ()
	{
		this.gameObject.GetComponent <CardHeroLimit_TW> ().onVisible ();
	}
	
	void OnDisable ()
	{
	}

	public void OnClickCardDraw ()
	{
		// Loads and instantiates the CardDraw view once, and later clicks reactivate the kept
		// instance.
		if (drawCard == null) {
			AppLoad.LoadAsset ("town/ui", "CardDraw", delegate() {
				var cardRes = LoadManager.GetBundleAsset<GameObject> ("town/ui", "CardDraw");
				var go = Instantiate (cardRes);
				var view = go.GetComponent <CardDrawController> ();
				go.transform.SetParent (this.transform, false);
				drawCard = view;
			});
		} else {
			drawCard.gameObject.SetActive (true);
		}
	}

	public void OnClickVip ()
	{
		MainController.OpenUI ("VIP");
	}

	private void SetVipOpen ()
	{
		var vipData = DataPort.vip.SelectFirstBase (DataPort.user.data.vip);
		// The first base level with openlimit above zero supplies the level shown in the tip. Only
		// one of the two buttons ends up visible: the open button when the user's level has
		// openlimit 1, the tip otherwise.
		var vipDataOpen = DataPort.vip.ListBase.Find (v => v.openlimit > 0);
		btnVipOpen.SetActive (false);
		btnVipOpenTip.SetActive (false);
		txtVipOpenTip.text = Language.Get (50053, new string[] { vipDataOpen.lv.ToString () });
		if (vipData.openlimit == 1) {
			btnVipOpen.SetActive (true);
		} else {
			btnVipOpenTip.SetActive (true);
		}
	}

	void Update ()
	{
		if (DataPort.box.userBoxDataTW == null) {
			return;
		}

		// Counts Update calls, not seconds, so the 5 set by showExpAward shows the tip on the
		// fifth frame after it.
		if (showAwardTime  > 0) {
			showAwardTime --;
			if (showAwardTime == 0 && !showAwardStr.Equals(string.Empty)) {
				DataPort.tip.ViewAwardList (showAwardStr);
				showAwardStr = string.Empty;
			}
		}
	}


	public void onClickOneBtn ()
	{
		User_item userItem = DataPort.item.GetUserBag (1219);
		// With no coupon item or too few, this shows a ViewAnswerGo prompt whose confirm action
		// calls ClickBuyPump, and no request is sent.
		if (userItem == null || oneHeroCoupon > userItem.num) {
			DataPort.tip.ViewAnswerGo (Language.Get(50045) + Language.Get(50046), Language.Get (4), delegate {
				DataPort.box.ClickBuyPump (1219);
			}, null);
			return;
		}
		// A new draw needs at least 3 seconds of server time since currTime. Replies set currTime
		// two seconds back, so a reply at time 100 stores 98 and a new draw is allowed from 101.
		// Clicks made before a reply wait the full 3 seconds.
		if (Singleton.Instance.curServerTime - currTime < 3) {
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		CardAnimManager_TW.setListOld();

		JsonData data = new JsonData ();
		data ["type"] = 0;
		SocketController.api ("BoxPump.limitBox", data, DrawOneCB);
	}

	void OpenRecharge ()
	{
		MainController.OpenUI ("Charge");
	}

	private List<string> expStr = new List<string>();
	void DrawOneCB (JsonData obj)
	{
		cardAwards = string.Empty;
		if (obj.Keys.Contains ("awards_extra"))
		{
			// Extra awards from each draw accumulate in expStr until showExpAward merges and
			// clears them.
			string[] tmps = obj ["awards_extra"].ToString().ToArray(',');
			for (int i = 0; i < tmps.Length; i++) expStr.Add(tmps[i]);
		}
		if (obj.Keys.Contains ("awards"))
		{
			cardAwards = obj ["awards"].ToString ();
			showHeroEff (cardAwards, onClickOneBtn);
			Teach.StepNext(8);
		}
		
		print ("获得角色奖励: " + cardAwards);
		txtRunNum.text = DataPort.box.userBoxDataTW.limitnum.ToString();
		currTime = Singleton.Instance.curServerTime - 2;
	}
	
	void ClickCardCallBack ()
	{
		this.gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Turns each comma-separated award entry into a CardPlayVO_TW and hands the list and the
	/// callback to CardAnimManager_TW.
	/// </summary>
	void showHeroEff (string cardAwards, Action cbFunc)
	{
		List<CardPlayVO_TW> playList = new List<CardPlayVO_TW> ();
		string[] dataList = cardAwards.ToArray (',');
		for (int i = 0; i < dataList.Length; i++)
			playList.Add(new CardPlayVO_TW (dataList [i]));
        CardAnimManager_TW.onShowHeroEff(playList, cbFunc, false, null, true);
	}
	
	public void showExpAward ()
	{
		// Reopens the throttle window even when there is nothing to show.
		currTime = Singleton.Instance.curServerTime - 2;
		showAwardStr = string.Empty;
		if (expStr == null || expStr.Count == 0)
			return;

		// Sums amounts per key in first-seen order: "a:10", "b:5" and "a:3" give "a:13,b:5".
		List<string> keysList = new List<string>();
		List<int> expList = new List<int>();
		for (int i = 0; i < expStr.Count; i ++){
			string[] tmps = expStr[i].ToArray(':');
			int index = keysList.IndexOf(tmps[0]);
			if (index == -1){
				keysList.Add(tmps[0]);
				expList.Add(int.Parse(tmps[1]));
			}
			else{
				expList[index] += int.Parse(tmps[1]);
			}
		}

		for (int i = 0; i < keysList.Count; i++) {
			if (i == 0){
				showAwardStr += keysList[i] + ":" + expList[i];
			}
			else{
				showAwardStr += "," + keysList[i] + ":" + expList[i];
			}
		}

		showAwardTime = 5;
		expStr.Clear();
	}
	
	public void onClickTenBtn ()
	{
		User_item userItem = DataPort.item.GetUserBag (1219);
		if (userItem == null || tenHeroCoupon > userItem.num) {
			DataPort.tip.ViewAnswerGo (Language.Get(50045) + Language.Get(50046), Language.Get (4), delegate {
				DataPort.box.ClickBuyPump (1219);
			}, null);
			return;
		}
		if (Singleton.Instance.curServerTime - currTime < 3) {
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		CardAnimManager_TW.setListOld();

		JsonData data = new JsonData ();
		data ["type"] = 1;
		SocketController.api ("BoxPump.limitBox", data, DrawTenCB);
	}
	
	void DrawTenCB (JsonData obj)
	{
		cardAwards = string.Empty;
		if (obj.Keys.Contains ("awards_extra"))
		{
			// Handles the reply the same way as DrawOneCB, except that this path neither refreshes
			// txtRunNum nor calls Teach.StepNext.
			string[] tmps = obj ["awards_extra"].ToString().ToArray(',');
			for (int i = 0; i < tmps.Length; i++) expStr.Add(tmps[i]);
		}
		if (obj.Keys.Contains ("awards"))
		{
			cardAwards = obj ["awards"].ToString ();
			print ("10连抽角色:" + cardAwards);
			showHeroEff (cardAwards, onClickTenBtn);
		}
		currTime = Singleton.Instance.curServerTime - 2;
	}
	
	void OnDestroy ()
	{
		// Clears the static instance and the CardDraw view, restores the main card view and
		// removes the user listener added in Awake.
		StopAllCoroutines ();
		instance = null;

		if (drawCard != null) {
			Destroy (drawCard.gameObject);
		}
		CancelInvoke ();
		if (MonsterCardMain.instances)
			MonsterCardMain.instances.setVisible (true);
		DataPort.user.onValueChanged -= OnValueChanged;
	}
}
