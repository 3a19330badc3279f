/// <summary>
/// 动作状态名
/// </summary>
public static class FightStatusAction
{
    /// <summary>
    /// Each constant's value is the same text as its name, so comparing against the string or the
    /// constant gives the same result.
    /// </summary>
    public const string Idle = "Idle";
    public const string Run = "Run";
    public const string Back = "Back";
    public const string Hit1 = "Hit1";
    public const string Skill1 = "Skill1";
}
