/// <summary>
/// 延时动作
/// </summary>
public enum DelayedActionType
{
    None,
    FixedMirror,
    BlackEffect,
}
