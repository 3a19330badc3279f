/// <summary>
/// Buff 状态（Base_skill_buff.state 的取值；-1 为无）
/// </summary>
public static class BuffState
{
    public const int None = -1;
    public const int Called = 1;
}
