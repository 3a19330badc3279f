/// <summary>
/// AI 状态
/// </summary>
public enum AIState
{
    Wudi,
}
