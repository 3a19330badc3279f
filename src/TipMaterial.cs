/*
 * Shows a tabbed grid of materials that the player picks by tapping, then hands back the chosen
 * units. OnBeforeShow reads the tabs and a selection limit from the view pipeline, builds one tab
 * button per tab and opens tab 0. Each tab keeps a per-item count array parallel to its data list,
 * and totalSldNum sums the counts for the open tab. The first pick in a tab may narrow the shown
 * list and change the limit through the tab's callbacks, and clearing back to zero restores both.
 * OnConfirmClick turns every count into single-unit copies, passes them to onConfirmAddMaterial
 * and hides the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
[ViewConfig("TipMaterial", ViewType.Normal, ViewPriority.Mid, false, 0, "prefab/Fightingok/UI/tips/BagItemUsePanel")]
public class TipMaterial : GridDataListController<CommonCellData>
{
    public System.Action<List<CommonCellData>> onConfirmAddMaterial;
    private List<TipMaterialData> tipDatalist;
    private TipMaterialData curTipMatData;
    [SerializeField]
    private Transform tabBar;
    [SerializeField]
    private List<Button> tabBtns;
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private TabController tabController;

    /// <summary>
    /// Current cap on totalSldNum; -1 means no cap and also hides the counter text.
    /// </summary>
    private int sldNumLimit = -1;
    /// <summary>
    /// Cap read from the pipeline, kept so SwitchTab and a full clear can restore sldNumLimit after
    /// a tab callback changed it.
    /// </summary>
    private int sldNumLimitOri = -1;
    private int totalSldNum;

    private List<TipMaterialCell> listCurTipMaterialCell;
    /// <summary>
    /// Created on first read, so OnNewCell can add to it before anything has been assigned.
    /// </summary>
    public List<TipMaterialCell> ListCurTipMaterialCell
    {
        set { listCurTipMaterialCell = value; }
        get
        {
            if (listCurTipMaterialCell == null)
            {
                listCurTipMaterialCell = new List<TipMaterialCell>();
            }
            return listCurTipMaterialCell;
        }
    }

    private int GetLimitByIndex(int index)
    {
        return 0;
    }

    /// <summary>
    /// Wires each new cell's add and clear events to this panel and records the cell so
    /// ClearAllSelectCell can reach the item bound to it.
    /// </summary>
    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
        var tc = cell.GetComponent<TipMaterialCell>();
        tc.onAddNum = OnAddMaterialNum;
        tc.onClearNum = OnClearMaterialNum;

        ListCurTipMaterialCell.Add(tc);
    }

    /// <summary>
    /// 清除当前Tab下所有已经选中的选项 (点击下一个tab时调用)
    /// </summary>
    private void ClearAllSelectCell()
    {
        if (ListCurTipMaterialCell.Count > 0)
        {
            foreach (var tipMatCell in ListCurTipMaterialCell)
            {
                // Counts are looked up by the item's position in the tab's full list. Cells whose
                // item is not in the current tab return -1 and are skipped.
                int index = curTipMatData.dataList.IndexOf(tipMatCell.Data);
                if (index == -1) { continue; }
                int clearSldNum = curTipMatData.sldNum[index];
                curTipMatData.sldNum[index] = 0;
                totalSldNum -= clearSldNum;
            }
        }
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {

        base.OnUpdateCell(cell, i);
        var tipMaterialCell = cell.GetComponent<TipMaterialCell>();
        // dataList may be a filtered subset, so i is only a display index. The count is read at
        // the item's index in the tab's full list instead.
        var data = dataList[i];
        tipMaterialCell.Data = data;
        tipMaterialCell.SetName(curTipMatData.isName);
        int index = curTipMatData.dataList.IndexOf(data);
        tipMaterialCell.SetSelectNumber(curTipMatData.sldNum[index]);
    }

    private void UpdateUI()
    {
        if (sldNumLimit == -1)
        {
            txtNum.gameObject.SetActive(false);
        }
        else
        {
            txtNum.gameObject.SetActive(true);
            // Text 32017 gets the selected total and the cap, for example 3 and 5.
            txtNum.text = Language.Get(32017, new string[] { totalSldNum.ToString(), sldNumLimit.ToString() });
        }
        //更新列表
        this.Reload();
    }

    /// <summary>
    /// 掉落的增加1个
    /// </summary>
    private void OnAddMaterialNum(TipMaterialCell tc)
    {
        var data = tc.Data;
        int index = curTipMatData.dataList.IndexOf(data);
        // An item can never be picked more times than its own num. With num 3 and a count already
        // at 3, the tap does nothing.
        if (curTipMatData.sldNum[index] < data.num)
        {
            // With a cap of 5 and 5 already picked, further taps are ignored until something is
            // cleared.
            if (sldNumLimit == -1 || totalSldNum < sldNumLimit)
            {
                // Only the first pick in a tab applies the filter and the per-item limit, so they
                // follow from whichever item was chosen first.
                if (totalSldNum == 0)
                {
                    if (curTipMatData.OnMaterialClickFilter != null)
                    {
                        // The filter callback returns a predicate built from the tapped item. Only
                        // matching items stay visible until the total drops back to zero.
                        dataList = curTipMatData.dataList.FindAll(curTipMatData.OnMaterialClickFilter(data));
                    }
                    if (curTipMatData.OnMaterialClickSelectedLimitNum != null)
                    {
                        sldNumLimit = curTipMatData.OnMaterialClickSelectedLimitNum(data);
                    }
                }
                ++curTipMatData.sldNum[index];
                ++totalSldNum;
                UpdateUI();
            }
        }
    }

    /// <summary>
    /// 清除指定格子选择的数目
    /// </summary>
    private void OnClearMaterialNum(TipMaterialCell tc)
    {
        int index = curTipMatData.dataList.IndexOf(tc.Data);
        int clearSldNum = curTipMatData.sldNum[index];
        curTipMatData.sldNum[index] = 0;
        totalSldNum -= clearSldNum;
        // Once nothing is selected, the full list and the original cap come back, undoing what the
        // first pick applied.
        if (totalSldNum == 0)
        {
            if (curTipMatData.OnMaterialClickFilter != null)
            {
                dataList = curTipMatData.dataList;
            }
            if (curTipMatData.OnMaterialClickSelectedLimitNum != null)
            {
                sldNumLimit = sldNumLimitOri;
            }
        }
        UpdateUI();
    }
    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        var titles = new List<LanguageLabel>();
        // The pipeline payload must be a dictionary holding an int under "limit" and a
        // List<TipMaterialData> under "data". A missing key or a wrong type throws here.
        var pipelineData = (Dictionary<string, object>)GetPinelineData();
        sldNumLimit = (int)pipelineData["limit"];
        sldNumLimitOri = sldNumLimit;
        tipDatalist = (List<TipMaterialData>)pipelineData["data"];
        for (int i = 0; i < tipDatalist.Count; i++)
        {
            if (i > 0)
            {
                // Tab 0 uses the button already in the prefab. Each further tab clones it under
                // tabBar and appends it to tabBtns, so tabBtns[i] always exists when it is wired.
                Button CtabBtn = (Button)GameObject.Instantiate(tabBtns[0]);
                CtabBtn.gameObject.name = "Tab";
                CtabBtn.transform.parent = tabBar;
                tabBtns.Add(CtabBtn);
            }
            // Copies i for the listeners. Without the copy every button would see the loop's final
            // value.
            var index = i;
            tabBtns[i].onClick.AddListener(() => SwitchTab(index));
            tabBtns[i].onClick.AddListener(() => tabController.OnSwitchTab(index));
            var title = tabBtns[i].GetComponentInChildren<LanguageLabel>();
            title.text = tipDatalist[i].tabName;
            titles.Add(title);
        }

        tabController.btnTabs = tabBtns.ToArray();
        tabController.txtBtnTitle = titles.ToArray();
        tabController.OnSwitchTab(0);
        SwitchTab(0);
    }

    public void SwitchTab(int index)
    {
        // Must run before curTipMatData is replaced, because it zeroes counts in the tab being
        // left, then the cap is reset for the new tab.
        ClearAllSelectCell();
        sldNumLimit = sldNumLimitOri;
        curTipMatData = tipDatalist[index];
        dataList = tipDatalist[index].dataList;
        this.cellHeight = tipDatalist[index].cellHeight;
        this.columnWdith = tipDatalist[index].cellWidth;
        UpdateUI();
    }
    /// <summary>
    /// Each count becomes that many copies with num 1 and the number hidden. Counts [2,0,1] give
    /// three entries, two of the first item and one of the third. The callback is skipped when
    /// nothing is selected, but the view is hidden either way.
    /// </summary>
    public void OnConfirmClick()
    {
        var list = new List<CommonCellData>();
        foreach (var each in tipDatalist)
        {
            for (int i = 0; i < each.dataList.Count; i++)
            {
                if (each.sldNum[i] > 0)
                {
                    for (int j = 0; j < each.sldNum[i]; ++j)
                    {
                        var copyData = each.dataList[i].Copy();
                        copyData.num = 1;
                        copyData.hideNum = true;
                        list.Add(copyData);
                    }
                }
            }
        }
        if (list.Count > 0)
        {
            if (onConfirmAddMaterial != null)
            {
                onConfirmAddMaterial(list);
            }
        }
        UIViewSwitcher.SetState(this.name, ViewState.Hide);
    }

    void OnDestroy()
    {
        if (listCurTipMaterialCell != null)
        {
            listCurTipMaterialCell.Clear();
        }
        listCurTipMaterialCell = null;
        onConfirmAddMaterial = null;
    }
}
