/// <summary>
/// 战斗对象的动作 (animator state names)
/// </summary>
public static class FightStatus
{
    public const string Idle = "Idle";
    public const string Died = "Died";
}
