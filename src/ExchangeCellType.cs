/// <summary>
/// 兑换页签
/// </summary>
public enum ExchangeCellType
{
    None,
    Common,
    Silver,
    Ladder,
    Guild,
    Point,
    CallHero,
}
