/// <summary>
/// 场景里的摆设物：有动画和位置，不参战
/// </summary>
public class RoleThing : RoleBase
{
    public override void InitData(FightRoleVo roleVo)
    {
        _data = roleVo;
        // The animator is optional; when there is one, it steps with the physics update.
        if (animator != null)
            animator.updateMode = UnityEngine.AnimatorUpdateMode.AnimatePhysics;
    }

    /// <summary>
    /// Always false, so this object can never be selected.
    /// </summary>
    public override bool canSelected { get { return false; } }
}
