/// <summary>
/// 战斗教学步骤
/// </summary>
public enum FightTeachType
{
    /// <summary>
    /// Start is the default value; the tutorial's step array uses some of these members in its own
    /// order, not in this declaration order.
    /// </summary>
    Start,
    StartControl,
    Successmove,
    Sprint,
    Atk,
    InAtkDis,
    ClickSkill1,
    ClickSkill2,
    InSkill2Dis,
    Skill,
    ClickAoyi,
    InAoyiDisForBoss,
    StartPet,
    End,
}
