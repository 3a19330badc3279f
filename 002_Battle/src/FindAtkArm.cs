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
    public SideStageObject listEnemySide { get; private set; }

    private RoleBase role;
    private RoleBase ridiculeRole;

    public void Init()
    {
        role = GetComponent<RoleBase>();
        bool isEnemy = role.Data != null && role.Data.type == "enemy";
        listEnemySide = isEnemy ? GameInfo.SelfSideStageObjects : GameInfo.OpponentStageObjects;
        curFindType = null;
        ridiculeRole = null;
        SetArm(null);
    }

    public void FindSelectForAtkValid()
    {
        if (listEnemySide == null)
            Init();
        if (ridiculeRole != null && ridiculeRole.canSelected && role.m_buffController.isRidicule)
        {
            SetArm(ridiculeRole);
            return;
        }
        ridiculeRole = null;
        curFindType = null;
        SetArm(Nearest(role.m_transform.position.x, float.PositiveInfinity));
    }

    public void FindSelectForFollow()
    {
        curFindType = FindAtkArmType.Follow;
        SetArm(null);
    }

    public void FindSelectForFollowAtk(RoleBase leaderRole)
    {
        if (listEnemySide == null)
            Init();
        float x = leaderRole != null ? leaderRole.m_transform.position.x : role.m_transform.position.x;
        IAIRole arm = Nearest(x, FOLLOW_DIS);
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
        if (arm == curArm)
            return;
        curArm = arm;
        AIManager ai = role != null ? role.aiM : null;
        if (ai != null && ai.onChangeArm != null)
            ai.onChangeArm(arm);
    }
}
