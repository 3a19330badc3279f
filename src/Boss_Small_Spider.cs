/*
 * Runs a shadow role tied to a Boss_Spider parent. It takes hits and shows damage numbers, but
 * forwards the damage record to the parent through Hurt. isAppear controls whether it can be
 * selected or lock the camera. CancelArm hides it in InitData, in PlayDied and after any skill
 * animation ends; AddArm shows it again when a predict effect exits. OnUpdate turns every AI
 * request into an attack with one of Skill1 to Skill4, and OnChangeAction dispatches it.
 * OnAnimatorMove applies root motion, kept at least AttackLimitHeight above the ground hit.
 */
using System;
using System.Collections.Generic;
using BaseClass;
using Cinemachine;
using com.ootii.Actors.AnimationControllers;
using UnityEngine;

/// <summary>
/// 冰蜘蛛的虚影
/// </summary>
public class Boss_Small_Spider : RoleBase
{
    public Boss_Spider spiderParent; //本体引用
    public float AttackLimitHeight = 0.5f; //限制高度
    private bool isAppear;             //是否出现

    public override bool realSteelBody
    {
        // 不会进硬直霸体
        get
        {
            return true;
        }
    }

    public override bool realCannotAddForce
    {
        // 不可位移
        get
        {
            return false;
        }
    }

    public override bool realIsFreeze
    {
        // 不可以被冻结
        get
        {
            return false;
        }
    }

    public override bool realCannotChangeAnim
    {
        // 受击动画不可打断
        get
        {
            return false;
        }
    }

    public override bool realStopAnimation
    {
        // 顿帧无效
        get
        {
            return false;
        }
    }

    public override bool realImmune
    {
        // 不可被控制类效果打断
        get
        {
            return true;
        }
    }

