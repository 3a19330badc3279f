/// <summary>
/// 任务列表
/// </summary>
public static class MissionList
{
    public enum pagingType
    {
        Mission,
        MissionDaily,
    }
}
