/*
 * Grid list for the points shop. OnBeforeShow fills dataList from base_point_shop rows with
 * isShow=1 and reloads to the top. OnUpdateCell binds each row to its cell and wires clicks to a
 * buy tip whose success refreshes the point label; every reload also refreshes it.
 * OnClickGoToSnatch fetches plan data at most once per in-flight request and opens the snatch
 * activity when a matching plan has started. Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 积分商店controller
/// </summary>
public class PointShopController : GridDataListController<PointShopItemCellVo>
{
    [SerializeField]
    private RectTransform rectTrans;              // gridView的recttransform

    [SerializeField]
    private Text txt_point;                       // 当前积分文本

    [SerializeField]
    private Button btn_point;

    public static PointShopController Instance;   // 静态单例

    /// <summary>
    /// Set in OnDestroy so a late server reply does nothing.
    /// </summary>
    private bool isDestroy = false;
    /// <summary>
    /// Server time of the last plan request. It starts at -1 so the first click passes the time
    /// check.
    /// </summary>
    private int time = -1;
    /// <summary>
    /// True while a plan request is pending. The reply clears it, or WaitForServer clears it after
    /// 8 seconds.
    /// </summary>
    private bool isToSever;
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        if (dataList != null)
            dataList.Clear();
        dataList = null;
        Instance = null;

        // Cancels the pending timeout so it cannot run on a destroyed object.
        if (IsInvoking("WaitForServer"))
            CancelInvoke("WaitForServer");

        isDestroy = true;
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        PointShopItemCell _cell = cell.GetComponent<PointShopItemCell>();

        // Cells are reused, so the handler is attached only once per cell.
        if (_cell.OnClickCell == null)
            _cell.OnClickCell = OnClickPointShopCell;

        _cell.Data = dataList[i];
    }


    /// <summary>
    /// 点击每个cell
    /// </summary>
    void OnClickPointShopCell(PointShopItemCellVo vo)
    {
        TipBuyVo buyVo = new TipBuyVo();
        buyVo.baseId = vo.baseData.id;
        buyVo.currency = Currency.Point;
        buyVo.price = vo.baseData.price;

        // An award without a count gets ":1". For example, "x" becomes "x:1".
        string award = vo.baseData.award.IndexOf(":") == -1 ? vo.baseData.award + ":1" : vo.baseData.award;
        CommonCellData commonData = new CommonCellData(award);
        buyVo.originData = commonData;
        buyVo.name = commonData.name;
        buyVo.content = commonData.info;
        // Only the point label is refreshed after a purchase, not the list.
        buyVo.onSuccess = () => SetPointText();
        DataPort.tip.ViewBuy(buyVo);
    }

    /// <summary>
    /// 重新加载积分商店
    /// </summary>
    public override void Reload()
    {
        base.Reload();
        SetPointText();
    }

    public override void ReloadToTop()
    {
        base.ReloadToTop();
        SetPointText();
    }

    public override void ReloadToTopWithAnimation()
    {
        base.ReloadToTopWithAnimation();
        SetPointText();
    }
    public void SetPointText()
    {
        txt_point.text = DataPort.user.data.point.ToString("N0");
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        if (dataList == null)
        {
            dataList = new List<PointShopItemCellVo>();
        }
        // The list is rebuilt from the database on every show.
        dataList.Clear();

        //生成需要显示的值
        List<Base_point_shop> list = Singleton.Instance.DBH.SelectDB<Base_point_shop>("base_point_shop", "isShow=1");
        for (int i = 0; i < list.Count; i++)
        {
            PointShopItemCellVo vo = new PointShopItemCellVo();
            vo.baseData = list[i];
            dataList.Add(vo);
        }

        ReloadToTop();
    }

    public void OnClickGoToSnatch()
    {
        // A new request needs more than one second since the last one and none pending. With time
        // at 100, a click at 101 is ignored and one at 102 is sent.
        if (Singleton.Instance.curServerTime - time > 1 && !isToSever)
        {
            time = Singleton.Instance.curServerTime;
            isToSever = true;
            Invoke("WaitForServer", 8);
            SocketController.api("Plan.getData", new JsonData(), (_d) =>
            {
                if (isDestroy)
                    return;
                isToSever = false;
                DataPort.activity.LoadBasePlan(_d["list"]);
                List<Base_plan> list = DataPort.activity.listPlan;
                // Takes the first type 4 plan whose start time, parsed as an integer, is not later
                // than the current server time.
                Base_plan base_plan = list.Find(dd => int.Parse(dd.time_s) <= Singleton.Instance.curServerTime && dd.type == 4);
                if (base_plan!=null)
                {
                    MainController.OpenUI("ActivityYY", null, "snatch");
                    // Opens the snatch activity, then closes the Exchange panel if it is open,
                    // otherwise the PointShop panel.
                    if (UIViewManager.FindPanel("Exchange"))
                        MainController.CloseUI("Exchange");
                    else
                        MainController.CloseUI("PointShop");
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(22015));
                }
            });
        }
    }
    void WaitForServer()
    {
        isToSever = false;
    }

}
