/// <summary>
/// 阵容类型
/// </summary>
public enum FormationType
{
    NORMAL,
    LADDER,
    GUILDFIGHT,
    PIG,
    MAID,
}
