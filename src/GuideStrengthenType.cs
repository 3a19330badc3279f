/// <summary>
/// 变强引导; the data names these by name
/// </summary>
public enum GuideStrengthenType
{
    strengthen,
    roleStarUpgrade,
    equipStrengthen,
    equipRefine,
    roleSkill,
    heroLevelUpgrade,
    heroRune,
    heroStarUpgrade,
    heroSkill,
    heroGod,
    roleGem,
    heroGem,
    ride,
    maid,
}
