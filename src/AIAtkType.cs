/// <summary>
/// AI 攻击类型; the data names these by name
/// </summary>
public enum AIAtkType
{
    None,
    Non,
    Common,
    Test,
    Brave,
    BravenElite,
    Clever,
    CleverElite,
    BossEye,
    BossSpider,
    Hero,
    HeroHand,
    Dragon,
    Pharaoh,
    Vampire,
    BoarForward,
    AtkBuilding,
    ATTACK,
    Wudi,
}
