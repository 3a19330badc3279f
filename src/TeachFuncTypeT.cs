/// <summary>
/// 新手引导的动作码 of function screens, passed to Teach.StepNext.
/// </summary>
public static class TeachFuncTypeT
{
    /// <summary>
    /// An equipment upgraded (EquipUpgradeController sends the same 14).
    /// </summary>
    public const int 升级 = 14;
}
