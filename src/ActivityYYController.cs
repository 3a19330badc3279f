/*
 * Controls the activity list screen. GetData fetches the plan list, reloads the cells and, if a
 * navigation key was left in UIViewPipeline, opens the plan of the matching type. Clicking a row
 * routes the plan by type to the special panel, the sum panel or a separate screen, then hides the
 * list; the panels and screens return through callbacks that fetch the list again. The static
 * Instance lets other panels show the list again.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;

/// <summary>
/// 运营活动控制器
/// </summary>
public class ActivityYYController : DataListController<Base_plan> {
	[SerializeField] private GameObject activityYYList;

	[SerializeField] private ActivityYYPanelSum activityYYPanelSum;//活动底部界面

	[SerializeField] private ActivityYYSpecialPanelController activityYYPancelSpecial;//活动底部界面

	[SerializeField] private GameObject prefEgg;//砸金蛋界面对象

	[SerializeField] private GameObject content;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; ActivityYYPanelSum uses it to show the list again
	/// when it closes.
	/// </summary>
	public static ActivityYYController Instance;//运营界面控制器实例

	#region UIVIEW
	protected override void Awake() {
		base.Awake();
		Instance = this;
	}
	public void OnBeforeShowT() {
		GetData();
	}

    //活动列表接口   接收回调算出活动数据
	private void GetData() {
		JsonData jd = new JsonData();
		SocketController.api("Plan.getData", jd, (d) => {
            //设置活动列表数据
			DataPort.activity.LoadBasePlan(d["list"]);
			// The list is reloaded before the navigation key is handled, so a later Find sees the
			// fresh data.
			dataList = DataPort.activity.listPlan;//活动列表数据
			Reload();//刷新列表

			// The key maps to a plan type: luckyGame 8, TurnDisc 13, snatch 4, limitShop 5. A plan
			// found but not yet started shows text 48001; a missing plan shows 48001 or 48002
			// depending on the key.
			string str = UIViewPipeline.Get("ActivityYY", true) as string;//当前界面数据
            if (str != null)//如果运营界面有活动数据
            {
				switch (str) {
					case "luckyGame"://宝石玩法
						var l = dataList.Find(da => da.type == 8);
						if (l != null) {
							if (Singleton.Instance.curServerTime < int.Parse(l.time_s)) {
								DataPort.tip.ViewSys(Language.Get(48001));
								return;
							}
							// The plan is opened only if the special panel is not already showing,
							// so a repeated fetch does not reopen it.
							if (!activityYYPancelSpecial.gameObject.activeSelf) {
								OnClickPanel(l);
							}
						}
						else {
							DataPort.tip.ViewSys(Language.Get(48001));
						}
						break;
					case "TurnDisc"://大转盘玩法
						var j = dataList.Find(da => da.type == 13);
						if (j != null) {
							if (Singleton.Instance.curServerTime < int.Parse(j.time_s)) {
								DataPort.tip.ViewSys(Language.Get(48001));
								return;
							}
							if (!activityYYPancelSpecial.gameObject.activeSelf) {
								OnClickPanel(j);
							}
						}
						else {
							DataPort.tip.ViewSys(Language.Get(48001));
						}
						break;
					case "snatch"://夺宝玩法
						var p4 = dataList.Find(da => da.type == 4);
						if (p4 != null) {
							if (Singleton.Instance.curServerTime < int.Parse(p4.time_s)) {
								DataPort.tip.ViewSys(Language.Get(48001));
								return;
							}
							if (!activityYYPancelSpecial.gameObject.activeSelf) {
								OnClickPanel(p4);
							}
						}
						else {
							DataPort.tip.ViewSys(Language.Get(48002));
						}
						break;
					case "limitShop"://活动商店玩法
						var p5 = dataList.Find(da => da.type == 5);
						if (p5 != null) {
							if (Singleton.Instance.curServerTime < int.Parse(p5.time_s)) {
								DataPort.tip.ViewSys(Language.Get(48001));
								return;
							}
							if (!activityYYPancelSpecial.gameObject.activeSelf) {
								OnClickPanel(p5);
							}
						}
						else {
							DataPort.tip.ViewSys(Language.Get(48002));
						}
						break;
				}
			}
		});
	}

	/// <summary>
	/// Shows the list again and fetches fresh data.
	/// </summary>
	public void ToApi() {
		SetContent(true);
		GetData();
	}

    //设置活动底部内容
	protected override void OnUpdateCell(RectTransform cell, int i) {
		var cl = cell.GetComponent<ActivityYYCell>();

		// Cells are reused, so the callback is attached only the first time a cell is seen.
		if (cl.OnClickPanelCB == null) {
			cl.OnClickPanelCB = OnClickPanel;
		}
		cl.SetContent(dataList[i]);
	}

	#endregion
	private void OnClickPanel(Base_plan obj) {//设置活动底部对象
		// Types 4, 5, 6, 8 and 11 use the special panel and hide the sum panel; 12 and 13 open
		// their own screens; any other type uses the sum panel and hides the special panel.
		switch (obj.type) {
			case 4:
			case 5:
			case 6:
			case 8:
			case 11:
				//激活 活动底部界面
				activityYYPancelSpecial.gameObject.SetActive(true);

				//设置底部界面数据
				activityYYPancelSpecial.SetData(obj, () => {
					GetData();//调用活动列表接口
				});

				activityYYPanelSum.gameObject.SetActive(false);
				break;
			case 12://砸金蛋(鸡蛋)
				EggGameVo vo = new EggGameVo();//砸金蛋数据
				vo.planData = obj;
				vo.callBack = () => {//砸金蛋回调
					// The list is shown again and fetched again when the egg screen reports back.
					SetContent(true);
					GetData();//调用活动列表接口
				};
				MainController.OpenUI("ActivityYYEggGame", UIController.instance.canvasFront.gameObject, vo);
				break;
			case 13:
				ActivTurnDiscVo vo2 = new ActivTurnDiscVo();
				vo2.bp = obj;
				vo2.callBack = () => {
					SetContent(true);
					GetData();//调用活动列表接口
				};
				MainController.OpenUI("ActivTurnDisc", null, vo2);
				break;
			default:
				activityYYPanelSum.SetContent(obj, () => {
					GetData();
				});
				activityYYPancelSpecial.gameObject.SetActive(false);
				break;
		}

		// Every route hides the list content.
		SetContent(false);
	}

    //显示或隐藏运营界面
    public void SetContent(bool visible) {
		content.SetActive(visible);
	}

	public void OnClickCloseUI() {
		MainController.CloseUI("ActivityYY", false);
	}

	void OnDestroy() {
		Instance = null;
	}
}
