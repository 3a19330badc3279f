using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One award row of a ranking type: the rank it is for and its awards.
/// </summary>
public class RankListAwardInfoAwardCell : UIDataController<RankListAwardInfoAwardCellVo>
{
    [SerializeField]
    private Text txt_rank;

    [SerializeField]
    private CellItemList awardList;

    public override void UpdateUI()
    {
        base.UpdateUI();
        Base_newrank_award award = this.Data.baseData;
        txt_rank.text = award.index.ToString();
        awardList.setData(award.awards, ',', true, true, true);
    }
}
