/*
 * One prize tier row: the tier name plus a nested list of reward items built from the
 * comma-separated award string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildBossPrizeRankCell : DataListController<CommonCellData>
{
    [SerializeField]
    private Text txtName;

    private Base_prize_rank basePrizeRank;

    public void SetContent(Base_prize_rank _basePrizeRank)
    {
        basePrizeRank = _basePrizeRank;
        txtName.text = basePrizeRank.name;
        // Each comma-separated part of award becomes one CommonCellData entry.
        string[] prizes = basePrizeRank.award.ToArray(',', true, true);
        List<CommonCellData> commonCellDataList = new List<CommonCellData>();
        for (int i = 0, l = prizes.Length; i < l; i++)
        {
            commonCellDataList.Add(new CommonCellData(prizes[i]));
        }
        dataList = commonCellDataList;

        // Reload runs 0.1 seconds later through Invoke, which looks up ShowPrize by name, so
        // renaming that method stops the items from showing without any error.
        Invoke("ShowPrize", 0.1f);
    }

    void ShowPrize()
    {
        Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        CommonCellContainer cellContainer = cell.GetComponent<CommonCellContainer>();
        cellContainer.SetContent(dataList[i]);
    }
}
