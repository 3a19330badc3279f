/// <summary>
/// 活动; base_activity.id
/// </summary>
public enum ActiveType
{
    开服签到 = 1,
}
