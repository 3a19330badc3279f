/// <summary>
/// 聊天消息类型; a private message of type "0" is 0
/// </summary>
public enum ChatMsgType
{
    MyMsg = 0,
    OtherMsg = 1,
    SysMsg,
    World,
    User,
}
