/*
 * Drives the top panel of the monster card screen for one monster copy. It shows the copy's
 * difficulty title, the free refresh count or the refresh cost, the award monsters, a
 * locked-chapter tip and a VIP/group raid tip, and it labels the fight button. The group and VIP
 * raid levels worked out in updataUI decide both the button label and, in onClickFight, whether a
 * raid or a real fight is requested. Refresh and fight share currTime to drop repeated clicks. A
 * successful fight request builds the battle setup and then loads or restarts the battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using LitJson;
public class MonsterPanelTopCell : MonoBehaviour {

	[SerializeField]
	private CellItemList list;

	[SerializeField]
	private Text txt_noTip;
	/// <summary>
	/// 怪物卡牌标题
	/// </summary>
	[SerializeField]
	private Text txt_title;			
	/// <summary>
	/// 怪物卡牌标题特效
	/// </summary>
	[SerializeField]
	private GameObject titleEff;
	/// <summary>
	/// 提示信息
	/// </summary>
	[SerializeField]
	private Text txt_vipTip;
	[SerializeField]
	private GameObject txtBG;
	/// <summary>
	/// 刷新消耗色子
	/// </summary>
	[SerializeField]
	private GameObject refreshSprCont;
	[SerializeField]
	private Text txt_refreshSpar;
	/// <summary>
	/// 免费次数
	/// </summary>
	[SerializeField]
	private Text txt_refreshFree;
	[SerializeField]
	private GameObject objContCells;
	/// <summary>
	/// 战斗按钮上的文字
	/// </summary>
	[SerializeField]
	private Text txt_fight;
	
	//是否更新按钮
	private int statusVipBtn = 0;
	/// <summary>
	/// statusVipBtn and statusGroupBtn each hold a raid level from 0 to 3: one from the VIP row,
	/// the other from reached group thresholds. Both are reset and recomputed on each updataUI.
	/// </summary>
	private int statusGroupBtn = 0;

	private Base_monster_copy baseData;

	private string fightTitle = string.Empty;

	private string[] monsterAwardArr;
	/// <summary>
	/// Stays true until Start runs. A setData before then only stores the copy, so the first draw
	/// happens once in Start with the latest data.
	/// </summary>
	bool  isAwake = true;
	private int currTime;
	private static Action cgn;
	void Start () {
		titleEff.gameObject.SetActive (false);
		if(isAwake){
			updataUI ();
		}
		isAwake = false;
	}

	public void setData(Base_monster_copy bd){
		baseData = bd;
		if (isAwake) {
			return;
		}
		updataUI ();
	}
		
	private void updataUI(){
		list.newObjCB = newCellFunc;
		list.OnClickCell = OnClickCell;
		// isRefresh is set by a refresh or fight request and makes this draw use reload type -1
		// instead of -2. It is cleared here so only one draw sees it.
		list.reloadType = MonsterCardMain.instances.isRefresh ? -1 : -2;
		MonsterCardMain.instances.isRefresh = false;
		// Shows free refreshes as remaining/limit: a limit of 5 with 2 used shows 3/5.
		txt_refreshFree.text = Language.Get (26031) + " " + (DataPort.BaseInit.refreshMonster-DataPort.monsterC.userInfo.refreshNum) + "/"+DataPort.BaseInit.refreshMonster;//剩余刷新次数
		// Once free refreshes are used up, the cost display replaces the counter. toJavaRefresh
		// treats an active cost display as a paid refresh.
		if (DataPort.monsterC.userInfo.refreshNum >= DataPort.BaseInit.refreshMonster) {
			txt_refreshFree.gameObject.SetActive (false);
			refreshSprCont.gameObject.SetActive (true);
		} else {
			txt_refreshFree.gameObject.SetActive (true);
			refreshSprCont.gameObject.SetActive (false);
		}
		// The cost is element 1 of monsterRefPrice split on ':'. toJavaRefresh checks spar against
		// the same element.
		txt_refreshSpar.text = "X"+DataPort.BaseInit.monsterRefPrice.ToArray(':',true,true)[1];//消耗钻石

		// Without a copy only the no-data tip is shown. The title, awards, raid levels and button
		// label are then left as they were.
		if (baseData == null) {
			objContCells.gameObject.SetActive (false);
			txt_noTip.gameObject.SetActive (true);
			txt_noTip.text = Language.Get (26032);
			return;
		}
		// fightTitle keeps the plain difficulty text for the battle name, while title adds a color
		// for each type. Type 1 is the default; types 2 and 3 override it.
		fightTitle = Language.Get (26033);
		string title = "<color=#9dff55>"+Language.Get (26033)+"</color>";
		if (baseData.type == 2) {
			fightTitle = Language.Get (26034);
			title = "<color=#ffeb8d>"+Language.Get (26034)+"</color>";
		} else if(baseData.type == 3) {
			fightTitle = Language.Get (26035);
			title = "<color=#ff8282>"+Language.Get (26035)+"</color>";
		}

		fightTitle = baseData.name+" "+fightTitle;
		txt_title.text = baseData.name+" "+title;
		User_copy currCopy = DataPort.copy.getLastCopy (Base_copy.TYPE_MAIN);
		monsterAwardArr = null;
		// Awards are listed in two cases. One is when this copy's chapter is below the player's
		// latest main chapter. The other is when the latest main copy is passed and has no next
		// pass.
		if (baseData.part < currCopy.chapter || ((currCopy.baseData.nextPass == 0) && currCopy.isPass == 1)) {//当前最大关卡章节大于传过来的章节   或是  拥有所有章节
			objContCells.gameObject.SetActive (true);
			txt_noTip.gameObject.SetActive (false);
			User_monster_copy usCopy = DataPort.monsterC.GetCopyBuyChapter(baseData.part);
			if (usCopy != null) {
				List<string> props = new List<string> ();
				monsterAwardArr = usCopy.award;
				for (int i = 0; i < usCopy.award.Length; i++) {
					// Each award id becomes an item string such as mo_12:0 for the cell list.
					props.Add ("mo_"+usCopy.award[i]+":0");
				}
				list.setData (props.ToArray (), true, true,true);
			}
		} else {
			// Otherwise the next main pass decides whether to show the tip naming the chapter to
			// clear first. The tip shows when that pass lies in the current chapter, or in a later
			// chapter while the current copy is unpassed.
			Base_copy bCopy = Singleton.Instance.DBH.GetBaseData<Base_copy> (currCopy.baseData.nextPass);
			if (bCopy != null) {
				if (bCopy.part == currCopy.chapter || ((bCopy.part> currCopy.chapter) &&  currCopy.isPass == 0)) {//当前最大关卡的章节进度
					objContCells.gameObject.SetActive (false);
					txt_noTip.gameObject.SetActive (true);
					Base_copy baseChapter = Singleton.Instance.DBH.SelectFirstDB<Base_copy> ("base_copy", "type=1 and pass=1 and part="+currCopy.chapter);
					txt_noTip.text = Language.Get (26036,baseChapter.chapterName) + "\n" + Language.Get (26037);
				}
			}
		}
		// Both raid levels are recomputed from scratch before the button label is chosen.
		statusVipBtn = 0;
		statusGroupBtn = 0;
		txt_fight.text = Language.Get (30);
		setGroupFightBtn ();
		setVIPFightBtn ();
		// The raid label needs the group level to reach the copy type, or any group level plus a
		// VIP level that reaches it. For type 2, group 1 with VIP 2 qualifies, but group 1 with
		// VIP 1 does not. onClickFight uses the same conditions.
		if (baseData.type == 1 && ((statusVipBtn > 0 && statusGroupBtn > 0) ||
			(statusGroupBtn > 0))) {
			txt_fight.text = Language.Get (26038);
		} else if(baseData.type == 2 && ((statusVipBtn >= 2 && statusGroupBtn > 0) ||
			(statusGroupBtn >= 2))) {
			txt_fight.text = Language.Get (26038);
		} else if(baseData.type == 3 && ((statusVipBtn >= 3 && statusGroupBtn > 0)
			|| (statusGroupBtn >= 3))) {
			txt_fight.text = Language.Get (26038);
		}
	}
	/// <summary>
	/// Hides the title effect so it starts off when the panel is shown again.
	/// </summary>
	void OnDisable(){
		titleEff.gameObject.SetActive (false);
	}

	private void setVIPFightBtn(){
		// Takes the highest level listed in the current VIP level's raidsMonster, 3 before 2
		// before 1. An empty entry leaves the level at 0.
		Base_vip baseVip = DataPort.vip.SelectFirstBase (DataPort.user.data.vip);
		if (!(baseVip.raidsMonster==null||"".Equals(baseVip.raidsMonster))) {
			string[] ra = baseVip.raidsMonster.ToArray (',', true, true);
			if (ra.Contains ("3")) {
				statusVipBtn = 3;
			} else if (ra.Contains ("2")) {
				statusVipBtn = 2;
			} else if (ra.Contains ("1")) {
				statusVipBtn = 1;
			}
		}
	}

	private void setGroupFightBtn(){
		//是否整个组
		if (baseData == null) {
			return;
		}
		string proTip = string.Empty;

		// nums[0] is the chapter's group count. It is checked against each groupNum row, and the
		// rows are read in ascending groupNum order.
		int[] nums = DataPort.monsterC.GetGroupNumBuyChapter (baseData.part);
		List<Base_monster_copy_pro> listBPc = Singleton.Instance.DBH.SelectDB<Base_monster_copy_pro> ("base_monster_copy_pro","groupNum>0 and chapter="+baseData.part+" ORDER BY groupNum");
		for (int i = 0; i < listBPc.Count; i++) {
			string[] vipArr = listBPc [i].openRaids.ToArray (',', true, true);
			// Every reached row overwrites the level. So the last reached row decides, even if an
			// earlier row opened a higher level.
			if (nums [0] >= listBPc [i].groupNum) {//组怪数量已达到
				if (vipArr.Contains ("3")) {			//是否可以扫荡
					statusGroupBtn = 3;
				} else if (vipArr.Contains ("2")) {
					statusGroupBtn = 2;
				} else if (vipArr.Contains ("1")) {
					statusGroupBtn = 1;
				}
			}
			// The first row only gives a tip when it is not yet reached and opens level 1. The
			// between-rows check below needs a previous row, so the first row skips it.
			if (i == 0) {
				if (nums [0] < listBPc [i].groupNum && vipArr.Contains ("1")) {
					proTip = Language.Get (26039, new string[]{ listBPc[i].groupNum.ToString() }, '?');
				}
				continue;
			}
			// When the count sits between the previous threshold and this one, the tip names the
			// VIP level that opens this row's raid level. For level 2, a player who already has
			// that VIP level is pointed to level 3 instead.
			if (nums[0] >= listBPc[i-1].groupNum && nums [0] < listBPc [i].groupNum) {
				if (vipArr.Contains ("3")) {
					Base_vip b3 = haseVipOpen("3");
					if (b3 != null) {
						proTip = "<color=#FFF36E>" + Language.Get(26040,b3.lv.ToString())+"</color>"+Language.Get(26043);
					}
				}else if (vipArr.Contains ("2")) {
					Base_vip b2 = haseVipOpen ("2");
					if(b2 != null && DataPort.user.data.vip >= b2.lv){
						Base_vip b3 = haseVipOpen("3");
						proTip = "<color=#FFF36E>" + Language.Get(26040,b3.lv.ToString())+"</color>"+Language.Get(26043);
					}else if(b2 != null){
						proTip = "<color=#FFF36E>" + Language.Get(26040,b2.lv.ToString())+"</color>"+Language.Get(26042);
					}
				}else if (vipArr.Contains ("1")) {
					Base_vip b1 =  haseVipOpen("1");
					if (b1 != null) {
						proTip = "<color=#FFF36E>" + Language.Get(26040,b1.lv.ToString())+"</color>"+Language.Get(26041);
					}
				}
			}else if(nums[0] >= listBPc[i].groupNum){
				Base_vip b3 = haseVipOpen("3");
				if (b3 != null) {
					proTip = "<color=#FFF36E>" + Language.Get(26040,b3.lv.ToString())+"</color>"+Language.Get(26043);
				}
			}
		}
		txt_vipTip.text = proTip;
		txtBG.gameObject.SetActive (!proTip.Equals(string.Empty));
	}
	/// <summary>
	/// 查看是否有相应权限可加成
	/// </summary>
	private Base_vip haseVipOpen(string str){
		// Returns the first VIP row, in ListBase order, whose raidsMonster contains str.
		List<Base_vip> listBv = DataPort.vip.ListBase;
		for (int i = 0; i < listBv.Count; i++) {
			string[] bvArr = listBv [i].raidsMonster.ToArray (',', true, true);
			if (bvArr.Contains (str)) {
				return listBv[i];
			}
		}
		// With no match, 3 falls back to 2 and then to 1, 2 falls back to 1, and 1 returns null.
		Base_vip baseV = null;
		if(str.Equals("3")){
			baseV = haseVipOpen ("2");
		}
		if (baseV == null && !str.Equals("1")) {
			baseV = haseVipOpen ("1");
		}
		return baseV;
	}

	void OnClickCell(CommonCell obj){
		MainController.OpenUI("MonsterInfo",MainController.ContainerFrontTop,obj.Data.originData,true);
	}

	void newCellFunc(GameObject arg1, CommonCell arg2, int arg3){
		// Moves the cell under the row's contParent child. It shows the row's label child when
		// IsAdequate is false for that monster.
		Transform cont = arg1.transform.FindChild ("contParent");
		arg2.transform.SetParent (cont, false);

		Transform lab = arg1.transform.FindChild ("label");
		if (DataPort.monsterC.IsAdequate(arg2.Data.baseId)) {
			lab.gameObject.SetActive (false);
		} else {
			lab.gameObject.SetActive (true);
		}
	}

	public void onClickRefresh(){
		//------------------刷新时先检查是否有指定的宠物------------------
		if(monsterAwardArr != null){
			int mid = 0;
			Base_monster bm;
			for (int i = 0; i < monsterAwardArr.Length; i++) {
				mid = int.Parse (monsterAwardArr [i]);
				bm = DataPort.monsterC.listBaseMonster.Find (p => p.id == mid);
				if (bm.quality >= 4 && !DataPort.monsterC.IsAdequate (mid)) {
					DataPort.tip.ViewAnswerGo (Language.Get (26044, bm.name), Language.Get(27), toJavaRefresh);
					return;
				}
			}
		}
		//---------------------直接刷新-------------------
		toJavaRefresh ();
	}
	/// <summary>
	/// 刷新
	/// </summary>
	void toJavaRefresh(){
		JsonData jdata = new JsonData ();
		jdata ["chapter"] = baseData.part;
		// A paid refresh with too little spar offers the Charge screen and sends nothing.
		if (refreshSprCont.activeSelf && DataPort.user.data.spar < int.Parse (DataPort.BaseInit.monsterRefPrice.ToArray (':',true,true)[1])) {
			DataPort.tip.ViewAnswerGo (Language.Get (8), Language.Get (4),
				delegate() {
					MainController.OpenUI("Charge",null);
				},null);
			return;
		}
		// Shares currTime with onClickFight, so a refresh right after a fight request is also
		// ignored.
		if (Singleton.Instance.curServerTime - currTime < 1 ) {
			return;
		}
		currTime = Singleton.Instance.curServerTime;

		// Marks the next updataUI to reload with type -1.
		MonsterCardMain.instances.isRefresh = true;
		SocketController.api ("Monster.refreshCopy", jdata, cb,true);
	}

	void cb(JsonData jobj){
		//刷新成功
		titleEff.gameObject.SetActive(false);
		titleEff.gameObject.SetActive (true);
	}

	/// <summary>
	/// 开始战斗
	/// </summary>
	public void onClickFight(){
		if (baseData == null) {
			return;
		}
		//体力达到数量没有
		if (DataPort.monsterC.userInfo.copyNum < 1) {
			DataPort.tip.ViewSys (Language.Get (26045));
			return;
		}
		if (Singleton.Instance.curServerTime - currTime < 1 ) {
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		JsonData jsonData = new JsonData ();
		jsonData ["cid"] = baseData.id;
		MonsterCardMain.instances.isRefresh = true;
		// Uses the same conditions as the label in updataUI, so the request matches the button
		// text. It sends raidsCopy when a raid is allowed and startFight otherwise.
		if (baseData.type == 1 && ((statusVipBtn > 0 && statusGroupBtn > 0) ||
			(statusGroupBtn > 0))) {
			SocketController.api ("Monster.raidsCopy", jsonData, cbRaids,true);
		} else if(baseData.type == 2 && ((statusVipBtn >= 2 && statusGroupBtn > 0) ||
			(statusGroupBtn >= 2))) {
			SocketController.api ("Monster.raidsCopy", jsonData, cbRaids,true);
		} else if(baseData.type == 3 && ((statusVipBtn >= 3 && statusGroupBtn > 0)
			|| (statusGroupBtn >= 3))) {
			SocketController.api ("Monster.raidsCopy", jsonData, cbRaids,true);
		} else {
			SocketController.api ("Monster.startFight", jsonData, cbFight,true);
		}
	}

	void cbRaids(JsonData obj){
		//扫荡成功
		if (((IDictionary)obj).Contains ("addWards")) {
			TipMonsterAward.Show (obj["addWards"].ToString());
		}
	}
	void cbFight(JsonData obj){
		// Builds the battle setup from the copy and the NORMAL formation pets. It then loads the
		// battle scene, or restarts an already loaded one through ReFight.
		currTime = Singleton.Instance.curServerTime;
		FightStartMonster data =  new FightStartMonster();
		data.scene = baseData.scene;
		data.enemyFight = baseData.fightAdvice;
		data.cid = baseData.id;
		data.part = baseData.part;
		data.ratio = LitJson.JsonMapper.ToObject(baseData.ratio);
		data.fightData = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight","id="+baseData.fightID);
		data.pets = DataPort.pet.GetUserPetsInPosition (FormationType.NORMAL);
		data.rid = -1;
		data.name = fightTitle;
		data.defalutBgm = "Bgm1";
		data.SetLastPassMission(new string[]{ "0","0","0"});
		data.listStarMission = FightMission.starMissionOnly;
		if (!GameInfo.isLoadFight) {
			GameInfo.LoadBattleScene (data);
		} else {
			GameInfo.ReFight (data);
		}
	}
}
