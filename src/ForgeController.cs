/*
 * Chooses which forge sub-page opens and drives the equipment decomposition page. ForgeController
 * reads a preset value from UIViewPipeline in CallBeforeEnterState, and CallAfterEnterState then
 * uses it to pick the tab and view state, so the two must run in that order. ForgeTip holds tab
 * number constants. ForgeDecomposeController lists equipment with position 0 in a grid and tracks
 * the marked pieces in two places: a list of selected cells and an id-to-0/1 map read when cells
 * redraw. It charges 100 gold per piece and, after one or two confirmation panels, sends the
 * selection to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using LitJson;
/// <summary>
/// 锻造-主界面(作用于初始化锻造功能页跳转到【合成、分解】子界面)
/// </summary>
public class ForgeController : UIViewController
{
    //合成/分解
    private ForgeOpen openPage;

    [SerializeField]
    private TabController tabController;
    /// <summary>
    /// 当前由外部改变，当前的状态，每次切换状态后会更新
    /// </summary>
    [HideInInspector]
    public ForgeOpen currentPage;
    /// <summary>
    /// 点击规则按钮事件
    /// </summary>
    public void OnClickRuleButton()
    {
        // The current page enum is cast to int and used as the explanation id.
        DataPort.tip.ViewExplain((int)this.currentPage);
    }
    /// <summary>
    /// 进入状态前（初始化默认打开合成功能页）
    /// </summary>
    public void CallBeforeEnterState()
    {
        // openPage and currentPage change only when the pipeline holds a "Forge" value; otherwise
        // they keep their previous values.
        if (UIViewPipeline.Get("Forge") != null)
        {
            openPage = (ForgeOpen)(int)UIViewPipeline.Get("Forge");
            currentPage = openPage;
        }
    }
    /// <summary>
    /// 进入状态后（初始化默认打开合成功能页,并且进入此页面的方式是外部键入(加载页面前传入预加载数据，#UIViewPipeline#看类解释)）
    /// </summary>
    public void CallAfterEnterState()
    {
        // HERO opens tab 0 with the compose state; every other value opens tab 1 with the
        // decompose state.
        if (openPage == ForgeOpen.HERO)
        {
            tabController.OnSwitchTab(0);
            UIViewSwitcher.SetState("ForgeCompose");
        }
        else
        {
            tabController.OnSwitchTab(1);
            UIViewSwitcher.SetState("ForgeDecompose");
        }
    }
    public void SwitchPage(int page)
    {
        
    }
}
/// <summary>
/// 合成/分解/宝石提示界面
/// </summary>
public class ForgeTip
{
    #region Constants (3)

    /// <summary>
    /// <c>2</c> 装备.
    /// </summary>
    public const int TAB_EQUIP = 2;
    /// <summary>
    /// <c>4</c> 宝石.
    /// </summary>
    public const int TAB_EF = 4;
    public const int TAB_HERO = 1;
    #endregion
}

public class ForgeDecomposeController : GridDataListController<CommonCellData>
{

    [SerializeField]
    protected Text txtCost;
    [SerializeField]
    protected Button btnCancel;
    [SerializeField]
    protected Button btnOneAdd;

    protected List<TipMaterialCell> listTipMaterialCell = new List<TipMaterialCell>();
    /// <summary>
    /// Selected equipment cells, with at most one entry per equipment id.
    /// </summary>
    protected List<CommonCellData> listSelectCommonCellData = new List<CommonCellData>();
    /// <summary>
    /// Maps equipment id to its mark, 0 or 1. Reused grid cells read it on redraw, so marks survive
    /// scrolling and reloads.
    /// </summary>
    protected Dictionary<int, int> dicCellNum = new Dictionary<int, int>();

    protected override void OnAfterShow()
    {
        base.OnAfterShow();

        UpdateUI();
    }

    protected void SortDataList()
    {
        // Orders by quality ascending, then level descending, then rank descending. The weights
        // 100, 10 and 1 let the quality sign outweigh the others: a lower quality on the left
        // gives at most -100 + 10 + 1 = -89, which becomes -1.
        DataList.Sort(delegate(CommonCellData left, CommonCellData right)
        {
            User_equip x = left.originData as User_equip;
            User_equip y = right.originData as User_equip;

            int comQuality = x.BaseEquip.quality - y.BaseEquip.quality;
            int comLev = x.lv - y.lv;
            int comRank = x.rank - y.rank;

            int q = comQuality < 0 ? -1 : comQuality == 0 ? 0 : 1;
            int l = comLev > 0 ? -1 : comLev == 0 ? 0 : 1;
            int r = comRank > 0 ? -1 : comRank == 0 ? 0 : 1;

            int com = 100 * q + 10 * l + r;
            int c = com < 0 ? -1 : com == 0 ? 0 : 1;

            return c;
        });
    }

    public void UpdateUI()
    {
        // The list is rebuilt from equipment with position 0. Ids seen for the first time get a
        // mark of 0, and existing marks are kept.
        DataList.Clear();
        List<User_equip> liequip = DataPort.equip.GetAllUserEquip();
        liequip = liequip.FindAll(d => d.position == 0);
        foreach (User_equip item in liequip)
        {
            CommonCellData cellData = new CommonCellData(item);
            int tid = item.id;

            DataList.Add(cellData);
            if (!dicCellNum.ContainsKey(tid))
                dicCellNum.Add(item.id, 0);
        }
        
        this.SortDataList();

        UpdateCost();
        UpdateBtn();
        Reload();
    }

    private void UpdateBtn()
    {
        // Cancel is shown while anything is selected; otherwise the one-key add button is shown.
        bool isRemove = (listSelectCommonCellData.Count > 0) ? true : false;
        this.btnCancel.gameObject.SetActive(isRemove);
        this.btnOneAdd.gameObject.SetActive(!isRemove);
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);

        // Callbacks are attached once per created cell. Because cells are reused, OnUpdateCell
        // sets the data and the mark again each time.
        TipMaterialCell tmc = cell.GetComponent<TipMaterialCell>();
        tmc.onAddNum = this.OnAddMaterialNum;
        tmc.onClearNum = this.OnClearMaterialNum;
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        TipMaterialCell tmc = cell.GetComponent<TipMaterialCell>();
        CommonCellData ccd = DataList[i];
        tmc.Data = ccd;
        // The id must be present in dicCellNum; UpdateUI adds every listed id before Reload.
        tmc.SetSelectNumber(dicCellNum[((User_equip)ccd.originData).id]);
    }

    private void OnAddMaterialNum(TipMaterialCell tc)
    {
        WeakTip.NextStep("XXOOa");
        CommonCellData data = tc.Data;
        int id = ((User_equip)tc.Data.originData).id;
        // Selection is binary: the piece is marked 1, and the list gains it only if its id is not
        // already there.
        dicCellNum[id] = 1;
        tc.SetSelectNumber(1);

        int index = listSelectCommonCellData.FindIndex(delegate(CommonCellData d)
        {
            return ((User_equip)d.originData).id == ((User_equip)tc.Data.originData).id;
        }
        );
        if (index == -1)
        {
            listSelectCommonCellData.Add(data);
        }

        UpdateCost();
        UpdateBtn();
    }

    private void OnClearMaterialNum(TipMaterialCell tc)
    {
        CommonCellData data = tc.Data;
        int id = ((User_equip)tc.Data.originData).id;
        // Unmarks the piece and removes its entry, found by equipment id.
        dicCellNum[id] = 0;
        tc.SetSelectNumber(0);

        //更新选中物品
        int index = listSelectCommonCellData.FindIndex(delegate(CommonCellData d)
        {
            return ((User_equip)d.originData).id == ((User_equip)tc.Data.originData).id;
        }
        );
        if (index != -1)
        {
            listSelectCommonCellData.RemoveAt(index);
        }

        UpdateCost();
        UpdateBtn();
    }

    public void OnClickOneClear()
    {
        WeakTip.NextStep("XXOOa");
        ClearAndUpdate();
    }

    public void OnClickOneAdd()
    {
        WeakTip.NextStep("XXOOa");
        //目前未穿戴的所有装备
        //筛选出所有品质在绿色----蓝色之间的装备
        //添加筛选出的装备至分解界面
        //更新

        Dictionary<int, int> beforeSelectInfo = new Dictionary<int, int>();
        this.dicCellNum.Clear();
        foreach (int id in this.dicCellNum.Keys)
        {
            beforeSelectInfo.Add(id, this.dicCellNum[id]);
        }

        this.dicCellNum.Clear();
        foreach (int id in beforeSelectInfo.Keys)
        {
            this.dicCellNum.Add(id, beforeSelectInfo[id]);
        }

        List<CommonCellData> newSelectItems
               = this.DataList.FindAll(delegate(CommonCellData d)
        {
            int currentItemEquipQuality = ((User_equip)d.originData).BaseEquip.quality;
            // Pieces of quality 1 or 2 are chosen, and they replace the previous selection;
            // UpdateUI then redraws the grid with the new marks.
            if (currentItemEquipQuality == 1 || currentItemEquipQuality == 2)
            {
                return true;
            }
            return false;
        });

        this.listSelectCommonCellData.Clear();
        foreach (var item in newSelectItems)
        {
            this.dicCellNum[((User_equip)item.originData).id] = 1;
            this.listSelectCommonCellData.Add(item);
        }
        UpdateUI();
    }

    public void OnClickOpenConfirmUI()
    {
        // Refused when nothing is selected, or when gold is below 100 per piece; gold exactly
        // equal is allowed.
        if (this.listSelectCommonCellData.Count <= 0)
        {
            DataPort.tip.ViewSys("请添加装备进行分解");
            return;
        }
        if (DataPort.user.GetUser().gold < 100 * this.listSelectCommonCellData.Count)
        {
            DataPort.tip.ViewSys("分解费用不足");
            return;
        }

        //生成最终的咨询面板
        string[] stone = ForgeForluma.DecompRemider(this.listSelectCommonCellData).ToArray(',');
        List<CommonCellData> data = new List<CommonCellData>();
        foreach (string gemID in stone)
        {
            data.Add(new CommonCellData(gemID));
        }

        TipForgeDecomposeConfirmVo vo = new TipForgeDecomposeConfirmVo();
        vo.data = data;
        vo.OnConfirm = this.Confirm;
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipForgeDecomposeConfirm", ViewState.Show, vo);
    }

    /// <summary>
    /// 数据列表
    /// </summary>
    [HideInInspector]
    public List<CommonCellData> DataList
    {
        get
        {
            // The backing list is created on first read, so DataList never returns null.
            if (this.dataList == null)
            {
                this.dataList = new List<CommonCellData>();
            }
            return this.dataList;
        }
        set
        {
            this.dataList = value;
        }
    }

    private void Confirm()
    {
        List<User_equip> listEquips = new List<User_equip>();
        foreach (var item in listSelectCommonCellData)
        {
            User_equip ueqiup = item.originData as User_equip;
            listEquips.Add(ueqiup);
        }
        // If the selected equipment has gems, a second confirmation runs ToServer when accepted;
        // otherwise the request is sent straight away.
        List<User_gem> listGems = DataPort.gem.GetUserGemByEquips(listEquips);
        if (listGems.Count > 0)
        {
            TipStoneConfirmVo vo = new TipStoneConfirmVo();
            vo.gemData = listGems;
            vo.OnConfirm = this.ToServer;
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipStoneConfirm", ViewState.Show, vo);

        }
        else
        {
            this.ToServer();
        }
    }

    private void ToServer()
    {
        LitJson.JsonData data = new LitJson.JsonData();
        List<string> list = new List<string>();
        foreach (var item in listSelectCommonCellData)
        {
            // Each piece is written as "ue_" plus its id plus ":1". For example, ids 12 and 40
            // give "ue_12:1,ue_40:1".
            list.Add("ue_" + ((User_equip)item.originData).id + ":1");
        }
        string re = string.Join(",", list.ToArray());
        data["sub"] = re;
        SocketController.api("Composite.Decomposite", data, delegate(LitJson.JsonData j)
        {
            // After the reply, the rewards are shown and the selection is cleared before the list
            // is rebuilt.
            DataPort.tip.ViewAwardList((string)j["addWards"]);
            this.ClearAndUpdate();
        }, true);
    }

    private void UpdateCost()
    {
        // 100 gold per selected piece, so three pieces show 300, the same rate checked in
        // OnClickOpenConfirmUI.
        this.txtCost.text = (100 * this.listSelectCommonCellData.Count).ToString();
    }

    private void ClearAndUpdate()
    {
        // Both the list and the map are cleared, so UpdateUI re-adds every id with a mark of 0.
        this.listSelectCommonCellData.Clear();
        this.dicCellNum.Clear();
        this.UpdateUI();
    }
}
