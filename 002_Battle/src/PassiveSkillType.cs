/// <summary>
/// 被动技能类型
/// </summary>
public enum PassiveSkillType
{
    PROPERTY_UP_ADD = 1,
}
