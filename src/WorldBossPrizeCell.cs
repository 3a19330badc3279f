/*
 * A reward-band row that is itself a list of item cells, built from the band's comma-separated
 * award string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class WorldBossPrizeCell : DataListController<CommonCellData>
{
    [SerializeField]
    private Text txtName;

    private Base_worldboss_award basePrizeRank;

    public void SetContent(Base_worldboss_award _basePrizeRank)
    {
        basePrizeRank = _basePrizeRank;
        // A single rank uses text 50036 with that rank. A range such as start 4, end 10 uses 50037
        // with "4" and "10".
        if (basePrizeRank.start == basePrizeRank.end)
        {
            txtName.text = Language.Get(50036, new string[] { basePrizeRank.start.ToString() });
        }
        else
        {
            txtName.text = Language.Get(50037, new string[] { basePrizeRank.start.ToString(), basePrizeRank.end.ToString() });
        }
        // Each comma-separated piece becomes one CommonCellData, so "a,b,c" gives three item
        // cells.
        string[] strs = basePrizeRank.award.ToArray(',');
        List<CommonCellData> celldatelast = new List<CommonCellData>();
        for (int i = 0, j = strs.Length; i < j; i++)
        {
            celldatelast.Add(new CommonCellData(strs[i]));
        }
        dataList = celldatelast;
        // Reload runs 0.1 s later through Invoke, which finds the method by its name, so renaming
        // ShowPrize breaks it.
        Invoke("ShowPrize", 0.1f);
    }
    private void ShowPrize()
    {
        Reload();
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        CommonCellContainer fc = cell.GetComponent<CommonCellContainer>();
        fc.SetContent(dataList[i]);
    }
}
