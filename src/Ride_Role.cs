/*
 * A role that, when its data is set, locks onto the first opponent and plays Skill1 right away,
 * then destroys itself when that attack ends. With a skeleton renderer, it applies the data's skin
 * and parks itself at x 9999 until its first FixedUpdate moves it back.
 */
using Spine.Unity;
using UnityEngine;

public class Ride_Role : Role
{
    [SerializeField]
    SkeletonRenderer skeletonRenderer;

    Vector3 initPos;
    bool isInitPos = true;

    protected override void Awake()
    {
        IsRide = true;
        base.Awake();
    }
    /// <summary>
    /// Start and LateUpdate are overridden with empty bodies, so their base versions never run.
    /// </summary>
    protected override void Start()
    {

    }

    public override void InitData(FightRoleVo roleVo)
    {
        SetTag(roleVo.type == "enemy" ? "Enemy" : "Friend");
        _data = roleVo;
        SetNpcSkill();
        InitCustomSMBs();

        if (skeletonRenderer != null)
        {
            isInitPos = false;
            skeletonRenderer.skeleton.SetSkin(_data.spineSkin);
            skeletonRenderer.skeleton.SetSlotsToSetupPose();
            initPos = m_transform.position;
            // Stays off screen until FixedUpdate restores initPos. Without a renderer, isInitPos
            // stays true and the position is never moved.
            m_transform.position = new Vector3(9999, 0, 0);
        }
    }

    public override void AttackEnd()
    {
        Destroy(gameObject);
    }

    protected override void FixedUpdate()
    {
        if (!isInitPos)
        {
            isInitPos = true;
            m_transform.position = initPos;
        }
        xLast = m_transform.position.x;
    }

    public void SetNpcSkill(string key = "")
    {
        // With no opponents, lockTargets becomes an empty array.
        Battle.IHit e = GetEnemy();

        if (e != null)
        {
            lockTargets = new Battle.IHit[1] { e };
        }
        else
        {
            lockTargets = new Battle.IHit[0];
        }

        curAtk = _data.skills["Skill1"];

        SetStutus("Skill1");
    }
    Battle.IHit GetEnemy()
    {
        if (GameInfo.OpponentStageObjects.All.Count >= 1)
        {
            return GameInfo.OpponentStageObjects.All[0];
        }
        return null;
    }

    protected override void LateUpdate()
    {

    }
}
