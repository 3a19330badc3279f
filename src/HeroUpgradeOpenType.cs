/// <summary>
/// 主角培养打开的页
/// </summary>
public enum HeroUpgradeOpenType
{
    PROPERTY,
    EQUIP,
    SKILL,
    EvolveList,
    SkillList,
}
