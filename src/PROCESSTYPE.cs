/// <summary>
/// 战斗流程：联网对战（本游戏没有联网对战，取一个不会出现的流程值）
/// </summary>
public static class PROCESSTYPE
{
    /// <summary>
    /// C# allows casting any int to an enum, so -1 needs no named member.
    /// </summary>
    public static readonly FightProcessType NET = (FightProcessType)(-1);
}
