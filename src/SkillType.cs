/// <summary>
/// 技能类型; base_skill.type (3 is the super skill)
/// </summary>
public enum SkillType
{
    ATK = 1,
    PASSIVE = 2,
    INFORCE = 4,
}
