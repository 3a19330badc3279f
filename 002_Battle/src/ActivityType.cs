/// <summary>
/// 活动
/// </summary>
public enum ActivityType
{
    SignDays,
    SignWeek,
    MoneyBasin,
    Bank,
    Recharge,
}
