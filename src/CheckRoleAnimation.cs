using UnityEngine;

/// <summary>
/// 动作卡死检查：攻击/技能动作播完后长时间没有切走时，按攻击结束处理
/// </summary>
public class CheckRoleAnimation
{
    public const float STUCK_TIME = 3f;

    private RoleBase role;
    private int stateHash;
    private float stuckTime;

    public CheckRoleAnimation(RoleBase role)
    {
        this.role = role;
    }

    public void CheckAnmationStuck()
    {
        if (role == null || role.animator == null || role.IsDie || !(role.IsAttackAniIng || role.IsSkill))
        {
            stuckTime = 0;
            return;
        }
        AnimatorStateInfo info = role.animator.GetCurrentAnimatorStateInfo(0);
        if (info.fullPathHash != stateHash || info.loop || info.normalizedTime < 1f)
        {
            stateHash = info.fullPathHash;
            stuckTime = 0;
            return;
        }
        stuckTime += Time.fixedDeltaTime;
        if (stuckTime >= STUCK_TIME)
        {
            stuckTime = 0;
            role.AttackEnd();
        }
    }
}
