/*
 * Handles the result screen's buttons. State2Str gives each ResultBtnState its label, OnResultBtn
 * turns it into an action, and TipInGrey runs the copy-entry check again for the copy the button
 * refers to. Most states go through ToTown, which sets the view to open, marks the return as
 * coming from a fight and closes the battle scene. ReFight and NextCopy open a ready panel over
 * the battle instead, and NextTower starts the next floor directly when the tower allows it.
 */
using UnityEngine;

/// <summary>
/// What the result screen's buttons do: fight again in place, go on to the next stage or tower
/// floor, or leave the battle for the town with the screen the button names opened there.
/// </summary>
public static class FightResult
{
    public static string State2Str(ResultBtnState state)
    {
        switch (state)
        {
            case ResultBtnState.ToTown:
            case ResultBtnState.ToTownNoData:
                return "回城";
            case ResultBtnState.ReFight:
            case ResultBtnState.ReTower:
            case ResultBtnState.ReFightBossGuild:
                return "再次挑战";
            case ResultBtnState.NextCopy:
                return "下一关";
            case ResultBtnState.NextTower:
                return "下一层";
            case ResultBtnState.ToCopy:
                return "返回副本";
            case ResultBtnState.ActiveCopy:
                return "活动副本";
            case ResultBtnState.Tower:
                return "爬塔";
            case ResultBtnState.ToLadder:
                return "竞技场";
            case ResultBtnState.BossWorld:
                return "世界BOSS";
            case ResultBtnState.BossGuild:
                return "公会BOSS";
            case ResultBtnState.Guild:
                return "公会";
            case ResultBtnState.GuildFight:
                return "公会战";
            case ResultBtnState.Maid:
                return "女仆";
            case ResultBtnState.Mine:
                return "挖矿";
            case ResultBtnState.Bay:
                return "海湾";
            case ResultBtnState.Monster:
                return "怪物卡";
            case ResultBtnState.Card:
                return "抽卡";
            case ResultBtnState.Shop:
                return "商店";
            case ResultBtnState.Hero:
                return "英雄";
            case ResultBtnState.Pet:
                return "宠物";
            case ResultBtnState.Equip:
                return "装备";
            case ResultBtnState.Rune:
                return "符文";
            case ResultBtnState.God:
                return "神灵";
        }
        // States without a label give an empty string.
        return string.Empty;
    }

    /// <summary>
    /// A greyed button says why it can't be used, with the same checks that greyed it.
    /// </summary>
    public static void TipInGrey(BtnData data)
    {
        switch (data.state)
        {
            case ResultBtnState.ReFight:
                // Only copy battles are checked, so other fights give no tip.
                if (GameInfo.fightSType.isCopy)
                {
                    FightStartCommon start = GameInfo.fightSType.fightStartCommon;
                    // Activity copies and normal copies are checked by their own ready panels.
                    if (start.isAct)
                        Panel_ReadyFightAct.isCanFight(start.id, true);
                    else
                        Panel_ReadyFight.isCanFight(start.id, true);
                }
                break;
            case ResultBtnState.NextCopy:
                if (GameInfo.fightSType.isCopy)
                {
                    // The check uses the next pass id, which is the stage that NextCopy would
                    // open.
                    Panel_ReadyFight.isCanFight(GameInfo.fightSType.fightStartCommon.nextPass, true);
                }
                break;
        }
    }

