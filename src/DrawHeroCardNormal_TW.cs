/*
 * Drives the normal hero draw panel, reading its costs from the first '|' group of pumpcost and
 * sending BoxPump.normalBox requests. Update uses oneET to switch between the free single draw and
 * the paid one with its countdown. It also runs the frame countdown that shows merged extra
 * awards. Draw replies queue extra awards, play the draw animation through showHeroEff and reopen
 * the request throttle.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class DrawHeroCardNormal_TW : MonoBehaviour
{
	[SerializeField]
	GameObject m_FreeChou;
	[SerializeField]
	GameObject m_OneChou;
	[SerializeField]
	Text txtFreeTime;
	[SerializeField]
	Text txtOneSpar;
	[SerializeField]
	Text txtTenSpar;
	[SerializeField]
	Text txtRunNum;
	
	string cardAwards;
	string[] prizes;
	public static DrawCardModel data;
	private int currTime;//购买角色时间
	
	private int oneHeroCoupon;
	private int tenHeroCoupon;
	public int showAwardTime = 0;
	public static DrawHeroCardNormal_TW instance;
	private CardDrawController drawCard;
	private string showAwardStr = string.Empty;

	void Awake ()
	{
		string[] items = DataPort.BaseInit.pumpcost.ToArray('|');
		// Group 0 holds this panel's "key:cost" pairs, with the first pair for one draw and the
		// second for ten.
		items = items [0].ToArray(',');
		oneHeroCoupon = System.Convert.ToInt32 (items [0].ToArray(':')[1]);
		tenHeroCoupon = System.Convert.ToInt32 (items [1].ToArray(':')[1]);
		instance = this;
	}
	
	void Start ()
	{
		if (MonsterCardMain.instances) MonsterCardMain.instances.setVisible (false);
		
		data = new DrawCardModel ();
		// Both single-draw buttons start hidden, and the first Update shows one of them.
		m_OneChou.gameObject.SetActive (false);
		m_FreeChou.gameObject.SetActive (false);
		txtTenSpar.text = tenHeroCoupon.ToString ();
		txtRunNum.text = DataPort.box.userBoxDataTW.num.ToString();
	}

	/// <summary>
	/// Calls onVisible on the CardHeroLimit_TW component on the same object.
	/// </summary>
	public void onVisible ()
	{
		this.gameObject.GetComponent <CardHeroLimit_TW> ().onVisible ();
	}
	
	void OnDisable ()
	{
	}

	public void OnClickCardDraw ()
	{
		// Loads and instantiates the CardDraw view once; later clicks reactivate the kept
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
	
	void Update ()
	{
		if (DataPort.box.userBoxDataTW == null) {
			return;
		}
		// While oneET is positive, the paid single button shows with the formatted oneET countdown
		// and its cost. At zero or below, only the free button shows.
		if (DataPort.box.userBoxDataTW.oneET > 0) {
			m_OneChou.gameObject.SetActive (true);
			if (txtFreeTime != null) {
				txtFreeTime.text = Language.Get (20003, new string[] { Func.dateFormat ("xx:xx:xx",DataPort.box.userBoxDataTW.oneET) });
			}
			m_FreeChou.gameObject.SetActive (false);
			if (txtOneSpar != null) {
				txtOneSpar.text = oneHeroCoupon.ToString ();
			}
		} else {
			m_OneChou.gameObject.SetActive (false);
			m_FreeChou.gameObject.SetActive (true);
		}
		// Frame-based countdown: showExpAward sets 6, so the merged tip appears on the sixth
		// Update after it.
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
		User_item userItem = DataPort.item.GetUserBag (1218);
		// The coupon check applies only while oneET is positive, so the free draw goes straight to
		// the throttle and the request.
		if (DataPort.box.userBoxDataTW.oneET > 0) {
			if (userItem == null || oneHeroCoupon > userItem.num) {
				DataPort.tip.ViewAnswerGo (Language.Get(50044) + Language.Get(50046), Language.Get (4), delegate {
					DataPort.box.ClickBuyPump(1218);
				}, null);
				return;
			}
		}
			
		// Uses the same 3-second server-time throttle as the ten draw. Replies set currTime two
		// seconds back, so the next draw opens one second after a reply.
		if (Singleton.Instance.curServerTime - currTime < 3) {
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		CardAnimManager_TW.setListOld();

		JsonData data = new JsonData ();
		data ["type"] = 0;
		SocketController.api ("BoxPump.normalBox", data, DrawOneCB);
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
			// Extra awards collect here until showExpAward merges them.
			string[] tmps = obj ["awards_extra"].ToString().ToArray(',');
			for (int i = 0; i < tmps.Length; i++) expStr.Add(tmps[i]);
		}
		if (obj.Keys.Contains ("awards"))
		{
			cardAwards = obj ["awards"].ToString ();
			showHeroEff (cardAwards, onClickOneBtn);
			// Teach.StepNext(8) runs only after a single draw that returned awards.
			Teach.StepNext(8);
		}
		
		print ("获得角色奖励: " + cardAwards);
		txtRunNum.text = DataPort.box.userBoxDataTW.num.ToString();
		currTime = Singleton.Instance.curServerTime - 2;
	}
	
	void ClickCardCallBack ()
	{
		this.gameObject.SetActive (true);
	}
	
	void showHeroEff (string cardAwards, Action cbFunc)
	{
        List<CardPlayVO_TW> playList = new List<CardPlayVO_TW> ();
        string[] dataList = cardAwards.ToArray (',');
        for (int i = 0; i < dataList.Length; i++)
            playList.Add(new CardPlayVO_TW (dataList [i]));
        CardAnimManager_TW.onShowHeroEff(playList, cbFunc,false, null,true);
	}
	
	public void showExpAward ()
	{
		// Reopens the throttle even when no extra awards are queued.
		currTime = Singleton.Instance.curServerTime - 2;
		showAwardStr = string.Empty;
		if (expStr == null || expStr.Count == 0)
			return;

		List<string> keysList = new List<string>();
		List<int> expList = new List<int>();
		// Merges "key:amount" entries per key in first-seen order, so "a:4", "b:2" and "a:1"
		// become "a:5,b:2".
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
		showAwardTime = 6;
		expStr.Clear();
	}
	
	/// <summary>
	/// Takes the id between '_' and ':' of each entry, so "e_42:1" gives 42. It passes the matching
	/// Base_equip records to the equipment animation and skips ids that have no record.
	/// </summary>
	private void showEquipEff (string cardAwards, Action cbFunc)
	{
		string[] dataList = cardAwards.ToArray(',');
		List<int> idList = new List<int>();
		for (int i = 0; i < dataList.Length; i++) {
			idList.Add(System.Convert.ToInt32(dataList[i].ToArray(':')[0].ToArray('_')[1]));
		}		
		List<Base_equip> equipList = new List<Base_equip>();
		for (int i = 0; i < idList.Count; i++) {
			Base_equip baseEquip = DataPort.equip.ListBaseEquip.Find(p => p.id == idList[i]);
			if (baseEquip != null) {
				equipList.Add(baseEquip);
			}
		}
		CardAnimManager_TW.onShowEquipEff(equipList, cbFunc);
	}
	
	public void onClickTenBtn ()
	{
		User_item userItem = DataPort.item.GetUserBag(1218);
		// With no coupon item or too few, this shows the ClickBuyPump prompt instead of sending
		// the request.
		if (userItem == null || tenHeroCoupon > userItem.num) {
			DataPort.tip.ViewAnswerGo (Language.Get(50044) + Language.Get(50046), Language.Get (4), delegate {
				DataPort.box.ClickBuyPump (1218);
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
		SocketController.api ("BoxPump.normalBox", data, DrawTenCB);
	}
	
	void DrawTenCB (JsonData obj)
	{
		cardAwards = string.Empty;
		if (obj.Keys.Contains ("awards_extra"))
		{
			string[] tmps = obj ["awards_extra"].ToString().ToArray(',');
			for (int i = 0; i < tmps.Length; i++) expStr.Add(tmps[i]);
		}
		if (obj.Keys.Contains ("awards"))
		{
			cardAwards = obj ["awards"].ToString ();
			print ("10连抽角色:" + cardAwards + "   \n物品长度:" + cardAwards.ToArray(',').Length);
			showHeroEff (cardAwards, onClickTenBtn);
		}
		currTime = Singleton.Instance.curServerTime - 2;
	}
	
	void OnDestroy ()
	{
		// Clears the static instance and the CardDraw view and shows the main card view again;
		// this panel adds no user listener, so none is removed.
		StopAllCoroutines ();
		instance = null;

		if (drawCard != null) {
			Destroy (drawCard.gameObject);
		}
		CancelInvoke ();
		if (MonsterCardMain.instances)
			MonsterCardMain.instances.setVisible (true);
	}
}
