/// <summary>
/// VIP 页
/// </summary>
public enum VIPType
{
    OrdinaryVip,
    DailyVip,
}
