/// <summary>
/// 教学提示
/// </summary>
public enum TeachTipType
{
    FirstLost,
    Auto,
}
