/// <summary>
/// 战斗入口类型
/// </summary>
public enum FightStartTypeEnum
{
    /// <summary>
    /// Common is declared first, so it is this enum's default value, 0.
    /// </summary>
    Common,
    Ladder,
    Guild,
    BossGuild,
    BossWorld,
    BossWorldHelp,
    Tower,
    Mine,
    Bay,
    Maid,
    Monster,
    Others,
}
