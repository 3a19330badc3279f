/// <summary>
/// 结算按钮
/// </summary>
public enum ResultBtnState
{
    /// <summary>
    /// Values are implicit and start at 0, so inserting a member renumbers every later one.
    /// </summary>
    ToTown,
    ToTownNoData,
    ReFight,
    NextCopy,
    ToCopy,
    ActiveCopy,
    Card,
    Tower,
    NextTower,
    ReTower,
    ToLadder,
    BossWorld,
    BossGuild,
    ReFightBossGuild,
    Guild,
    GuildFight,
    Maid,
    Mine,
    Bay,
    Monster,
    Shop,
    Hero,
    Pet,
    Equip,
    Rune,
    God,
}
