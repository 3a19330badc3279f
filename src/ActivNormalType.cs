/// <summary>
/// 普通活动
/// </summary>
public enum ActivNormalType
{
    Thief,
    Magic,
    Kill,
    Pig,
}
