/// <summary>
/// 公会玩法
/// </summary>
public enum GuildPlayType
{
    Guess,
    Boss,
    Worship,
    Fight,
}
