/// <summary>
/// 公会科技打开的页
/// </summary>
public enum GuildScienceOpenType
{
    Guild,
    Person,
}
