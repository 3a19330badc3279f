/// <summary>
/// AI 行为切换
/// </summary>
public enum AIChangeType
{
    /// <summary>
    /// Stay is the default value of any AIChangeType field left unassigned.
    /// </summary>
    Stay,
    Stand,
    Wait,
    Forward,
    Back,
    ToNear,
    Attack,
    AttackCur,
    ChangeAtkAction,
    Combo,
    Sprint,
    ChangeFace,
    MoveUp,
    MoveDown,
    Squat,
}
