/// <summary>
/// Which list the Mission panel opens on, passed as the panel's data (as Port_guideStrengthen
/// passes "mission" and "missionDaily").
/// </summary>
public static class MissionController
{
    public const string Type_Main = "mission";
    public const string Type_Day = "missionDaily";
}
