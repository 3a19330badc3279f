/// <summary>
/// AI 待机类型; the data names these by name
/// </summary>
public enum AIIdleType
{
    None,
    Stand,
    Stay,
    Patrol,
    Normal,
    NORMAL,
}
