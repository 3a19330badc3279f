/// <summary>
/// Buff 类型; base_skill_buff.type
/// </summary>
public enum BuffType
{
    None = 0,
    SpellCard = 1,
    CDExtend = 2,
    TimeHandleBuff = 3,
}
