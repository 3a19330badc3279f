/*
 * Chooses the role's attack target from the opposing side and reports changes to its AI. By
 * default Update retargets whenever there is no target or the target can no longer be selected,
 * picking the nearest selectable opponent along x. A taunt holds the target on the taunting role
 * while it stays selectable and the taunt buff is active. Follow mode clears the target and pauses
 * that retargeting. FindSelectForFollowAtk then searches only within FOLLOW_DIS of the leader and
 * leaves Follow mode once it finds a target.
 */
using UnityEngine;

/// <summary>
/// 选攻击目标：默认选最近的可选敌人；跟随时只选队长附近的；被嘲讽时锁定嘲讽者
/// </summary>
public class FindAtkArm : MonoBehaviour
{
    /// <summary>跟随队长时找目标的范围</summary>
    public const float FOLLOW_DIS = 6f;

    public IAIRole curArm { get; private set; }
    /// <summary>null 为普通选敌</summary>
    public FindAtkArmType? curFindType { get; private set; }
    /// <summary>对方阵营：敌人找己方，其余找敌方（按当前数据，角色出池后数据才定）</summary>
    public SideStageObject listEnemySide
    {
        // Roles typed "enemy" search the self side; every other type searches the opponent side.
        // The side is computed again on each read, so it follows the role's current data.
        get { return role != null && role.Data != null && role.Data.type == "enemy" ? GameInfo.SelfSideStageObjects : GameInfo.OpponentStageObjects; }
    }

    private RoleBase role;
    private RoleBase ridiculeRole;

    public void Init()
    {
        role = GetComponent<RoleBase>();
        curFindType = null;
        ridiculeRole = null;
        SetArm(null);
    }

    public void FindSelectForAtkValid()
    {
        if (role == null)
            Init();
        // The taunt wins only while the taunting role is selectable and the buff is still active;
        // otherwise the taunt is forgotten and a normal search runs.
        if (ridiculeRole != null && ridiculeRole.canSelected && role.m_buffController.isRidicule)
        {
            SetArm(ridiculeRole);
            return;
        }
        ridiculeRole = null;
        curFindType = null;
        // An infinite range means any selectable opponent can be chosen, whatever its distance.
        SetArm(Nearest(role.m_transform.position.x, float.PositiveInfinity));
    }

    /// <summary>
    /// 开战后没有目标、或目标已不能选中时，找最近的对方
    /// </summary>
    void Update()
    {
        // In Follow mode this automatic retargeting stops until FindSelectForFollowAtk finds a
        // target and clears the mode.
        if (role == null || role.Data == null || !GameInfo.isStartFight || GameInfo.isFightEnd || curFindType == FindAtkArmType.Follow)
            return;
        if (curArm == null || !curArm.canSelected)
            FindSelectForAtkValid();
    }

    public void FindSelectForFollow()
    {
        curFindType = FindAtkArmType.Follow;
        SetArm(null);
    }

    public void FindSelectForFollowAtk(RoleBase leaderRole)
    {
        if (role == null)
            Init();
        // Without a leader, the search is centred on the role's own x.
        float x = leaderRole != null ? leaderRole.m_transform.position.x : role.m_transform.position.x;
        IAIRole arm = Nearest(x, FOLLOW_DIS);
        // When nothing is within 6 units, the role stays in Follow mode with no target.
        if (arm != null)
            curFindType = null;
        SetArm(arm);
    }

    public void FindSelectForRidicule(RoleBase owner)
    {
        ridiculeRole = owner;
        curFindType = null;
        if (owner != null && owner.canSelected)
            SetArm(owner);
    }

    IAIRole Nearest(float x, float maxDis)
    {
        IAIRole arm = null;
        float dis = maxDis;
        for (int i = 0; i < listEnemySide.All.Count; i++)
        {
            RoleBase r = listEnemySide.All[i];
            if (r == null || r == role || !r.canSelected)
                continue;
            float d = Mathf.Abs(r.m_transform.position.x - x);
            // Because the test is <=, a later opponent at an equal distance replaces an earlier
            // one: from x 5, opponents at x 2 and x 8 are both 3 away, so the one later in the
            // list is chosen.
            if (d <= dis)
            {
                dis = d;
                arm = r;
            }
        }
        return arm;
    }

    void SetArm(IAIRole arm)
    {
        // Setting the same target again sends no notification.
        if (arm == curArm)
            return;
        curArm = arm;
        AIManager ai = role != null ? role.aiM : null;
        if (ai != null && ai.onChangeArm != null)
            ai.onChangeArm(arm);
        // 有了新目标，AI 重新挑动作（AIManager.OnChangeArm）
        if (arm != null)
            SendMessage("OnChangeArm", SendMessageOptions.DontRequireReceiver);
    }
}
