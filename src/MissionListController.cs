using System.Collections.Generic;
using DORVILIO.Walk;

/// <summary>
/// Jumps of the mission list: to the NPC of a main mission, to the screen a mission names, or to
/// the last copy chapter; and the state the main mission button shows.
/// </summary>
public static class MissionListController
{
    /// <summary>
    /// Closes the NPC talk and the mission list that a jump leaves behind.
    /// </summary>
    public static void closeOtherPanel()
    {
        if (UIViewManager.FindPanel(UIViewName.NPCTALK) != null)
        {
            MainController.CloseUI(UIViewName.NPCTALK, true);
        }
        if (UIViewManager.FindPanel(UIViewName.MISSION) != null)
        {
            MainController.CloseUI(UIViewName.MISSION, true);
        }
    }

    /// <summary>
    /// The last copy of the main ("Copy") or elite ("CopyElite") line, passed ones only when
    /// isComplete, as CopySelect data.
    /// </summary>
    public static MissionListVO getCopyLastVO(string jump, bool isComplete = false)
    {
        int type = jump == "CopyElite" ? Base_copy.TYPE_ELITE : Base_copy.TYPE_MAIN;
        User_copy last = DataPort.copy.getLastCopy(type, isComplete);
        return new MissionListVO(last == null ? 0 : last.copyID, type);
    }

    /// <summary>
    /// Walks to the NPC of the main mission (the current one when um is null): the end NPC once
    /// the mission is done, else the NPC that gives it.
    /// </summary>
    public static void ToMainMission(User_mission um = null)
    {
        if (um == null)
        {
            um = DataPort.mission.GetCurrDoMission();
        }
        if (um == null || um.BaseMission == null)
        {
            return;
        }
        int nid = (um.status == 1 && um.BaseMission.npcEnd != 0) ? um.BaseMission.npcEnd : um.BaseMission.npc;
        // A mission without an NPC goes straight to its screen.
        if (nid == 0 || LocalRoleCreater.singleton == null)
        {
            JumpTo_MainMission(um);
            return;
        }
        closeOtherPanel();
        NpcMissionVO vo = new NpcMissionVO();
        vo.userMission = um;
        // on arrival the NPC's talk opens, as a tap on the NPC opens it
        LocalRoleCreater.singleton.gotoNpc(nid.ToString(), vo, o => OpenNpcTalk(nid));
    }

    static void OpenNpcTalk(int nid)
    {
        Base_npc npc = Singleton.Instance.DBH.SelectFirstDB<Base_npc>("base_npc", "nid=" + nid, string.Empty);
        if (npc != null)
        {
            MainController.OpenUI(UIViewName.NPCTALK, null, npc);
        }
    }

    /// <summary>
    /// Opens the screen the mission's jump names; a copy jump opens the last chapter of that line.
    /// </summary>
    public static void JumpTo_MainMission(User_mission um)
    {
        if (um == null || um.BaseMission == null || string.IsNullOrEmpty(um.BaseMission.jump))
        {
            return;
        }
        string jump = um.BaseMission.jump;
        closeOtherPanel();
        if (jump == "Copy" || jump == "CopyElite")
        {
            MainController.OpenUI("CopySelect", null, getCopyLastVO(jump), false, true);
        }
        else
        {
            MainController.OpenUI(jump);
        }
    }

    /// <summary>
    /// State of the main mission button: 2 a mission can be claimed, 3 a main mission is open at
    /// the player's level, 4 only daily missions are left to do, 1 the main mission waits for a
    /// level, 0 nothing.
    /// </summary>
    public static int MainMissionStatus()
    {
        if (DataPort.mission.isHaveNew() || DataPort.missionDaily.isHaveNew())
        {
            return 2;
        }
        User_mission um = DataPort.mission.GetCurrDoMission();
        if (um != null && um.BaseMission != null && um.BaseMission.lv <= DataPort.user.data.lv)
        {
            return 3;
        }
        List<User_mission_daily> daily = DataPort.missionDaily.GetAllUserMission();
        if (daily.Exists(d => d.status == 0))
        {
            return 4;
        }
        return um != null ? 1 : 0;
    }

    /// <summary>
    /// Of the categories the NPC talk otherwise gives no guide (5, 22 to 25), those that have a
    /// mission guide of their own: hero grow (WeakTip_StMisHeroGods) and rune equip
    /// (WeakTip_StMisSweepRune).
    /// </summary>
    public static bool weakTipMission(int c_id)
    {
        return c_id == MissionCellViewPresenter.Mission_HeroGrow
            || c_id == MissionCellViewPresenter.Mission_EquipRune;
    }

    /// <summary>
    /// On the ride screen: once the hatch-egg mission is done (claimable), its ride guide closes.
    /// </summary>
    public static void RideEggMissionComp()
    {
        List<User_mission> list = DataPort.mission.GetAllUserMission();
        User_mission um = list.Find(m => m.BaseMission != null && m.BaseMission.c_id == MissionCellViewPresenter.Mission_HatchEgg);
        if (um != null && um.status == 1)
        {
            WeakTip.onClickBtnNext(null, "f");
        }
    }
}
