/// <summary>
/// 被动技能类型: values of a passive skill's "pskillType" property.
/// </summary>
public static class PassiveSkillType
{
    public const int PROPERTY_UP_ADD = 1;
}
