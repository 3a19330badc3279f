/*
 * Shows a plan's shop as a scrolling table and keeps two countdowns on screen: one to the plan's
 * end and one to the next periodic stock refresh. SetData must run first: it stores the plan,
 * reads the refresh period from the plan's property JSON, wires the table delegates and asks the
 * server for shop rows. Update then ticks the countdowns once per new server second and asks the
 * server for a reset when the refresh countdown wraps around. Clicks on a cell come back through
 * OnClickBtn, which checks the end time, VIP level and currency and spaces out purchases before
 * calling the server.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class ActivityPlanPanelShop : MonoBehaviour {

	[SerializeField] private TableView view;//表容器
	[SerializeField] private GameObject cellRes;//表单元格
	[SerializeField] private Text txt_refreshTime;//刷新倒计时
	[SerializeField] private Text txt_endTime;//结束倒计时

	/// <summary>
	/// Parsed from time_e in SetData; ViewTime and OnClickBtn compute the end from time_e again
	/// instead of reading this field.
	/// </summary>
	private long endTimer;
	/// <summary>
	/// Server second of the last accepted purchase; -1 lets the first click through.
	/// </summary>
	private int time = -1;
	private Base_plan bp;//玩法数据
	private float t;
	/// <summary>
	/// Last server second handled by ViewTime, so the labels are rebuilt at most once per server
	/// second even though Update runs every frame.
	/// </summary>
	private int timeCur;
	/// <summary>
	/// Refresh period in seconds, from the "reTime" key of the plan's property JSON; ViewTime takes
	/// a modulo by it, so it must be non-zero.
	/// </summary>
	private int reTime;
	private int timeEnd;
	/// <summary>
	/// Refresh countdown value from the previous tick, used to spot when the countdown wraps back
	/// up to the full period.
	/// </summary>
	private int timeRe_last;
	void Awake() {
		cellRes.gameObject.SetActive(false);// 隐藏单元格
	}
	void Start() {
	}
    //设置数据
	public void SetData(Base_plan basePlan) {
		bp = basePlan;//玩法数据接受
		endTimer = int.Parse(bp.time_e);//结束时间
		var lis = JsonMapper.ToObject(bp.property);//获取玩法数据 pro(内容)
		// Both start at the full period, so the first tick cannot look like a wrap.
		reTime = timeRe_last = (int)lis["reTime"];//活动刷新时间

		cellRes.gameObject.SetActive(false);//隐藏单元格

		// Delegates must be set before toapi, whose reply reloads the table.
		setView();//设置tableView 玩法数据

		toapi(false);//玩法商店接口
	}
    //玩法界面activity显示
	public void onEnterBefof() {
	}

	void Update() {
		ViewTime();
	}
    //倒计时 时间截止 刷新商品
	private void ViewTime() {
		if (bp == null || timeCur == Singleton.Instance.curServerTime) {
			return;
		}
		timeCur = Singleton.Instance.curServerTime;
		// Seconds left in the current refresh cycle, counted from the plan start; e.g. reTime
		// 3600, start 1000, now 4700: (3700 % 3600) = 100, so 3500 remain.
		int cTime = reTime - (timeCur - int.Parse(bp.time_s)) % reTime;//获取计时器时间
		timeEnd = int.Parse(bp.time_e) - timeCur;//玩法结束时间
		if (timeEnd > 0) {
			// Above one hour the day field is added to the end countdown.
			if (timeEnd > 3600) {
                txt_endTime.text = Language.Get(48006, new string[] { // 活动结束  #d后
                            Func.dateFormat("d h:m:s", timeEnd) }); ;//玩法commoncell截至时间
			}
			else {
				txt_endTime.text = Language.Get(48006, new string[] { // 活动结束  #d后 
                            Func.dateFormat("h:m:s", timeEnd) }); 
			}
			txt_refreshTime.text = Language.Get(48007, new string[] { // 下次刷新时间 xx时xx分
                        Func.dateFormat("h:m:s", cTime) }); ;//刷新时间
			// The countdown normally drops by one each tick; a rise of more than 10 means a cycle
			// boundary was crossed (e.g. last 1, now 3600), so the shop is fetched again with a
			// reset. Smaller rises are tolerated.
			if (timeRe_last + 10 < cTime) {
				toapi(true);//刷新玩法商店接口
			}
			timeRe_last = cTime;
		}
		else {
			// Once the plan has ended both labels switch to fixed texts and refreshes stop.
			txt_refreshTime.text = Language.Get(48008);
			txt_endTime.text = Language.Get(48009);
		}
	}

	private void changData(User_activity p) {
		setData();
	}
	/// <summary>
	/// 通讯
	/// </summary>
	/// <param name="isReset">是否刷新</param>
	public void toapi(bool isReset = false) {
		JsonData jd = new JsonData();
		jd["pid"] = bp.id;
		jd["isReset"] = isReset;
		SocketController.api("Plan.getShopData", jd, (_data) => {
			setData();
		});
	}
    //活动商品数据
    List<Base_planShop> listData {
		get {
			return DataPort.activityYY.planShop.baseActShop;
		}
	}
    //设置玩法数据
    public void setData() {
        //scrollerView必须先Della，然后resetView从0开始
        view.ReloadData(-2, false);
	}
    //创建表 首先获取tableView组件  设置代理 用于设置内容
	private void setView() {
		// The cell count and row contents come from listData on every call, so a reload shows
		// whatever the shop list holds at that moment.
		view.delegateNumberOfCells = (t) => {
			return listData.Count;
		};
		view.delegateSizeOfIndex = (t, i) => {
			return 210;
		};
		view.delegateTransformOfIndex = (t, i) => {
			// Reuses a pooled cell when the table has one; otherwise the hidden template is
			// cloned, and it must carry a PlanCellShop.
			RectTransform cell = t.DequeueReusabelCell(i);
			PlanCellShop pl;
            if (cell == null) {
				cell = Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
				pl = cell.gameObject.GetComponent<PlanCellShop>();
			}
            else {
				pl = cell.gameObject.GetComponent<PlanCellShop>();
			}
			
			// Each row gets its shop entry, the purchase callback and the plan.
			pl.setData(listData[i], (p) => { 
				OnClickBtn(p);
			},bp);
			return cell;
		};
	}

	#region Class
    /// <summary>
    /// Checks run in order: plan ended, VIP too low, not enough currency (offers the charge
    /// screen), then a spacing rule.
    /// </summary>
    private void OnClickBtn(Base_planShop dataBase)//商品购买回调接受
    {
		if (timeEnd <= 0) {
			DataPort.tip.ViewSys(Language.Get(48010));
			return;
		}
		if (dataBase.vip > DataPort.user.data.vip) {
			DataPort.tip.ViewSys(Language.Get(48011));
			return;
		}
		if (DataPort.user.data.spar < dataBase.curPrice) {
			DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => {
				MainController.OpenUI("Charge");
			});
			return;
		}
		// A click is accepted only when more than one server second has passed since the last
		// accepted one; e.g. accepted at 100, a click at 101 is dropped, one at 102 goes through.
		if (Singleton.Instance.curServerTime - time > 1) {
			time = Singleton.Instance.curServerTime;
		}else{
			return;
		}

		JsonData jd = new JsonData();
		jd["aid"] = dataBase.id;
		jd["pid"] = bp.id;
		SocketController.api("Plan.buyShop", jd, (_data) => {
			if (dataBase.type == 2) {
			}
			// The reply must contain "addWards"; the rewards are shown and then the shop list is
			// reloaded.
			DataPort.tip.ViewAwardList(_data["addWards"].ToString());
			setData();
		});
	}
	#endregion

	void OnDestroy() {
	}
}
