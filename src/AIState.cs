/// <summary>
/// AI 状态: states that are set as the AI attack type (RoleBase.AI is an AIAtkType)
/// </summary>
public static class AIState
{
    /// <summary>无敌：不主动行动</summary>
    public const AIAtkType Wudi = AIAtkType.Wudi;
}
