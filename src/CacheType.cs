/// <summary>
/// 界面缓存方式
/// </summary>
public enum CacheType
{
    Close,
    Always,
    Time,
    Queue,
    QueueAndTime,
}
