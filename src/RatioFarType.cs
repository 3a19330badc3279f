/// <summary>
/// 景深层
/// </summary>
public enum RatioFarType
{
    Far0,
    Far1,
    Far2,
    Far3,
    Ground,
    Front,
}
