/*
 * Controls the farm panel and keeps one live instance in the static `instance` field. The UIView
 * lifecycle hooks read a mode string from `UIViewPipeline` into the static `curView`. The seeds
 * mode shows the planting view with land tips, and any other value shows the wish view. Unlocking
 * a plot takes three steps: `openWasteland` checks level and gold, a confirm dialog calls
 * `openWastelandEnter`, and the server reply refreshes the lands and tip cells. While a friend's
 * farm is being visited, `close` and `closeF` send `Farm.BackHome` and restore the home farm
 * instead of closing.
 */
using System.Collections.Generic;
using FluorineFx;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using SimpleSQL;

/// <summary>
/// 扩展功能 
/// 重构代码 将农田内容集中管理
/// 
/// </summary>

public class Farm : MonoBehaviour
{
    /// <summary>
    /// Mode value that selects the planting view. Every lifecycle method here treats any other
    /// `curView` value as the wish view.
    /// </summary>
    public const string WAREHOUSETYPESEED = "seeds";

    public const string WAREHOUSETYPESEEDSHOP = "seedsShop";

    /// <summary>
    /// Written in OnBeforeEnter and OnBeforeLeave, read by FarmLand.setIcon to decide whether to
    /// refresh tip icons, and reset to empty in OnAfterLeave.
    /// </summary>
    public static string curView = string.Empty;

    /// <summary>
    /// One-shot flag. FarmBtnController.WishFinishBtn sets it before opening the farm, and
    /// OnAfterEnter consumes and clears it.
    /// </summary>
    public static string WishFinishBtn = string.Empty;

    /// <summary>
    /// Filled in Start. Row i is paired with `farmLandTipCells[i]`, so the serialized array needs
    /// at least as many cells as there are rows.
    /// </summary>
    private List<Base_farm> listBaseFarm = new List<Base_farm>();

    [SerializeField]
    private FarmWish farmWish;

    [SerializeField]
    private FarmLandTipCell[] farmLandTipCells;

    [SerializeField]
    private GameObject FarmLandTip;

    [SerializeField]
    private Button closeBtn;

    [SerializeField]
    private Button btnCloseF;

    [SerializeField]
    private Button btnRecord;

    public FarmPlant farmPlant;

    private UIView uiView;

    /// <summary>
    /// Carries the chosen plot's id from `openWasteland` to the confirm callback
    /// `openWastelandEnter`.
    /// </summary>
    private int openWastelandId;

    public static Farm instance;

    private void Awake()
    {
        // Other classes reach the panel through this static field. OnDestroy clears it.
        instance = this;
    }

    private void Start()
    {
        this.closeBtn.gameObject.SetActive(false);
        this.btnRecord.gameObject.SetActive(false);
        this.farmPlant.setFarmTitleShowHide(false);
        this.FarmLandTip.gameObject.SetActive(false);
        this.setBtnCloseF(false);
        // Base farm rows are loaded once here, so `setFarmLandTipCells` only works after Start has
        // run.
        listBaseFarm = Singleton.Instance.DBH.SelectDB<Base_farm>("base_farm", "1");
    }

    public void OnBeforeEnter()
    {
        // The pipeline value stored under "Farm" chooses which sub-view opens.
        var str = UIViewPipeline.Get("Farm") as string;
        curView = str;
        uiView = gameObject.GetComponent<UIView>();

        // Both sub-views are hidden first, so only the one matching `curView` ends up active.
        farmPlant.gameObject.SetActive(false);
        farmWish.gameObject.SetActive(false);

        if (curView.Equals(WAREHOUSETYPESEED))
        {
            this.uiView.curve = AnimationCurve.EaseInOut(-0.5f, 0, 1f, 1f);
            FarmScene.instance.SetAction("Base Layer.farm_begin");
            farmPlant.gameObject.SetActive(true);
            farmPlant.setPro();
        }
        else
        {
            FarmScene.instance.SetAction("Base Layer.farm1_begin");
            farmWish.gameObject.SetActive(true);
            farmWish.setPro();
        }
    }

    public void OnAfterEnter()
    {
        this.closeBtn.gameObject.SetActive(true);
        this.farmPlant.setFarmTitleShowHide(true);
        // Consumes the flag set from the main-screen button, so the wish finishes once right after
        // entering.
        if (WishFinishBtn == "WishFinishBtn")
        {
            farmWish.WishFinish();
            WishFinishBtn = string.Empty;
        }
        // Land unlock tips and the record button exist only in the planting view.
        if (curView == WAREHOUSETYPESEED)
        {
            this.setFarmLandTipCells();
            FarmScene.instance.setFarmLandTip(true);
            this.btnRecord.gameObject.SetActive(true);
        }
    }

    public void OnBeforeLeave() {
        // The mode is read again here, so the close animation matches the value currently in the
        // pipeline.
        var str = UIViewPipeline.Get("Farm") as string;
        curView = str;
        uiView = gameObject.GetComponent<UIView>();

        if (curView == WAREHOUSETYPESEED)
        {
            uiView.curve = AnimationCurve.EaseInOut(0, 0, 1f, 1f);
            FarmScene.instance.SetAction("Base Layer.farm_close");
            FarmScene.instance.setFarmLandTip(false);
        }
        else
        {
            FarmScene.instance.SetAction("Base Layer.farm1_close");
        }
    }

