/*
 * Shows the boss prize tiers for either the member or the guild ranking, with the player's rank
 * from the static GuildBossController.rankData above the list. Each tab loads its rows from
 * base_prize_rank once and caches them. Every tab change reloads the list, and
 * GuildBossPrizeRankCell renders each row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class GuildBossPrizeRank : DataListController<Base_prize_rank>
{
    [SerializeField]
    private Text txtInfo;

    private List<Base_prize_rank> memberList;
    private List<Base_prize_rank> guildList;

    int selectTab = -1;
    /// <summary>
    /// 界面切换调用（打开UI即调用此方法）
    /// </summary>
    public void BeforeShowEnter()
    {
        RankData rank = (RankData)UIViewPipeline.Get("GuildBossPrizeRank", false);
        // Always opens on the member tab. Because selectTab keeps its value, entering again while
        // already on tab 0 skips the reload.
        OnClickSelectTab(0);
    }

    public void OnClickSelectTab(int _selectTab)
    {
        if (selectTab == _selectTab)
            return;
        selectTab = _selectTab;
        switch (selectTab)
        {
            case 0:
                // Tab 0 uses rows of type 2 and tab 1 rows of type 1, and each query runs only the
                // first time its tab is chosen.
                if (memberList == null)
                {
                    memberList = Singleton.Instance.DBH.SelectDB<Base_prize_rank>("base_prize_rank", "type = 2");
                }
                dataList = memberList;
                string str = Language.Get(23064);
                txtInfo.text = str + GuildBossController.rankData.memberRank;
                break;
            case 1:
                if (guildList == null)
                {
                    guildList = Singleton.Instance.DBH.SelectDB<Base_prize_rank>("base_prize_rank", "type = 1");
                }
                dataList = guildList;
                txtInfo.text = Language.Get(23065) + GuildBossController.rankData.guildRank;
                break;
        }

        Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        GuildBossPrizeRankCell guildBossPrizeRankCell = cell.GetComponent<GuildBossPrizeRankCell>();
        guildBossPrizeRankCell.SetContent(dataList[i]);
    }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public void OnClickCloseUI()
    {
        MainController.CloseUI("GuildBossPrizeRank", false);
    }
    void OnDestroy()
    {
    }
}
