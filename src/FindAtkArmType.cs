/// <summary>
/// 寻找攻击目标
/// </summary>
public enum FindAtkArmType
{
    Follow,
}
