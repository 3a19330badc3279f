/// <summary>
/// 胜利结算类型
/// </summary>
public enum FightResultWinType
{
    Common,
    Ladder,
    BossGuild,
    BossWorldHelp,
}
