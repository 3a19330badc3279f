/*
 * Describes one award section by type: its title, its award rows read from the database, and its
 * height.
 */
using System.Collections.Generic;

public class RankListAwardInfoCellVo
{
    public int type = 0;

    public RankListAwardInfoCellVo()
    {

    }

    public int GetHeight()
    {
        // 20 for padding, 40 when there is a title and 120 per award, e.g. a title with 3 awards
        // gives 420.
        return 20 + ((this.GetTitle() == null) ? 0 : 40) + this.ListAwards.Count * 120;
    }

    public string GetTitle()
    {
        return Number2String.RANK_LIST_INFO[this.type];
    }

    private List<Base_newrank_award> listAwards;
    public List<Base_newrank_award> ListAwards
    {
        get
        {
            // Read on first access and cached until Reset.
            if (this.listAwards == null)
            {
                this.listAwards = Singleton.Instance.DBH.SelectDB<Base_newrank_award>("base_newrank_award", "type=" + type + " ORDER BY 'index'", "");
            }
            return this.listAwards;
        }
    }

    public void Reset()
    {
        this.listAwards = null;
    }
}
