/// <summary>
/// 进城方式
/// </summary>
public enum InCityType
{
    NORMAL,
    FIGHT,
}
