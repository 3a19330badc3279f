/// <summary>
/// How UICache keeps a view after it closes. Close keeps nothing.
/// </summary>
public enum CacheType
{
    Close,
    Queue,
    Time,
    QueueAndTime,
    Always
}
