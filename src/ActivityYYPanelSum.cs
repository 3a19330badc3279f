/*
 * Panel for tiered reward plans. SetContent asks the server for the plan's user data, then SetData
 * fills the header and builds one row per line of the user plan's property text, each line holding
 * need#prize#title, with the claim status taken from the gets list at the same index. Rows are
 * sorted so claimable ones come first and are shown in a table whose delegates are set once. The
 * panel rebuilds when the user plan data changes and fetches again when the spar currency changes
 * while it is enabled. Closing runs the stored callback and shows the activity list again.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System;
using DG.Tweening;
using CellObject = ActivityYYPanelSumCell;

//经验礼包界面(累计登录界面，特权卡，限时福利(累计充值))        云中仙剑(类型3)
public class ActivityYYPanelSum : DataListController<ActivityYYSumData> {
	[SerializeField] private Text txt_Ctime;//累计充值描述
	[SerializeField] private Text txt_Cnum;//累计值
	[SerializeField] private Text txt_Title;//风雷杨类型标题字号
	[SerializeField] private Text txt_Info;//累计充值领取限制条件
	[SerializeField] private RectTransform rectBg;//充值领取限制条件背景板
	[SerializeField] private Image imgBg;//累计充值背景图切图
	[SerializeField] private Sprite[] imgSpr;
	[SerializeField] private Button btnCharge;//累计充值按钮
	
	private Base_plan basePlan;
	private List<ActivityYYSumData> listData;//活动数据列表
	private User_plan userPlan;//用户活动数据
	private UIView uiView;
	/// <summary>
	/// Kept across calls; a SetContent with no callback leaves the earlier one in place.
	/// </summary>
	private Action callBack;

	[SerializeField] private RectTransform[] prefTr;//活动底部样式载体

	protected override void Awake() {
		base.Awake();
		
		// Subscribed for the panel's whole lifetime and removed in OnDestroy; the handler reads
		// basePlan, so SetContent must have run before the event fires.
		DataPort.activity.onValueChangedUserPlan += onValueChangedUserPlan;
	}
	private void OnEnable() {
		// Only while enabled: a currency change calls SetContent again, which fetches again.
		DataPort.user.GetUser().OnSparChange += CloseRecharge;
	}
	private void OnDisable() {
		DataPort.user.GetUser().OnSparChange -= CloseRecharge;
	}

	/// <summary>
	/// Same parsing as SetData, but the header texts are left untouched and the table is reloaded
	/// with -1 instead of -2.
	/// </summary>
	private void onValueChangedUserPlan(User_plan obj) {
		listData = new List<ActivityYYSumData>();

		userPlan = DataPort.activity.GetUserPlan(basePlan.id);

		string[] lis = userPlan.property.ToArray('\n', true, false);
		for (int i = 0, imax = lis.Length; i < imax; i++) {
			// Each line must have at least three '#' fields, and gets must have an entry per line,
			// or the indexing throws.
			string[] ins = lis[i].ToArray('#', true, false);

			var sumD = new ActivityYYSumData();
			sumD.titleStr = ins[2];
			sumD.prizeStr = ins[1];
			sumD.needMomey = int.Parse(ins[0]);
			sumD.curMomey = userPlan.sum;
			sumD.getStatus = int.Parse(userPlan.gets[i]);
			sumD.pid = basePlan.id;
			// index is the 1-based position in the server's order, not in the sorted order; it is
			// sent back as lid when claiming.
			sumD.index = i + 1;
			listData.Add(sumD);
		}

		dataList = listData;
		dataList.Sort(sortLis);
		tbView.ReloadData(-1);
	}

    //设置内容
	public void SetContent(Base_plan _basePlan, Action _callBack = null) {
		basePlan = _basePlan;
		if (_callBack != null) {
			callBack = _callBack;
		}

        
        
        JsonData jd = new JsonData();
		jd["pid"] = basePlan.id;
		SocketController.api("Plan.get", jd, (d) => {
			// The panel becomes visible only after the server replies.
			gameObject.SetActive(true);
			SetData();
		});
	}

    //设置数据
	private void SetData() {
		listData = new List<ActivityYYSumData>();
		userPlan = DataPort.activity.GetUserPlan(basePlan.id);//用户数据
		int cTime = int.Parse(basePlan.time_e) - Singleton.Instance.curServerTime;
		txt_Ctime.text = Language.Get(48005, new string[] { //累计充值XX元截至
			cTime > (3600 * 24) ? Func.dateFormatDay(cTime) : Func.dateFormat("h:m:s", cTime) });//累计充值描述
		txt_Cnum.text = userPlan.sumNote;
		txt_Title.text = basePlan.name;
		txt_Info.text = userPlan.info;
		btnCharge.gameObject.SetActive(basePlan.btn == 1);
		// pic is 1-based: pic 1 selects imgSpr[0].
		imgBg.sprite = imgSpr[basePlan.pic - 1];//设置充值描述
		// The background is 130 wider than the title text.
		rectBg.SetWdith(txt_Title.preferredWidth + 130);//设置充值描述背景图

		string[] lis = userPlan.property.ToArray('\n', true, false);
		for (int i = 0, imax = lis.Length; i < imax; i++) {//便利活动数据配表数，创建新的实例
			string[] ins = lis[i].ToArray('#', true, false);
            //活动数据
			var sumD = new ActivityYYSumData();
			sumD.titleStr = ins[2];
			sumD.prizeStr = ins[1];
			sumD.needMomey = int.Parse(ins[0]);
			sumD.curMomey = userPlan.sum;
			sumD.getStatus = int.Parse(userPlan.gets[i]);//1可领取，0不可领取
			sumD.pid = basePlan.id;
			sumD.index = i + 1;

            listData.Add(sumD);//储存数据
		}
		SetHeight();
		dataList = listData;
		// Sorting happens after index is assigned, so reordering does not change which tier a row
		// claims.
		dataList.Sort(sortLis);//通过关键字排序
		tbView.ReloadData(-2);//重置容器
	}

	#region SortLis
	/// <summary>
	/// 排序
	/// 优先级
	/// 1.可领取
	/// 2.需要数值
	/// 3.不可领取
	/// </summary>
	private int sortLis(ActivityYYSumData a,ActivityYYSumData b) {
		// Order: status 1 before 0, each group by ascending needMomey; when a has status 0 or 1
		// and b has any other status, a comes first; when a has any other status the result is 0.
		if (a.getStatus == 0) {
			if (b.getStatus == 0) {
				if (a.needMomey < b.needMomey) {
					return -1;
				}
				else if (a.needMomey > b.needMomey) {
					return 1;
				}
				else {
					return 0;
				}
			}
			else if (b.getStatus == 1) {
				return 1;
			}
			else {
				return -1;
			}
		}
		else if (a.getStatus == 1) {
			if (b.getStatus == 0) {
				return -1;
			}
			else if (b.getStatus == 1) {
				if (a.needMomey < b.needMomey) {
					return -1;
				}
				else if(a.needMomey > b.needMomey){
					return 1;
				}
				else {
					return 0;
				}
			}
			else {
				return -1;
			}
		}
		else {
			return 0;
		}
	}
	#endregion
    //设置高度
	private void SetHeight() {
		switch (basePlan.type) {
			case 7:
				break;
		}
		// Every plan type gets a row height of 192.
		cellHeight = 192;
	}

	protected override void OnNewCell(RectTransform cell, int i) {
		base.OnNewCell(cell, i);
	}

	protected override void SetTableView() {
		// The flag keeps the delegates from being set again on later loads.
		if (!isSetTableView) {
			tbView.delegateNumberOfCells = (t) => {
				return dataList.Count;
			};
			tbView.delegateSizeOfIndex = (t, i) => {
				return cellHeight;
			};
			tbView.delegateTransformOfIndex = (t, i) => {
				RectTransform item = t.DequeueReusabelCell(i);
				if (item == null) {
					// New cells come from the prefab and get OnNewCell once; every cell, new or
					// reused, then gets OnUpdateCell.
					item = Instantiate(GetPrefabCell());
					OnNewCell(item, i);
				}
				OnUpdateCell(item, i);

				return item;
			};
			isSetTableView = true;
		}
	}

	private RectTransform GetPrefabCell() {
		RectTransform rt;
		switch (basePlan.type) {
			case 7:
				break;
		}
		// Every plan type uses the same prefab.
		rt = prefabCell;
		return rt;
	}

	//设置活动风雷样式内容
	protected override void OnUpdateCell(RectTransform cell, int i) {
		var cl = cell.GetComponent<ActivityYYPanelSumCell>();
		cl.SetContent(dataList[i]);
		
	}

	#region 控件相关
	public void OnClickCloseUI() {
		gameObject.SetActive(false);
		// The callback from ActivityYYController fetches the list again.
		if (callBack != null) {
			callBack();
		}
		if (ActivityYYController.Instance != null) {
			ActivityYYController.Instance.SetContent(true);
		}
	}
    //累计充值界面对象
	public void OnClickRecharge() {
		// Opens the charge screen; the panel itself is refreshed through the currency-change
		// handler.
		MainController.OpenUI("Charge", null, null, true, false, (o) => {
			if (uiView == null) {
			}
		});
	}
	#endregion
    //设置活动内容
    private void CloseRecharge() {
		SetContent(basePlan);
	}

	void OnDestroy() {
		callBack = null;

		DataPort.activity.onValueChangedUserPlan -= onValueChangedUserPlan;
	}
}
