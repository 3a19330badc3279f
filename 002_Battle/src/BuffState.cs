/// <summary>
/// Buff 状态
/// </summary>
public enum BuffState
{
    None,
    Called,
}
