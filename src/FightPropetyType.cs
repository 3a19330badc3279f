/// <summary>
/// 战斗属性类型
/// </summary>
public enum FightPropetyType
{
    Common,
    Ladder,
    BossGuild,
    Others,
}
