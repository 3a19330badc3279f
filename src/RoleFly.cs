/*
 * Keeps a flying role hovering flyHeight above AppearManager.POS_Y by overriding its vertical
 * velocity after base physics, unless it is dead or stunned.
 */
using Battle;
using UnityEngine;

/// <summary>
/// 飞行角色：不受重力，悬停在离地 flyHeight 处；受击硬直或死亡时照常受重力下落
/// </summary>
public class RoleFly : RoleBase
{
    public float flyHeight = 1.5f;
    public float flySpeed = 3f;

    public override void ApplyPhysic()
    {
        base.ApplyPhysic();
        if (IsDie || allStunTime > 0)
            return;
        m_rigidbody2d.gravityScale = 0;
        Vector2 v = m_rigidbody2d.velocity;
        float dy = AppearManager.POS_Y + flyHeight - m_transform.position.y;
        // Aims to close the gap in one step, capped at flySpeed: 0.1 below with a 0.02 step wants
        // 5, which is clamped to 3.
        v.y = Mathf.Clamp(dy / Time.fixedDeltaTime, -flySpeed, flySpeed);
        m_rigidbody2d.velocity = v;
    }
}
