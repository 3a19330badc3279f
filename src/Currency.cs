/// <summary>
/// 货币; gold is 0 and every other cost 1
/// </summary>
public enum Currency
{
    Gold = 0,
    Spar = 1,
    Point,
    Pump,
    Hole,
    RMB,
}
