/*
 * Shows the world-boss reward table from DataPort.worldBoss.ListBaseWorldbossAward, with one
 * WorldBossPrizeCell per award band. Below it is localized text 45 followed by the player's
 * current rankNum.
 */
using UnityEngine;
using LitJson;

public class WorldBossPrize : DataListController<Base_worldboss_award>
{
    [SerializeField]
    private UnityEngine.UI.Text txtInfo;

    public void BeforeShowEnter()
    {
        dataList = DataPort.worldBoss.ListBaseWorldbossAward;
        Reload();

        txtInfo.text = Language.Get(45) + DataPort.worldBoss.userWorldBossRank.rankNum;
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        WorldBossPrizeCell fc = cell.GetComponent<WorldBossPrizeCell>();
        fc.SetContent(dataList[i]);
    }

    public void OnClickCloseUI()
    {
        MainController.CloseUI("WorldBossPrize");
    }
    void OnDestroy()
    {

    }
}