    /// <summary>
    /// base.Awake is not called, so the references this class needs are assigned here. Gravity
    /// scale 0 keeps the shadow floating until PlayDied sets it to 3.
    /// </summary>
    protected override void Awake()
    {
        m_stageObject = this;
        m_gameObject = gameObject;
        m_transform = transform;
        fight = Camera.main.GetComponent<FightEntrance>();
        animator = gameObject.GetComponentInChildren<Animator>();
        defaultHitParticle = GetComponentInChildren<Battle.DefaultHitParticle>();
        m_rigidbody2d.gravityScale = 0f;
        m_rig_gravityScale = m_rigidbody2d.gravityScale;
        AI = AIAtkType.Common;
        _collider = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// base.Start is not called; the only step taken is tagging the role as Enemy.
    /// </summary>
    protected override void Start()
    {
        // 标记为敌人，同本体
        SetTag("Enemy");
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void InitData(FightRoleVo roleVo)
    {
        // Without an Animator, nothing is initialised, including _data.
        if (!animator) return;

        animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
        if (animatorController)
        {
            animatorController._baseRole = this;
        }
        _data = roleVo;

        curAtk = null;
        CancelArm();

        GameInfo.OpponentStageObjects.AddRole(this);

        bodyWide = 0.5f;

        InitAtkState();
        hitRecover = _data.hitRecover;
        curretStuts = "Idle";
        InitAtkState();
        invincible_camera = false;

        // Borrows the parent's camera manager, so spiderParent must be set before InitData runs.
        cameraManager = spiderParent.cameraManager;
        cameraManager.BorderIgnore(m_transform, true);
        // The role starts hidden (CancelArm) and only appears after a predict effect exits.
        InitCustomSMBs();
    }

    /// <summary>
    /// Shows the number and the red flash locally. The damage itself is applied to the parent, not
    /// to this role's own hp.
    /// </summary>
    public override void Hurt(HurtVo _hurt, RoleBase _role)
    {
        float hurtNum = _hurt.hurt;
        GameInfo.HurtType crit = (_hurt.crit ? GameInfo.HurtType.Crit : GameInfo.HurtType.HurtNum);

        SetUIBloodHurt(hurtNum, crit);

        StartCoroutine(RedBody());

        //实际数据计算
        spiderParent.Hurt(_hurt, _role);
    }

    /// <summary>
    /// Once the parent is dead, hits are ignored and return an empty result.
    /// </summary>
    public override Battle.GetHitResult GetHit(UnityEngine.Object fromAttack, object data, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
    {
        // 若本体已死亡则不再接受其他伤害，防止影子死后单独存在
        if (spiderParent.IsDie) return new Battle.GetHitResult();


        Battle.GetHitResult result = base.GetHit(fromAttack, data, position, rotation);


        // If this hit killed the parent (through Hurt), buffs are cleared and hitRecover is set to
        // -1.
        if (spiderParent.IsDie)
        {
            m_buffController.RemoveAllBuff();
            hitRecover = -1; //受击超级霸体值计算去除
        }
        return result;
    }

    public void OnDownStart(string state)
    {
        SetStutus(state);
    }

    /// <summary>
    /// Removes the role from the opponent list and hides it, then restores gravity so it falls. If
    /// it is in the air it plays Fall1, and ApplyPhysic runs DeathAction once it lands.
    /// </summary>
    public void PlayDied()
    {
        CancelArm();

        GameInfo.OpponentStageObjects.Remove(this);
        IsDie = true;
        m_rigidbody2d.gravityScale = 3f;
        if (isInGround)
        {
            DeathAction();
        }
        else
        {
            SetStutus("Fall1");
        }
    }

    protected override void EndAnimation()
    {
        // The state is read before the base call so the skill check uses the animation that just
        // ended.
        string tempStatus = curretStuts;

        base.EndAnimation();
        // After a skill ends, the shadow hides and the parent is notified through OnUpEnd.
        if (GameInfo.IsSkill(tempStatus))
        {
            CancelArm();
            spiderParent.OnUpEnd(); //回调
        }
    }

    public override void ApplyPhysic()
    {
        // A dead role that is not yet in its death sequence waits for the ground before
        // DeathAction. While in that sequence, no physics is applied here.
        if (IsDie && !IsInDie)
        {
            if (isInGround)
                DeathAction();
        }
        else if (!IsDie)
        {
            base.ApplyPhysic();
        }
    }

    /// <summary>
    /// 影子不可硬直
    /// </summary>
    /// <returns></returns>
    protected override bool ApplyStun()
    {
        return false;
    }

    protected override void OnUpdate()
    {
        if (curAiCvo != null)
        {
            #region 写死放大招的类型

            // Any non-attack request is rewritten as an attack. It uses the first of Skill1 to
            // Skill4 that has both an animation state and a skill entry; if none matches, data
            // keeps its previous value.
            if (curAiCvo.type != AIChangeType.Attack)
            {
                curAiCvo.type = AIChangeType.Attack;
                string[] strs = new string[] { "Skill1", "Skill2", "Skill3", "Skill4" };
                foreach (string str in strs)
                {
                    if (!IsExistStatus(str)) continue;
                    if (!_data.skills.ContainsKey(str)) continue;
                    curAiCvo.data = str;
                    break;
                }
            }

            #endregion
            switch (curAiCvo.type)
            {
                case AIChangeType.Attack:
                case AIChangeType.AttackCur:
                    // The attack starts only from Idle, outside an attack set and without buoyant
                    // force. Otherwise it is retried on the next update.
                    if (!IsASetAttack && curretStuts == "Idle" && !useBuoyantForce)
                    {
                        OnChangeAction(curAiCvo);
                    }
                    break;
                case AIChangeType.Back:
                    break;
                case AIChangeType.Stay:
                    break;
                case AIChangeType.ToNear:
                    if (disNeedBack != 0)
                    {
                        // The approach ends once the role has moved more than disNeedBack past
                        // xForNeedBack, or has not moved since the last update.
                        if (m_transform.position.x - xForNeedBack > disNeedBack
                            || xLast == m_transform.position.x)
                        {
                            disNeedBack = 0;
                            OnChangeAction(curAiCvo);
                            break;
                        }
                    }
                    if (curretStuts == "Idle")
                    {
                        Forward();
                    }
                    else if (curretStuts == "Run")
                    {
                        if ((pAarm.transform.position.x - base.transform.position.x) * speedx < 0)
                        {
                            ToNear();
                        }
                    }
                    break;
                case AIChangeType.Combo:
                    if (curretStuts == "Idle")
                        OnChangeAction(curAiCvo);
                    break;
            }
        }
        //主角需要动态调整相机位置
        if (cameraManager != null && _isAfterStartSelet && !GameInfo.isFightEnd)
        {
            cameraManager.UpdateOnRole(this);
        }
        // Stored at the end so the next update can detect a role that did not move.
        xLast = m_transform.position.x;
    }

    protected override void OnChangeAction(AIChangeVo vo)
    {
        //如果不可控制，停止AI改变
        if (!GetStateType(RoleStateType.Control)) return;
        curAiCvo = vo;
        RandomFloat randomT;
        string atkString = string.Empty;
        if (curAiCvo.type != AIChangeType.AttackCur)
        {
            isToComb = false;
        }
        switch (curAiCvo.type)
        {
            case AIChangeType.Attack:
                // data is either a fixed state name or a weighted list. GameData.GetIdWeight picks
                // an index from the weights; an empty list gives an empty name.
                if (vo.data.GetType() == typeof(string))
                {
                    atkString = vo.data as string;
                }
                else if (vo.data.GetType() == typeof(List<RandomStatus>))
                {
                    List<RandomStatus> items = vo.data as List<RandomStatus>;
                    List<string> states = new List<string>();
                    List<float> weights = new List<float>();
                    for (int i = 0, len = items.Count; i < len; i++)
                    {
                        states.Add(items[i].status);
                        weights.Add(items[i].weight);
                    }

                    if (weights.Count > 0)
                    {
                        int idWeight = GameData.GetIdWeight(weights);
                        atkString = states[idWeight];
                    }
                    else
                    {
                        atkString = string.Empty;
                    }
                }
                bool isAttack = false;
                if (GetCanSkill(atkString))
                {
                    if (GameInfo.IsAttack(atkString))
                    {
                        int index = 0;
                        // Attack1 to Attack4 map to indices 0 to 3. Any other attack name uses
                        // index 0.
                        switch (atkString)
                        {
                            case "Attack1":
                                index = 0;
                                break;
                            case "Attack2":
                                index = 1;
                                break;
                            case "Attack3":
                                index = 2;
                                break;
                            case "Attack4":
                                index = 3;
                                break;
                        }
                        ControllerNormalAttack(index, 0);
                        isAttack = true;
                    }
                    else
                        if (GameInfo.IsSkill(atkString) ||
                            GameInfo.IsAtkInSkill(atkString))
                        {
                            ClickButtonSkill(atkString);
                            isAttack = true;
                        }
                }

                // A request that cannot be performed falls back to ChangeAI.
                if (!isAttack)
                {
                    ChangeAI();
                }
                break;
            case AIChangeType.AttackCur:
                atkString = curAtk.state;
                // Repeating the current attack is refused for skills and for anything not
                // currently usable.
                if (!GetCanSkill(atkString) || GameInfo.IsSkill(atkString))
                {
                    ChangeAI();
                }
                else
                {
                    FaceArm();
                    ClickButtonSkill(atkString);
                }
                break;
            case AIChangeType.Stay:
                randomT = vo.data as RandomFloat;
                Stay();
                if (randomT != null)
                {
                    // After the random delay, OnRandomTimeEnd is invoked by name.
                    Invoke("OnRandomTimeEnd", randomT.data);
                }
                break;
            case AIChangeType.ToNear:
                ToNearVo toNearVo = vo.data as ToNearVo;
                if (toNearVo == null) toNearVo = new ToNearVo();
                if (string.IsNullOrEmpty(toNearVo.atk))
                {
                    // With full rage, Aoyi is chosen. Otherwise the loop does not stop, so the
                    // last usable skill in dictionary order becomes curAtk.
                    if (rage >= MaxRage && _data.skills.ContainsKey("Aoyi"))
                    {
                        curAtk = _data.skills["Aoyi"];
                    }
                    else
                    {
                        foreach (var item in _data.skills)
                        {
                            if (GetCanSkill(item.Key))
                            {
                                curAtk = _data.skills[item.Key];
                            }
                        }
                    }

                }
                else
                {
                    curAtk = _data.skills[toNearVo.atk];
                }
                break;
        }
    }

/// <summary>
    /// 动画位移
/// </summary>
    public void OnAnimatorMove()
    {
        if (IsDie)
            return;

        if (animator == null) return;
        ApplyRayCastHitGroundInfo();
        var animatorDeltaPosition = new Vector2(animator.deltaPosition.x,
            animator.deltaPosition.y);
        if (raycastHitGroundInfo.Length > 0)
        {
            // Clamps downward motion so the body stays at least AttackLimitHeight above the first
            // ground hit. For example, with ground at 0, a limit of 0.5, y at 0.7 and a delta of
            // -0.4, the delta becomes -0.2.
            if (m_rigidbody2d.position.y + animatorDeltaPosition.y < (raycastHitGroundInfo[0].point.y + AttackLimitHeight))
            {
                animatorDeltaPosition.y = (raycastHitGroundInfo[0].point.y + AttackLimitHeight) -
                                               m_rigidbody2d.position.y;
            }
        }
        if (isInGround)
        {
            // On the ground, only upward root motion is kept.
            animatorDeltaPosition.y = animatorDeltaPosition.y < 0 ? 0 : animatorDeltaPosition.y;
        }

        var targetPosition = m_rigidbody2d.position + animatorDeltaPosition;

        m_rigidbody2d.MovePosition(targetPosition);
        m_transform.rotation = m_transform.rotation * animator.deltaRotation;
    }

    public override void PredictEnter(Battle.Effect.PredictEffect predict)
    {
        base.PredictEnter(predict);
        // With a crazy parent, predicts run at double speed.
        if (spiderParent.isCrazy)
        {
            predict.SetPredictSpeed(false, 2f);
        }
    }

    public override void PredictExit(Battle.Effect.PredictEffect predict)
    {
        base.PredictExit(predict);

        // Resets the predict speed, lets the parent decide its next step, and then shows the
        // shadow.
        predict.SetPredictSpeed(false, 1f);

        spiderParent.JudgeAndNext();
        AddArm();
    }

    public override bool canLockCameraAfterStart
    {
        get
        {
            // A hidden shadow can never lock the camera or be selected, whatever the base allows.
            return isAppear && base.canLockCameraAfterStart;
        }
    }

    public override bool canSelected
    {
        get
        {
            return isAppear && base.canSelected;
        }
    }

    /// <summary>
    /// Only called from PredictExit.
    /// </summary>
    private void AddArm()
    {
        // 出现，可以做任何操作
        isAppear = true;
    }

    private void CancelArm()
    {
        // 消失，不返回，不受击，不攻击，不动作
        isAppear = false;
    }
}
