/// <summary>
/// 战斗进程
/// </summary>
public enum FightProcessType
{
    Result,
}
