/// <summary>
/// 商店页签; the tab index, and base_shop.type of its rows
/// </summary>
public enum ExchangeCommonCellType
{
    Hot = 0,
    Recommended = 0,
    Item = 1,
    Clothes = 2,
    Dress = 2,
    Horse = 3,
    Ride = 3,
}
