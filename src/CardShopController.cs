/*
 * Runs a points-shop screen. On wake the controller requests "BoxPump.openShop". After the reply,
 * or when either box-point event fires, it rebuilds its cell list from
 * DataPort.box.boxPointsShopTW, with rpid entries first and opid entries after. Each cell shows an
 * award, a cost and a countdown that refreshes every second. When a countdown reaches zero, the
 * cell asks the controller to request again, and the controller allows that at most once per 30
 * units of server time. Clicking a cell builds a purchase tip priced in Pump currency and passes
 * it to DataPort.tip.ViewBuy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Linq;
using LitJson;

public class CardShopController : GridDataListController<CardShopItemCellVo> {
    [SerializeField] Text txtScore;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; cells use it to reach the controller when their
    /// timers expire.
    /// </summary>
    public static CardShopController Instance;
    public bool isToApi;
    /// <summary>
    /// Server time of the last throttled request. It starts at 0, and the request made in Awake
    /// does not update it.
    /// </summary>
    private int currTime;

    protected override void Awake() {
        prefabCell.gameObject.SetActive(false);
        base.Awake();
        Instance = this;
        JsonData _data = new JsonData();
        SocketController.api("BoxPump.openShop", _data, cbOpen);
    }

    public void toApiUpdata() {
        // Throttle example: with the last request at 100, a call at 120 gives 20 < 30 and returns,
        // while a call at 130 sends the request.
        if (Singleton.Instance.curServerTime - this.currTime < 30) return;

        this.currTime = Singleton.Instance.curServerTime;
        JsonData _data = new JsonData();
        SocketController.api("BoxPump.openShop", _data, cbOpen);
    }

    void OnEnable() {
        // Subscriptions are added on enable and removed on disable. OnDestroy removes them again,
        // which has no effect if they are already gone.
        DataPort.box.onValueChangedPointTW += ChangeValue;
        DataPort.box.onValueChangedPointShopTW += ChangeValue;
    }

    void OnDisable() {
        DataPort.box.onValueChangedPointTW -= ChangeValue;
        DataPort.box.onValueChangedPointShopTW -= ChangeValue;
    }

    private void ChangeValue(System.Object obj) {
        this.updataUI();
    }

    private void cbOpen(JsonData obj) {
        this.updataUI();
    }

    void Start() {}

    void OnDestroy() {
        if (dataList != null)
            dataList.Clear();
        dataList = null;
        Instance = null;
        DataPort.box.onValueChangedPointTW -= ChangeValue;
        DataPort.box.onValueChangedPointShopTW -= ChangeValue;
    }

    protected override void OnNewCell(RectTransform cell, int i) {
        base.OnNewCell(cell, i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i) {
        base.OnUpdateCell(cell, i);
        CardShopItemCell item = cell.GetComponent<CardShopItemCell>();
        // Cells are reused across updates, so the click handler is attached only the first time.
        if (item.OnClickCell == null) {
            item.OnClickCell = OnClickPointShopCell;
        }
        item.Data = dataList[i];
    }

    void OnClickPointShopCell(CardShopItemCellVo vo) {
        TipBuyVo tipBuyVo = new TipBuyVo();
        tipBuyVo.baseId = vo.baseData.id;
        tipBuyVo.currency = Currency.Pump;
        // numOrScore[0] is the quantity, packed into an "award:quantity" string, and numOrScore[1]
        // is the price, so the array needs at least two entries.
        tipBuyVo.price = vo.baseData.numOrScore[1];

        CommonCellData item = new CommonCellData(vo.baseData.award + ":" + vo.baseData.numOrScore[0], 0);
        tipBuyVo.originData = item;
        // Items of type "pf" get the localized suffix 22016, the same naming rule the cell uses in
        // UpdateUI.
        if (item.strType.Equals("pf")) {
            tipBuyVo.name = item.name + Language.Get(22016);
        }
        else {
            tipBuyVo.name = item.name;
        }
        
        tipBuyVo.content = item.info;

        tipBuyVo.isChangeNum = false;
        tipBuyVo.onSuccess = () => {

        };
        DataPort.tip.ViewBuy(tipBuyVo);
    }
	
    public override void Reload() {
		base.Reload();
    }
	
    public override void ReloadToTop() {
		base.ReloadToTop();
    }
	
    public override void ReloadToTopWithAnimation() {
		base.ReloadToTopWithAnimation();
    }

    public void updataUI() {
        if (dataList == null) {
            dataList = new List<CardShopItemCellVo>();
        }
        dataList.Clear();

        User_box_points_shop boxShop = DataPort.box.boxPointsShopTW;
        // The list is cleared before this check, so with no shop data the list stays empty, and
        // neither the score text nor the scroll view is refreshed.
        if (boxShop == null) return;
        // For example, rpid "3,7" yields two cells that use rtime with isReadCard true, followed
        // by the opid cells that use otime with false.
        string[] ids = boxShop.rpid.ToArray(',');
        for (int i = 0; i < ids.Length; i++) {
            CardShopItemCellVo vo = new CardShopItemCellVo(ids[i], boxShop.rtime, true);
            dataList.Add(vo);
        }

        ids = boxShop.opid.ToArray(',');
        for (int i = 0; i < ids.Length; i++) {
            CardShopItemCellVo vo = new CardShopItemCellVo(ids[i], boxShop.otime, false);
            dataList.Add(vo);
        }

        txtScore.text = DataPort.user.data.pumpScore.ToString("N0");
        this.ReloadToTop();
    }

    public void OnClickGoToCard() {
        // Closes Exchange if it is open, otherwise CardShop, then opens ChouCardV2 unless a
        // DrawHeroCardV2 instance already exists.
        if (UIViewManager.FindPanel("Exchange")) {
            MainController.CloseUI("Exchange");
        }
        else {
            MainController.CloseUI("CardShop");
        }

        if (DrawHeroCardV2.instance == null)
            MainController.OpenUI("ChouCardV2");
    }
}

public class CardShopItemCell : UIViewController<CardShopItemCellVo> {
    private CommonCell cell;
    [SerializeField]
    private Transform trans_cell;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_cost;
    [SerializeField]
    private Text txtTime;
    [SerializeField]
    private Image img_cost;
    public Action<CardShopItemCellVo> OnClickCell;

    private string timeTipL = string.Empty;
    private string timeTipR = string.Empty;
    private int currTime;

    protected override void Awake() {
        base.Awake();
    }

    void Start() {
        // Calls updataTime immediately and then once per second until CancelInvoke in OnDestroy.
        InvokeRepeating("updataTime", 0.0f, 1.0f);
    }

    void OnDestroy() {
        CancelInvoke();
        if (cell != null) {
            cell.Clear();
        }
        if (OnClickCell != null) {
            OnClickCell = null;
        }
    }

    public override void UpdateUI() {
        base.UpdateUI();
        string cardName = Data.baseData.award;
        int[] cost = Data.baseData.numOrScore;
        CommonCellData item = new CommonCellData(cardName + ":" + cost[0], 0);
        if (cell == null) {
            cell = CommonCell.Create(trans_cell, item);
        }
        else {
            cell.Data = item;
        }
        if (cell.Data.strType.Equals("pf")) {
            txt_name.text = cell.Data.name + Language.Get(22016);
        }
        else {
            txt_name.text = cell.Data.name;
        }
        txt_cost.text = cost[1].ToString("N0");

        this.updataTime();
    }

    public void updataTime() {
        // Data.time is an absolute server time, so the remaining time is the difference: 500 − 440
        // gives 60. Once expired, every tick calls toApiUpdata, and the controller's throttle
        // limits the actual requests.
        currTime = Data.time - Singleton.Instance.curServerTime;
        if (currTime < 0) {
            currTime = 0;
            if (CardShopController.Instance) {
                CardShopController.Instance.toApiUpdata();
            }
        }
        txtTime.text = Language.Get(22034, new string[] { Func.dateFormatDay(currTime) });
    }

    public void OnBtnClickCell() {
        if (OnClickCell != null) {
            OnClickCell(Data);
        }
    }
}

public class CardShopItemCellVo {
    public int time;
    public bool isReadCard;
    public string pid;
    public Base_box_score_shop baseData;

    public CardShopItemCellVo(string _pid, int _time, bool _isReadCArd) {
        time = _time;
        pid = _pid;
        isReadCard = _isReadCArd;
        // Takes the first base_box_score_shop row whose award equals "pf_" followed by the pid.
        baseData = Singleton.Instance.DBH.SelectFirstDB<Base_box_score_shop>("base_box_score_shop", "award='pf_" + pid + "'");
    }
}
public class ExchangeOpenVO {
    public string typeOpen = string.Empty;
    public bool typeCloseToMain = true;
    public ExchangeOpenVO(string _typeOpen, bool _typeCloseToMain) {
        typeOpen = _typeOpen;
        typeCloseToMain = _typeCloseToMain;
    }
}
