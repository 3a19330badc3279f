/// <summary>
/// 聊天界面打开的页
/// </summary>
public enum ChatJumpType
{
    PRIVATE,
    GUILD,
    NOTICE,
}
