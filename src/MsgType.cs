/// <summary>
/// 消息类型
/// </summary>
public enum MsgType
{
    UserMsg,
    SelfMsg,
    OtherMsg,
    OthersUserMsg,
    SysMsg,
}
