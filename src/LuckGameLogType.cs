/// <summary>
/// 幸运游戏记录
/// </summary>
public enum LuckGameLogType
{
    MY,
    ALL,
}
