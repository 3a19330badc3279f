/// <summary>
/// The Mission panel: which list it opens on is passed as the panel's data (as Port_guideStrengthen
/// passes "mission" and "missionDaily"); it fills its MissionViewController with the player's
/// missions, and a mission picked there that no NPC ends jumps to its screen.
/// </summary>
public class MissionController : UIViewController
{
    public const string Type_Main = "mission";
    public const string Type_Day = "missionDaily";

    protected override void OnBeforeShow()
    {
        MissionList.pagingType page = Type_Day.Equals(GetPinelineData()) ? MissionList.pagingType.MissionDaily : MissionList.pagingType.Mission;
        GetComponent<MissionViewController>().init(page, DataPort.mission.GetAllUserMission(), DataPort.missionDaily.GetAllUserMission(), OnSelected);
    }

    private void OnSelected(MissionCellViewPresenter cell)
    {
        if (cell.UserMission != null)
        {
            MissionListController.JumpTo_MainMission(cell.UserMission);
        }
    }
}
