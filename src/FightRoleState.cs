/// <summary>
/// 战斗结束时角色的动作 (animator state names)
/// </summary>
public static class FightRoleState
{
    public const string Win = "Win";
    public const string Lose = "Lose";
}
