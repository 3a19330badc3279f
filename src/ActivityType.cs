/// <summary>
/// 活动; the base_activity id an Activity window tab shows. The one-yuan snatch, the achievements
/// and the discount shop have the id of their tab (Activity tabs 5, 7 and 8).
/// </summary>
public enum ActivityType
{
    SignDays,
    SignWeek,
    MoneyBasin,
    Bank,
    Recharge,
    Snatch = 5,
    Achieve = 7,
    Shop = 8,
}
