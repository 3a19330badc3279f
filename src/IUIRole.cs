/// <summary>
/// 技能按钮看到的角色
/// </summary>
public interface IUIRole
{
    FightRoleVo Data { get; }
    float GetCd(string id);
    float GetCdMax(string id);
}
