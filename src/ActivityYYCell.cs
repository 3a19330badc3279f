/*
 * One row of the activity list. SetContent fills in the title, rewards, status image and countdown
 * text for a plan that has not started or is running. While enabled, PlanShowtime runs every
 * second to update the countdown; when a plan's start time passes it calls SetContent again so the
 * row shows the running state. Clicks are forwarded to OnClickPanelCB only after the plan has
 * started.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using DG.Tweening;

public class ActivityYYCell : MonoBehaviour {
	[SerializeField] private Text txtTitle;//标题
	[SerializeField] private Text txtTime;//时间描述
	[SerializeField] private Text txtTimeNum;//时间
	[SerializeField] private CellItemList cellItemlist;//奖励列表
	[SerializeField] private Image imgStatus;//状态图
	[SerializeField]	private Sprite[] sprStatus;//状态图
	[SerializeField]	private GameObject red;//红点

	public System.Action<Base_plan> OnClickPanelCB;//面板点击
	private Base_plan basePlan;//活动数据
	/// <summary>
	/// Seconds left to the start or the end, depending on the plan's state.
	/// </summary>
	private int timeEnd = 0;//倒计时时间
	/// <summary>
	/// Index into sprStatus: 0 before the start, 1 once running; it also blocks clicks while 0.
	/// </summary>
	private int imgIndex = 0;//当前状态图
	//更新云中仙剑红点
	private void UpdateRedMessage() {
		// Any exception here (e.g. no plan or no red dot object) is ignored and the red dot keeps
		// its previous state.
		try {
			bool isShow = false;
			isShow = basePlan.status == 1;
			
			red.SetActive(isShow);
		}
		catch { }
	}
	void Start () {	
	}

	/// <summary>
	/// Called from OnEnable; the first PlanShowtime call runs at once, then every second.
	/// </summary>
	void Enable() {
        //开始执行时间
        InvokeRepeating("PlanShowtime", 0, 1f);
	}
    //脚本对象隐藏
    void Disable() {
        //停止执行时间
        CancelInvoke("PlanShowtime");
    }

    void OnEnable() {
        Enable();
    }

    void OnDisable() {
        Disable();
    }

    //设置标题 时间描述 时间 奖励列表  当前状态
    public void SetContent(Base_plan _basePlan) {
		basePlan = _basePlan;
		txtTitle.text = basePlan.name;

		cellItemlist.setData(basePlan.prize, ',');

		txtTime.text = Language.Get(48003);

		// Server time and time_s / time_e are compared as whole seconds.
		if (Singleton.Instance.curServerTime < int.Parse(basePlan.time_s)) {//活动还没开始
			imgIndex = 0;

			timeEnd = int.Parse(basePlan.time_s) - Singleton.Instance.curServerTime; //倒计时时间截止到开始时间点

			// More than a day remaining uses the day format, otherwise h:m:s.
			txtTimeNum.text = timeEnd > (3600 * 24) ? Func.dateFormatDay(timeEnd)
				: Func.dateFormat("h:m:s", timeEnd);
		}
		else if (Singleton.Instance.curServerTime >= int.Parse(basePlan.time_s) &&
			Singleton.Instance.curServerTime < int.Parse(basePlan.time_e)) {//活动已经开了

			imgIndex = 1;

			timeEnd = int.Parse(basePlan.time_e) - Singleton.Instance.curServerTime;//倒计时截止到结束时间点

			// Above 12 * 3600000 seconds remaining the time caption is cleared and text 48004 is
			// shown instead of a countdown.
			if (timeEnd > 12 * 3600000) {
				txtTime.text = string.Empty;
				txtTimeNum.text = Language.Get(48004); //永久开启
			}
			else {
				txtTimeNum.text = timeEnd > (3600 * 24) ? Func.dateFormatDay(timeEnd)
					: Func.dateFormat("h:m:s", timeEnd);
			}
		}

		// When neither branch applies (the plan has ended) imgIndex keeps its earlier value.
		imgStatus.sprite = sprStatus[imgIndex];//活动状态图
		imgStatus.SetNativeSize();//设置大小

		UpdateRedMessage();
	}

    //计算所剩时间
    private void PlanShowtime() {
		if (basePlan == null) {
			return;
		}
		// Before the start only the countdown to the start is updated.
		if (Singleton.Instance.curServerTime < int.Parse(basePlan.time_s)) {
			timeEnd = int.Parse(basePlan.time_s) - Singleton.Instance.curServerTime;  //倒计时时间
			txtTimeNum.text = timeEnd > (3600 * 24) ? Func.dateFormatDay(timeEnd)
				: Func.dateFormat("h:m:s", timeEnd);//设置活动倒计时时间
		}
		else if (imgIndex == 0 && Singleton.Instance.curServerTime < int.Parse(basePlan.time_e)) {	
				// Once the start time is reached the cell is rebuilt so the status image and labels
				// switch to the running state.
				SetContent(basePlan);
		}
		else if (Singleton.Instance.curServerTime > int.Parse(basePlan.time_s) && 
			Singleton.Instance.curServerTime < int.Parse(basePlan.time_e)) {
			timeEnd = int.Parse(basePlan.time_e) - Singleton.Instance.curServerTime;  //倒计时时间
			if (timeEnd > 12 * 3600000) {
				txtTime.text = string.Empty;
				txtTimeNum.text = Language.Get(48004); //永久开启
			}
			else {
				txtTimeNum.text = timeEnd > (3600 * 24) ? Func.dateFormatDay(timeEnd)
					: Func.dateFormat("h:m:s", timeEnd);//设置活动倒计时时间
			}
		}
	}

	#region 控件事件
	/// <summary>
	/// Rows for plans not yet started ignore clicks.
	/// </summary>
	public void OnClickPanel() {//点击活动底部
		if (imgIndex == 0) {
			return;
		}
		if (OnClickPanelCB != null) {//点击活动底部回调存在
			OnClickPanelCB(basePlan);//调用
		}
	}
	#endregion

	void OnDestroy() {
		// Also stops the repeating PlanShowtime call.
		CancelInvoke();
	}
}
