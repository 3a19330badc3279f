/*
 * Steel-bodied role whose SetFace, Walking2 and LateUpdate are empty, so it never turns or runs
 * those base steps; all else comes from RoleBase.
 */
using UnityEngine;

public class Boss_World : RoleBase
{
    public override bool realSteelBody { get { return true; } }

    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
    }

    public override void SetFace(string face = "right")
    {

    }

    protected override void LateUpdate()
    {
        
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void Walking2()
    {
        
    }
}
