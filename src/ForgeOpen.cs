/// <summary>
/// 锻造打开的页
/// </summary>
public enum ForgeOpen
{
    HERO,
    DECOMPOSE,
}
