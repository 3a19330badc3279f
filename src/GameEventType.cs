/// <summary>
/// 全局事件
/// </summary>
public enum GameEventType
{
    spar,
    gold,
    action,
    fight,
}
