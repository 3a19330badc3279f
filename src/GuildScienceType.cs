/// <summary>
/// 公会科技; the science id
/// </summary>
public enum GuildScienceType
{
    MEMBER = 1,
    PRICE = 2,
    COURAGE = 3,
    GUESS = 4,
    ATTEND = 5,
}
