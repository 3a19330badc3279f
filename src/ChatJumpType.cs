/// <summary>
/// 聊天界面打开的页: numbered as ChatAll.clickBtn numbers its channels; none (0) keeps the world channel
/// </summary>
public enum ChatJumpType
{
    GUILD = 2,
    PRIVATE = 3,
    NOTICE = 4,
}
