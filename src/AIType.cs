/// <summary>
/// AI 类型: older name for the AI attack types (RoleBase.AI is an AIAtkType)
/// </summary>
public static class AIType
{
    public const AIAtkType None = AIAtkType.None;
}
