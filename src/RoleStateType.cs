/// <summary>
/// 角色可做的事
/// </summary>
public enum RoleStateType
{
    Control,
}
