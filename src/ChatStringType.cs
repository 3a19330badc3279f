/// <summary>
/// 聊天文字颜色
/// </summary>
public enum ChatStringType
{
    Time,
    Lv,
    Vip,
    MyName,
    OtherName,
    SysName,
    MyMsg,
    OtherMsg,
    SysMsg,
    GuildDice,
}