    public void OnAfterLeave()
    {
        // Final cleanup once the leave transition is done. `curView` is cleared last, because the
        // check just above still needs it.
        MainController.isOpenFarmUI = false;
        MainController.CloseUI("Farm");
        if (curView == WAREHOUSETYPESEED)
        {
            this.FarmLandTip.gameObject.SetActive(false);
        }
        curView = string.Empty;
    }

    /// <summary>
    /// 设置农田开启提示   可开启农田升级界面
    /// </summary>
    public void setFarmLandTipCells()
    {
        // Shows the tip container, then gives each cell its base row and index. The cell decides
        // for itself whether it is visible.
        setFarmLandTip(true);
        var listCount = this.listBaseFarm.Count;
        for (var i = 0; i < listCount; i++)
        {
            this.farmLandTipCells[i].Basefarm = this.listBaseFarm[i];
            this.farmLandTipCells[i].setPro(i);
        }
    }

    public void showGetPrizeAni(string _addWards, int _farmIndex)
    {
        var vo = new TipAwardsDropVO();
        vo.awards = _addWards;
        // The award drop animates from the given plot cell's spawn point to its ground point, so
        // `_farmIndex` must be a valid cell index.
        vo.transSpawn = farmLandTipCells[_farmIndex].initPrizePos.transform;
        vo.transGround = farmLandTipCells[_farmIndex].endPrizePos.transform;
        DataPort.tip.ViewAwardsDrop(vo);
    }

    public void setFarmLandTip(bool _type)
    {
        this.FarmLandTip.gameObject.SetActive(_type);
    }

    public void setBtnCloseF(bool _type)
    {
        this.btnCloseF.gameObject.SetActive(_type);
    }

    public void setBtnRecord(bool _type)
    {
        this.btnRecord.gameObject.SetActive(_type);
    }

    /// <summary>
    /// 开启土地作用
    /// </summary>
    /// <param name="_index"></param>
    public void openWasteland(int _index)
    {
        // Only the cell at the index equal to the owned plot count can be opened, so plots unlock
        // strictly in order.
        if (this.farmLandTipCells[_index].isCanOpen()) // 可开启
        {
            if (this.farmLandTipCells[_index].Basefarm.openLv > DataPort.user.Role.lv)
            {
                DataPort.tip.ViewSys("等级不足");
                return;
            }
            // `openGold[1]` is the gold price that FarmLandTipCell.setPro splits out of the base
            // row, and `int.Parse` throws if it is not an integer.
            if (int.Parse(this.farmLandTipCells[_index].openGold[1]) > DataPort.user.data.gold)
            {
                DataPort.tip.ViewSys("金币不足");
                return;
            }
            this.openWastelandId = this.farmLandTipCells[_index].Basefarm.id;
            // Nothing is sent yet. The server call happens only if the player confirms the dialog.
            DataPort.tip.ViewAnswer(this.getContent(this.farmLandTipCells[_index].Basefarm.openLv, this.farmLandTipCells[_index].openGold[1]), this.openWastelandEnter);
        }
    }

    private void openWastelandEnter()
    {
        JsonData data = new JsonData();
        data["farmid"] = this.openWastelandId;
        // On success, both the scene plots and the tip cells are rebuilt, so the next locked plot
        // becomes the one that can be opened.
        SocketController.api("Farm.UnlockField", data, delegate (JsonData j)
        {
            FarmScene.instance.setFarmLands();
            this.setFarmLandTipCells();
        }, true);
    }

    private string getContent(int _lv, string _goldNum)
    {
        string str = "扩展荒地需要Lv." + _lv + "且需要金币x" + _goldNum + ",是否确认开启？";
        return str;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void close()
    {
        // A non-null `curGotoFriendId` means a friend's farm is showing. Closing then returns home
        // and keeps the panel open.
        if (Farm.instance.farmPlant.curGotoFriendId != null)
        {
            JsonData data = new JsonData();
            SocketController.api("Farm.BackHome", data, delegate (JsonData j)
            {
                DataPort.tip.ViewSys("回来噜");
                instance.farmPlant.curGotoFriendId = null;
                instance.farmPlant.setInFriend(false);
                FarmScene.instance.setFarmLands();
                farmPlant.setFarmTtileName(string.Empty, true);
                farmPlant.checkShowAllGatherBtn();
                this.btnRecord.gameObject.SetActive(true);
                this.setFarmLandTip(true);
            }, true);
            return;
        }
        // Hides the panel's own controls before switching the "Farm" view to Hide. That switch is
        // what runs the leave hooks.
        this.closeBtn.gameObject.SetActive(false);
        this.btnRecord.gameObject.SetActive(false);
        this.farmPlant.setFarmTitleShowHide(false);
        this.FarmLandTip.gameObject.SetActive(false);
        UIViewSwitcher.LoadToState(null, "Farm", ViewState.Hide, curView);
    }

    public void closeF()
    {
        // Unlike `close`, this does nothing at all when no friend farm is being visited.
        if (Farm.instance.farmPlant.curGotoFriendId != null)
        {
            JsonData data = new JsonData();
            SocketController.api("Farm.BackHome", data, delegate (JsonData j)
            {
                DataPort.tip.ViewSys("回来噜");
                instance.farmPlant.curGotoFriendId = null;
                instance.farmPlant.setInFriend(false);
                FarmScene.instance.setFarmLands();
                farmPlant.setFarmTtileName(string.Empty, true);
                farmPlant.checkShowAllGatherBtn();
                this.setFarmLandTip(true);
                this.setBtnCloseF(false);
            }, true);
            return;
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