    public static void OnResultBtn(ResultBtnState state)
    {
        switch (state)
        {
            // ToTownNoData acts the same as ToTown here: both return with no view to open.
            case ResultBtnState.ToTown:
            case ResultBtnState.ToTownNoData:
                ToTown(string.Empty);
                break;
            case ResultBtnState.ReFight:
                ReFightCopy(false);
                break;
            case ResultBtnState.NextCopy:
                ReFightCopy(true);
                break;
            case ResultBtnState.ToCopy:
                ToTown(UIViewName.SELECTCOPY);
                break;
            case ResultBtnState.ActiveCopy:
                ToTown(UIViewName.COPYACTIV);
                break;
            case ResultBtnState.Tower:
                ToTown(UIViewName.COPYACTIV_TOWER);
                break;
            case ResultBtnState.NextTower:
                // When the tower allows another fight, the next floor starts without leaving the
                // battle. Otherwise the town opens the tower formation view.
                if (DataPort.tower.CanFight())
                    DataPort.tower.Fight();
                else
                    ToTown(UIViewName.COPYACTIV_TOWERFORMAT);
                break;
            case ResultBtnState.ReTower:
                // ReTower always leaves for the formation view instead of restarting in place.
                ToTown(UIViewName.COPYACTIV_TOWERFORMAT);
                break;
            case ResultBtnState.ToLadder:
                ToTown(UIViewName.LADDER);
                break;
            case ResultBtnState.BossWorld:
                ToTown(UIViewName.WORLDBOSS);
                break;
            case ResultBtnState.BossGuild:
                ToTown(UIViewName.GUILD_BOSS);
                break;
            case ResultBtnState.ReFightBossGuild:
                ToTown(UIViewName.GUILD_BOSS_READY_FIGHT);
                break;
            case ResultBtnState.Guild:
                ToTown(UIViewName.GUILD_MAIN);
                break;
            case ResultBtnState.GuildFight:
                ToTown(UIViewName.GUILD_FIGHTLIST);
                break;
            case ResultBtnState.Maid:
                ToTown(UIViewName.MAID);
                break;
            case ResultBtnState.Mine:
                ToTown(UIViewName.COPYACTIV_DIG);
                break;
            case ResultBtnState.Bay:
                ToTown(UIViewName.GULFTREASUREBACK);
                break;
            case ResultBtnState.Monster:
                ToTown(UIViewName.MONSTER_CARD);
                break;
            case ResultBtnState.Card:
                ToTown(UIViewName.CARD_DRAW);
                break;
            case ResultBtnState.Shop:
                ToTown(UIViewName.CARD_SHOP);
                break;
            case ResultBtnState.Hero:
                ToTown(UIViewName.HERO);
                break;
            case ResultBtnState.Pet:
                ToTown(UIViewName.HEROPET);
                break;
            case ResultBtnState.Equip:
                ToTown(UIViewName.EQUIP_LIST);
                break;
            case ResultBtnState.Rune:
                ToTown(UIViewName.HEROPETPROPERTY);
                break;
            case ResultBtnState.God:
                ToTown(UIViewName.SUPEREQUIP);
                break;
        }
    }

    /// <summary>
    /// Opens the ready panel over the battle for the same copy (or the next one); its start
    /// button then restarts the battle in place.
    /// </summary>
    private static void ReFightCopy(bool next)
    {
        // Non-copy battles have no copy to enter again, so they fall back to a plain return to
        // town.
        if (!GameInfo.fightSType.isCopy)
        {
            ToTown(string.Empty);
            return;
        }
        FightStartCommon start = GameInfo.fightSType.fightStartCommon;
        // Example: a current copy 1005 with nextPass 1006 opens 1006 for NextCopy and 1005 for
        // ReFight.
        int cid = next ? start.nextPass : start.id;
        Vo_CellCopy vo = new Vo_CellCopy(cid, start.isAct);
        vo.isFightClick = true;
        if (start.isAct)
        {
            Panel_ReadyFightAct.showPanel(vo);
        }
        else
        {
            // For a normal copy with no dataUser, a system tip with text 43014 is shown and no
            // panel opens.
            if (vo.dataUser == null)
            {
                DataPort.tip.ViewSys(Language.Get(43014));
                return;
            }
            // The ready panel is parented to the battle's fight UI, so it shows over the running
            // battle.
            GameObject parent = BaseISingleton<Battle.InGameManager>.I.fightEntrance.fightUI.gameObject;
            Panel_ReadyFight.showPanel(vo, parent);
        }
    }

    /// <summary>
    /// Leaves the battle; the town opens viewName (none when empty) once the Main scene starts.
    /// </summary>
    private static void ToTown(string viewName)
    {
        // All of these are set before CloseBattleScene, so they are already in place when the
        // scene changes. READY_OPEN_DATA is cleared so that data from an earlier request does not
        // carry over.
        MainController.READY_OPEN_NAME = viewName;
        MainController.READY_OPEN_DATA = null;
        MainController.inCityType = InCityType.FIGHT;
        TeachStepManage.isFightOue = true;
        GameInfo.CloseBattleScene();
    }
}
