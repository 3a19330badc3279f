/// <summary>
/// 公会界面名
/// </summary>
public static class ViewName_Guild
{
    /// <summary>
    /// Every value here equals the name of its constant, and the entries are in alphabetical order.
    /// </summary>
    public const string Chat = "Chat";
    public const string Exchange = "Exchange";
    public const string Formation = "Formation";
    public const string GameGuess = "GameGuess";
    public const string GuildBoss = "GuildBoss";
    public const string GuildBossReadyFight = "GuildBossReadyFight";
    public const string GuildFightGood = "GuildFightGood";
    public const string GuildFightList = "GuildFightList";
    public const string GuildFightMyTeam = "GuildFightMyTeam";
    public const string GuildFightRank = "GuildFightRank";
    public const string GuildFightToFight = "GuildFightToFight";
    public const string GuildInformation = "GuildInformation";
    public const string GuildMain = "GuildMain";
    public const string GuildMember = "GuildMember";
    public const string GuildPlay = "GuildPlay";
    public const string GuildScienceList = "GuildScienceList";
    public const string Manito = "Manito";
}
