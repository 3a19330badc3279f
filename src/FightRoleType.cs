/// <summary>
/// 战斗对象类型
/// </summary>
public enum FightRoleType
{
    Role,
    enemy,
    Trap,
}
