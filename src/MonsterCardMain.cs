/*
 * Main monster-card view, paged by chapter. OnBeforeShow shows a loader and sends "Monster.open".
 * cb picks the starting chapter from the pipeline argument, the saved preference or the last
 * opened copy, then sets the page range, builds the UI and subscribes to monsterC events. updataUI
 * draws the background, the group list, the title, the arrows and red dots, the activation counts,
 * the next milestone and the new-chapter tips. The paging methods change pageCurr, reload dataUser
 * and redraw. OnDestroy saves the page, destroys the detached top panel, refreshes pets if a card
 * activated a group, and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using MonsterCard;
using System.Collections.Generic;
using SimpleSQL;
using LitJson;

public class MonsterCardMain : DataListController<MonsterGroup_VO> {

	[SerializeField] Text txt_currActiv;
	[SerializeField] Text txt_nextActiv;
	[SerializeField] Text txt_title2;
	[SerializeField] Button btnLeft;
	[SerializeField] Button btnRight;
	[SerializeField] GameObject btnRedLeft;
	[SerializeField] GameObject btnRedRight;
	[SerializeField] MonsterPanelTopCell topCell;
	[SerializeField] MonsterPropIconCell iconCell;
	[SerializeField]Image bgMap;
	[SerializeField] GameObject topPanel;
	[SerializeField] GameObject tipNewL;
	[SerializeField] GameObject tipNewR;
	[SerializeField] GameObject panelCont;
	[SerializeField]AudioClip soundClick;
	private User_monster_copy dataUser;
	private Base_monster_copy dataBase;
	public static MonsterCardMain instances;
	/// <summary>
	/// Set by MonsterCard_Cell after a successful activation and checked in OnDestroy.
	/// </summary>
	[HideInInspector]public bool isUpdatePetFight;
	/// <summary>
	/// Server time of the last draw-view jump, limiting onJumpCard to once per second.
	/// </summary>
	private int openTime;
	[HideInInspector]public bool isRefresh = true;//是否刷新界面

	/// <summary>
	/// Chapter numbers starting at 1; cb sets pageMax to the last copy's chapter.
	/// </summary>
	private int pageCurr = 1;//当前页
	private int pageMax=1;//最后一页


	#region UI生命周期
	protected override void Awake() {
		tipNewL.gameObject.SetActive (false);
		tipNewR.gameObject.SetActive (false);
		instances = this;
		base.Awake ();
		prefabCell.gameObject.SetActive (false);
	}

	// Use this for initialization
	void Start () {
	}
	/// <summary>
	/// cb moves topPanel into ContainerTop, outside this object, so its visibility is toggled here
	/// by hand.
	/// </summary>
	void OnDisable() {
		topPanel.gameObject.SetActive (false);
	}
	void OnEnable() {
		topPanel.gameObject.SetActive (true);
	}

	protected override void OnBeforeShow() {
		DataPort.loader.Open ();
		// Closes the loader after 20 seconds if no reply arrives; cb replaces this with a 1-second
		// close.
		Invoke ("closeLoad",20f);
		panelCont.gameObject.SetActive (false);
		JsonData json = new JsonData ();
		SocketController.api ("Monster.open",json, cb);
	}
	void cb(JsonData jobj) {
		DataPort.loader.Close ();
		try
		{
			// Accessing gameObject after this component is destroyed throws; the catch swallows
			// that so the reply is still handled.
			if (gameObject) {
				CancelInvoke();
				Invoke("closeLoad",1f);
			}
		}
		catch(System.Exception ex) {
		}
		panelCont.gameObject.SetActive (true);
		System.Object obj = UIViewPipeline.Get ("MonsterCard");
		// During the WeakTip_StepCopyActivMonster guide step, the argument is replaced with
		// chapter 1.
		if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null) {
			if (WeakTip.instances.STEP_VO.GetType () == typeof(Weak.Step.WeakTip_StepCopyActivMonster))
				obj = 1;
		}
		if (obj != null) {
			if (obj.GetType () == typeof(User_monster_copy)) {
				dataUser = obj as User_monster_copy;
			} else if (obj.GetType () == typeof(System.Int32)) {
				int chapter = (int)obj;
				int lastChapter = DataPort.monsterC.getLastCopy ().chapter;
				// Asking for chapter 5 when the last copy is chapter 3 shows tip 26019 and leaves
				// dataUser null, so the last opened copy is used.
				if (chapter > lastChapter) {
					DataPort.tip.ViewSys (Language.Get (26019));
				} else {
					dataUser = DataPort.monsterC.GetCopyBuyChapter (chapter);
				}
			}
		}else {
			// Per-user key, defaulting to chapter 1 and written in OnDestroy.
			int chapter = PlayerPrefs.GetInt ("MonsterCard"+DataPort.user.data.uid, 1);
			dataUser = DataPort.monsterC.GetCopyBuyChapter (chapter);
		}
		if (dataUser == null) {
			dataUser = DataPort.monsterC.getLastOpenCopy ();
		}
		// Without any copy the view has one page, and setGroupList falls back to chapter 1 groups.
		if (dataUser == null) {
			pageCurr = 1;pageMax = 1;
		} else {
			pageCurr = dataUser.chapter;
			pageMax = DataPort.monsterC.getLastCopy ().chapter;
		}
		updataUI ();
		// Removed in OnDestroy.
		DataPort.monsterC.onValueChangedCopy += onChangeValue;
		DataPort.monsterC.onValueChangedMonster += onChangeValueMonster;
		topPanel.transform.SetParent (MainController.ContainerTop.transform, false);
	}

	public void playClickSound(){
		if(soundClick != null)
			Common.SoundManager.I.PlayKeySound2D(soundClick, "monstercard");
	}

	public void closeLoad(){
		try
		{
			DataPort.loader.Close();
			CancelInvoke();
		}
		catch(System.Exception ex) {
		}
	}
	/// <summary>
	/// 怪物改变
	/// </summary>
	/// <param name="obj">参数.</param>
	void onChangeValueMonster(User_monster obj)
	{
		// Monster changes refresh only the top cell and the group list, not the counts or tips.
		topCell.setData (dataUser != null ? dataUser.baseData : null);
		setGroupList ();
	}

	/// <summary>
	/// 章节改变
	/// </summary>
	/// <param name="_ucop">参数</param>
	void onChangeValue(User_monster_copy _ucop){
		if (dataUser != null) {
			// Re-fetches the same chapter so dataUser reflects the changed copy data.
			dataUser = DataPort.monsterC.GetCopyBuyChapter (dataUser.chapter);
		}
		updataUI ();
	}

	/// <summary>
	/// 刷新cell数据
	/// </summary>
	/// <param name="cell">Cell.</param>
	/// <param name="i">The index.</param>
	protected override void OnUpdateCell(RectTransform cell, int i) {
		cell.gameObject.SetActive (true);
		MonsterCard_Cell mc_cell = cell.GetComponent<MonsterCard_Cell> ();
		mc_cell.setData (dataList[i]);
	}
	#endregion
	/// <summary>
	/// 更新st4界面
	/// </summary>
	void updataUI() {
		// With no copy, pageCurr and pageMax are both 1, so the assignments below also keep both
		// arrows off. The background for chapter 3 is sprite "3_1" in "town/ui".
		if (dataUser == null) {
			btnLeft.enabled = btnRight.enabled = false;
			btnRedLeft.gameObject.SetActive (false);
			btnRedRight.gameObject.SetActive (false);
		} else {
			bgMap.sprite = LoadManager.GetBundleAsset<Sprite> ("town/ui", dataUser.chapter + "_1");
		}

		setGroupList ();
		Base_monster_copy copy = DataPort.monsterC.listBaseCopy.Find (p => p.part == pageCurr && p.type == 1 && p.pass == 1);
		if (copy != null) {
			txt_title2.text = copy.chapterName + " " + Language.Get (26020);
		}

		btnLeft.enabled = pageCurr != 1;
		btnRight.enabled = pageCurr != pageMax;
		Func.SetGrey (btnLeft.gameObject, pageCurr == 1);
		Func.SetGrey (btnRight.gameObject, pageCurr == pageMax);
		topCell.setData (dataUser != null ? dataUser.baseData : null);
		setRedTip ();

		#region 显示当前章节激活情况
		// num[0] is shown against the number of istop groups in the chapter; num[1] is compared
		// with the milestone thresholds.
		int[] num = DataPort.monsterC.GetGroupNumBuyChapter (pageCurr);
		int maxNum = DataPort.monsterC.listBaseGroup.FindAll (p => p.istop && p.chapter == pageCurr).Count;
		txt_currActiv.text =  Language.Get (26021) + " "+num[0]+ "/" + maxNum;
		Base_monster_copy_pro coderMIN = null;
		List<Base_monster_copy_pro> list = new List<Base_monster_copy_pro> ();
		list = Singleton.Instance.DBH.SelectDB<Base_monster_copy_pro> ("base_monster_copy_pro", "chapter="+pageCurr +" and maxNum>0");
		// Picks the smallest threshold strictly above num[1]. With thresholds 5, 10 and 20,
		// num[1]=7 gives 10 and num[1]=10 gives 20.
		for (int i = 0; i < list.Count; i++) {
			if (list [i].maxNum > num [1] ) {
				if (coderMIN == null) {
					coderMIN = list [i];
				} else if (coderMIN.maxNum > list [i].maxNum) {
					coderMIN = list [i];
				}
			}
		}
		// When every threshold is reached, the largest one is shown instead, so num[1]=25 gives
		// 20.
		if (coderMIN == null) {
			for (int i = 0; i < list.Count; i++) {
				if (coderMIN == null) {
					coderMIN = list [i];
				} else if (coderMIN.maxNum < list [i].maxNum) {
					coderMIN = list [i];
				}
			}
		}
		// With no rows the text keeps its previous value and iconCell receives null.
		if (coderMIN != null) {
			txt_nextActiv.text = Language.Get (26022, new string[]{ coderMIN.maxNum.ToString() });
		} 
		iconCell.setData (coderMIN);
		#endregion
		setTipNew ();
	}

	void setRedTip() {
		btnRedLeft.gameObject.SetActive (false);
		Func.SetGrey (btnRedLeft.gameObject, false);
		// The left dot shows if any earlier chapter has something to activate; the right loop
		// scans from pageMax down to the next page.
		for (int i = 1; i < pageCurr; i++) {
			bool isShow = DataPort.monsterC.HaseActivBuyChapter (i);
			if (isShow) {
				btnRedLeft.gameObject.SetActive (true);
				break;
			}
		}

		btnRedRight.gameObject.SetActive (false);
		Func.SetGrey (btnRedRight.gameObject, false);
		for (int i = pageMax; i >pageCurr; i--) {
			bool isShow = DataPort.monsterC.HaseActivBuyChapter (i);
			if (isShow) {
				btnRedRight.gameObject.SetActive (true);
				break;
			}
		}
	}

	void setTipNew() {
		tipNewL.gameObject.SetActive (false);
		tipNewR.gameObject.SetActive (false);
		User_copy copy = DataPort.copy.getLastCopy(Base_copy.TYPE_MAIN,false);
		// When the last main copy is passed and has no next pass, the right tip shows if the last
		// chapter has nothing activated. Otherwise chapter pageMax-1 is checked: with pageMax 4,
		// page 2 gets the right tip, page 4 the left tip, and page 3 none.
		if (copy.baseData.nextPass == 0 && copy.isPass == 1) {
			if (pageCurr < pageMax) {
				User_monster_copy userCopy = DataPort.monsterC.GetCopyBuyChapter (pageMax);
				if (userCopy.ActivNumAndMax () [0] == 0) {
					tipNewR.gameObject.SetActive (true);
				}
			}
		} else {
			if (pageCurr != pageMax - 1) {
				User_monster_copy userCopy = DataPort.monsterC.GetCopyBuyChapter (pageMax - 1);
				if (userCopy.ActivNumAndMax () [0] == 0) {
					if (pageCurr < pageMax - 1) {
						tipNewR.gameObject.SetActive (true);
					} else if (pageCurr == pageMax) {
						tipNewL.gameObject.SetActive (true);
					}
				}
			}
		}
	}
	/// <summary>
	/// 更新列表
	/// </summary>
	void setGroupList() {
		List<Base_monster_group> listDef;
		// With no copy, the chapter 1, level 1 base groups are used with a null user.
		if (dataUser != null) {
			listDef = dataUser.getCurrBaseGroup ();
		} else {
			listDef = DataPort.monsterC.listBaseGroup.FindAll(p=>p.chapter == 1 && p.lv == 1);
		}
		if (dataList != null) {
			// The existing list is reused rather than replaced before Reload.
			dataList.Clear ();
		} else {
			dataList = new List<MonsterGroup_VO>();
		}
		for (int i = 0; i < listDef.Count; i++) {
			dataList.Add (new MonsterGroup_VO (listDef [i], dataUser));
		}

		dataList.Sort (softList);

		Reload ();
	}
	/// <summary>
	/// Sorts by sortNum in descending order, so 3 comes before 1.
	/// </summary>
	int softList(MonsterGroup_VO a, MonsterGroup_VO b) {
		if (a.sortNum () > b.sortNum ())
			return -1;
		if (a.sortNum () < b.sortNum ())
			return 1;
		return 0;
	}
	
	/// <summary>
	/// 属性点击事件
	/// </summary>
	public void onClickProperty() {
		MainController.OpenUI ("MonsterGroupPro", MainController.ContainerFrontTop,true);
	}
	/// <summary>
	/// Rejects the current chapter (tip 26023) and chapters outside 1 to pageMax (tip 26019);
	/// otherwise it loads the chapter and shows tip 26024.
	/// </summary>
	public void ChangePage(int _chapter) {
		if (_chapter == pageCurr) {
			DataPort.tip.ViewSys (Language.Get (26023));
			return;
		}
		if (_chapter < 1 || _chapter > pageMax) {
			DataPort.tip.ViewSys (Language.Get (26019));
			return;
		}
		isRefresh=true;
		pageCurr = _chapter;
		dataUser = DataPort.monsterC.GetCopyBuyChapter (pageCurr);
		updataUI();

		DataPort.tip.ViewSys (Language.Get (26024));
	}
	/// <summary>
	/// 页签监听
	/// </summary>
	public void onClickLeft() {
		// At the first page the method returns without reloading; onClickRight does the same at
		// pageMax.
		if (pageCurr <= 1) {
			pageCurr = 1;
			return;
		}
		isRefresh=true;
		if (pageCurr > 1)
			pageCurr--;
		dataUser = DataPort.monsterC.GetCopyBuyChapter (pageCurr);
		updataUI();
	}
	/// <summary>
	/// 页签监听
	/// </summary>
	public void onClickRight() {
		if (pageCurr >= pageMax) {
			pageCurr = pageMax;
			return;
		}
		isRefresh=true;
		if (pageCurr < pageMax)
			pageCurr++;
		dataUser = DataPort.monsterC.GetCopyBuyChapter (pageCurr);
		updataUI();
	}
	/// <summary>
	/// 怪物卡片积分
	/// </summary>
	public void onClickCard() {
		MainController.OpenUI ("MonsterCardList", MainController.ContainerFrontTop,true);
	}
	/// <summary>
	/// 兑换
	/// </summary>
	public void onClickChange() {
		// Passes the current chapter to the exchange view.
		MainController.OpenUI ("MonsterChange", MainController.ContainerFrontTop, this.pageCurr);
	}
	//前往抽卡
	public void onJumpCard(){
		if (OpenFunc.IsOpen (BtnFuncCellType.t图鉴抽卡)) {
			// Allows one jump per server second and closes this view before opening the draw view.
			if (Singleton.Instance.curServerTime - openTime < 1)
				return;
			openTime = Singleton.Instance.curServerTime;
			onClickClose ();
			MainController.OpenUI ("ChouCardV2", null, DrawHeroCardV2.Type_Card,true);
		} else {
			DataPort.tip.ViewSys (Language.Get (36));
		}
	}

	/// <summary>
	/// 关闭界面
	/// </summary>
	public void onClickClose() {
		MainController.CloseUI ("MonsterCard");
	}
	/// <summary>
	/// 关闭界面显隐
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void setVisible(bool isShow) {
	}

	/// <summary>
	/// 当前章节
	/// </summary>
	public int CurrChapter{
		get{ return pageCurr;}
	}
	#region destory
	void OnDestroy() {
		CancelInvoke ();
		PlayerPrefs.SetInt ("MonsterCard"+DataPort.user.data.uid, pageCurr);
		//删除界面
		if (topPanel) {
			if(topPanel.gameObject){
				Destroy (topPanel.gameObject);
				topPanel = null;
			}
		}
		// Rebuilds all pets only if some card activated a group while the view was open.
		if (isUpdatePetFight) {
			DataPort.pet.UpdateAllUserPet ();
		}
		DataPort.monsterC.onValueChangedCopy -= onChangeValue;
		DataPort.monsterC.onValueChangedMonster -= onChangeValueMonster;
		instances = null;

		DataPort.monsterC.clearBaseList ();
	}

	#endregion
}
