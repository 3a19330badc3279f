/// <summary>
/// 任务类型: the values of Base_mission.isMain (0 daily, 1 main).
/// </summary>
public static class MissionType
{
    public const int MT_DAILY = 0;
}
