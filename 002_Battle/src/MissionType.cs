/// <summary>
/// 任务类型
/// </summary>
public enum MissionType
{
    MT_DAILY,
}
