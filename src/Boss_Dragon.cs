/*
 * Drives a dragon boss as a timed action state machine. OnChangeAction runs only when no action is
 * in progress. It picks the next step from curStatus, which fixes chains such as
 * MoveDown→MoveUp→Attack1 and Squat→Attack3→Idle2→Stand, or else from a random roll weighted by
 * whether health is below half. Each step sets curStatus, starts an animation or attack, and
 * schedules OnRandomTimeEnd or OnRotaEnd, which clear inAction and report to aiManager. Entry runs
 * through the AppearHold coroutine, which waits for the camera animation to end before finishing
 * the appearance. A hit by the skill currently playing can queue a "Defy" state that EndAnimation
 * applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using UnityEngine;

public partial class Boss_Dragon : Enmey
{
    /// <summary>
    /// Chance, 0.5, that a matching skill hit queues DEFY.
    /// </summary>
    private const float DEFY_RATIO = 0.5f;
    private const string DEFY = "Defy";

    /// <summary>
    /// Status queued by OnHitInArm, applied and then cleared in EndAnimation.
    /// </summary>
    protected string nextStuts;

    public string TempFace = "left";

    /// <summary>
    /// Always false; the setter discards its value.
    /// </summary>
    public virtual bool canLockCamera { get { return false; } set { } }
    protected override void Awake()
    {
        m_stageObject = this;
        m_transform = transform;
        m_gameObject = gameObject;
        animator = gameObject.GetComponentInChildren<Animator>();
        defaultHitParticle = GetComponentInChildren<DefaultHitParticle>();
        animatorController = gameObject.GetComponentInChildren<RoleAnimatorContrl>();
        ProcessApplyRootMotion();
        _collider = gameObject.GetComponent<Collider2D>();
        fight = Camera.main.GetComponent<FightEntrance>();
        // Gravity is set before being recorded as the rigidbody's gravity scale.
        m_rigidbody2d.gravityScale = 3;
        m_rig_gravityScale = m_rigidbody2d.gravityScale;
        originalInfo.animator = animator;
        if (!IsRide)
        {
            // The trigger child is only looked up when not riding; without it, the collider copy
            // below is skipped.
            originalInfo.bodyTrigger = transform.FindChild("BodyTrigger").gameObject;
        }
        if (originalInfo.bodyTrigger && _collider)
        {
            // The solid box and the trigger box get the same offset and size, so both cover the
            // same area.
            var collider1 = _collider as BoxCollider2D;
            var collider2 = originalInfo.bodyTrigger.GetComponent<BoxCollider2D>();
            collider1.isTrigger = false;
            collider2.isTrigger = true;
            collider2.offset = collider1.offset;
            collider2.size = collider1.size;
        }

        // AI init
        InitAI();

        InitFindArm();

        InitLead();

        curStatus = "Idle";
    }
    /// <summary>
    /// The AI's step tracker. It is separate from curretStuts, the animation state that Walking2
    /// and CanSetStutus read.
    /// </summary>
    private string curStatus = string.Empty;
    public override bool realSteelBody { get { return true; } }

    public override void InitData(FightRoleVo roleVo)
    {
        _skeletonAn = gameObject.GetComponentInChildren<Spine.Unity.SkeletonAnimator>();
        // The skeleton stays at 1% scale during the intro; MyInitAppearEnd returns it to full
        // size.
        _skeletonAn.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        base.InitData(roleVo);
        checkRoleAnimation = null;
        MyInitAppear();
    }

    private void MyInitAppear()
    {
        UnityEngine.Object obj = LoadManager.GetBundleAsset<GameObject>("fight/role", "b_dragoninit");
        // This instance is destroyed at once; the intro instance that stays is created in
        // startAnAnimator.
        GameObject winObj = (GameObject)Instantiate(obj);
        Destroy(winObj);
    }

    private void MyInitAppearEnd()
    {
        // Removes the intro object made by startAnAnimator, then shows the real skeleton and hides
        // the health bar.
        Destroy(bab);
        bab = null;
        _skeletonAn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        bloodTrack.SetEnabled2(false );
        SetHideAndAppear(true, true);
        AnimatorUnScaledTime.Add(gameObject);
        AnimatorUnScaledTime.Remove(gameObject);
        Data.isZoomAppear = true;
        isZoomBoss = true;
        // The class's own AppearEnd override is empty, so the base appear-end logic runs only
        // here, after the intro camera is done.
        base.AppearEnd();
        isInitAppearEnd = true;
    }

    protected override void AppearEnd()
    {
    }

    private void startAnAnimator()
    {
        UnityEngine.Object obj = LoadManager.GetBundleAsset<GameObject>("fight/role", "b_dragoninit");
        bab = (GameObject)Instantiate(obj);
        Vector3 pos = m_transform.position;
        // Keeps the prefab's own y and z of 0, and takes only the boss's x.
        pos.y = bab.transform.position.y;
        pos.z = 0;
        bab.transform.position = pos;
        anAnimator = bab.GetComponentInChildren<Animator>();
        AnimatorUnScaledTime.Add(bab);
        anAnimator.speed = 1;
    }

    protected override bool IsAppearHold
    {
        get { return true; }
    }

    /// <summary>
    /// Holds the appearance until CameraManager stops using its camera animator. The check runs on
    /// every second frame, since there are two yields per loop. startAnAnimator is scheduled
    /// through DelayActionManager in the meantime.
    /// </summary>
    protected override IEnumerator AppearHold()
    {
        InitAppear();
        AppearManager.BossAppear(this);
        BaseISingleton<DelayActionManager>.I.DelayAction(startAnAnimator, 1, true, true);
        FightPause.onPauseHandle += OnPauseInAppear;
        while (true)
        {
            yield return null;
            if (!BaseISingleton<CameraManager>.I.usingCameraAnimator)
            {
                MyInitAppearEnd();
                break;
            }
            yield return null;
        }
        yield break;
    }

    private void InitAppear()
    {
        // A negative x scale faces the boss left; this flip runs on every call, while
        // isInitAppeared only records the first one.
        gameObject.transform.localScale = new Vector3(-Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        ParticleLocalScale(true);
        Face = "left";
        if (isInitAppeared)
        {
            return;
        }
        isInitAppeared = true;
    }

    /// <summary>
    /// 没有手动取消的AIInvoke
    /// </summary>
    protected void Walk()
    {
        Forward();
        curStatus = "Walk";
        RandomFloat randomTime = new RandomFloat(1, 3);
        // Ends the walk after a random 1 to 3 seconds.
        Invoke("OnRandomTimeEnd", randomTime.data);
    }

    public override void Forward()
    {
        if (isCrazy)
        {
            // Speed is 3× speedData when crazy and 2× otherwise, signed by Face. Example:
            // speedData 2, facing left, not crazy gives −4.
            speedx = 3f * Mathf.Abs(speedData) * (Face == "right" ? 1 : -1);
        }
        else
        {
            speedx = 2f * Mathf.Abs(speedData) * (Face == "right" ? 1 : -1);
        }

        SetStutus("Run");
    }

    /// <summary>
    /// 没有手动取消的AIInvoke
    /// </summary>
    protected void ToNear()
    {
        curStatus = "ToNear";
        Forward();
        Invoke("OnRandomTimeEnd", 1);
    }

    protected void Idle()
    {
        curStatus = "Idle";
        SetStutus("Idle");
        Invoke("OnRandomTimeEnd", 1.2f);
    }

    public override void Back()
    {
        curStatus = "Walk";
        if (pAarm == null)
        {
            return;
        }
        // Moves away from the target: a target to the right gives a negative speed.
        speedx = Mathf.Abs(speedData) * (pAarm.transform.position.x > transform.position.x ? -1 : 1);
        SetStutus("Back");
        Invoke("OnRandomTimeEnd", 1f);
    }

    protected void Idle2()
    {
        curStatus = "Idle2";
        SetStutus("Idle2");
        RandomFloat randomTime = new RandomFloat(2, 3);
        Invoke("OnRandomTimeEnd", randomTime.data);
    }

    /// <summary>
    /// Backs realInvincible; MoveDown sets it, and OnChangeAction clears it before choosing an
    /// action.
    /// </summary>
    private bool wudi = false;

    public override bool realInvincible
    {
        get
        {
            return this.wudi;
        }
    }

    protected void MoveDown()
    {
        // Invincibility is set before the repeat guard, so a repeated MoveDown still keeps it.
        this.wudi = true;
        if (curStatus.Equals("MoveDown"))
        {
            return;
        }
        moveVelocity = Vector3.zero;
        curStatus = "MoveDown";
        Invoke("Shake", 1f);
        ControllerNormalAttack(3);
        RandomFloat randomTime = new RandomFloat(5f, 7f);
        // Stays down for a random 5 to 7 seconds; the next OnChangeAction then chains into MoveUp.
        Invoke("OnRandomTimeEnd", randomTime.data);
    }

    protected void Attack1()
    {
        skillInvincible = true;
        moveVelocity = Vector3.zero;
        // Set before the delayed Shake, which reads curStatus when it fires and then shakes for 3
        // seconds instead of 0.3.
        curStatus = "Attack1";
        Invoke("Shake", 1f);
        ControllerNormalAttack(0);
        Invoke("OnRandomTimeEnd", 5.9f);
    }
    protected void Attack2()
    {
        // When out of range, the boss walks closer for a second and sets isAttack2, so the next
        // OnChangeAction retries Attack2.
        if (distance > _data.skills["Attack2"].distance)
        {
            isAttack2 = true;
            ToNear();
            return;
        }
        isAttack2 = false;
        moveVelocity = Vector3.zero;
        curStatus = "Attack2";
        Invoke("Shake", 1f);
        ControllerNormalAttack(1);
        Invoke("OnRandomTimeEnd", 3f);
    }
    protected void Attack3()
    {
        moveVelocity = Vector3.zero;
        curStatus = "Attack3";
        Shake();
        ControllerNormalAttack(2);
        Invoke("OnRandomTimeEnd", 4f);
    }

    protected void MoveUp()
    {
        moveVelocity = Vector3.zero;
        // Only valid straight after MoveDown.
        if (!curStatus.Equals("MoveDown"))
        {
            return;
        }

        curStatus = "MoveUp";
        RandomFloat _random = new RandomFloat(cameraManager.leftXBorder, cameraManager.rightXBorder);
        float borderPosx = 0;
        if (_random.data > 50)
        {
            borderPosx = cameraManager.leftXBorder;
        }
        else
        {
            borderPosx = cameraManager.rightXBorder;
        }
        // Moves instantly to a random x between the camera borders, then turns to the target.
        m_transform.position = new Vector3(_random.data, m_transform.position.y, m_transform.position.z);
        FaceArm2();
        Shake();
        SetStutus("MoveUp");
        Invoke("OnRandomTimeEnd", 1f);
    }
    protected void Squat()
    {
        moveVelocity = Vector3.zero;
        curStatus = "Squat";
        Invoke("Shake", 1f);
        SetStutus("Squat");
        Invoke("OnRandomTimeEnd", 1.5f);
    }

    protected void Stand()
    {
        moveVelocity = Vector3.zero;
        curStatus = "Stand";
        SetStutus("Stand");
        Invoke("OnRandomTimeEnd", 1f);
    }

    protected void Show()
    {
        Shake();
        Invoke("OnRandomTimeEnd", 2f);
    }

    public virtual void FaceArm2()
    {
        if (pAarm == null)
        {
            return;
        }
        // Flips only when FlagFace reports the boss is not facing the target.
        if (!FlagFace(pAarm))
        {
            if (Face == "left")
            {
                gameObject.transform.localScale = new Vector3(Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
                ParticleLocalScale(false);
                Face = "right";
            }
            else
            {
                gameObject.transform.localScale = new Vector3(-Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
                ParticleLocalScale(true);
                Face = "left";
            }
        }
    }

    public override void Walking2()
    {
        // Stops movement in every AI step except Walk, ToNear or the initial empty status.
        if (!curStatus.Equals(string.Empty) && !curStatus.Equals("Walk") && !curStatus.Equals("ToNear"))
        {
            moveVelocity = Vector3.zero;
            return;
        }
        // When limited to the camera and outside a border, moveVelocity is left unchanged.
        if (cameraManager != null && cameraManager.IsLimitInCamera(m_transform))
        {
            if (m_transform.position.x < cameraManager.leftXBorder)
            {
            }
            else if (m_transform.position.x > cameraManager.rightXBorder)
            {
            }
            else
            {
                if (curretStuts == "Run" || curretStuts == "Back")
                {
                    moveVelocity = Vector3.right * speedx;
                }
            }
        }
        else
        {
            if (curretStuts == "Run" || curretStuts == "Back")
            {
                moveVelocity = Vector3.right * speedx;
            }
        }
    }

    /// <summary>
    /// 根据视野进入到场景范围时执行一系列操作
    /// </summary>
    protected override void CheckInScene()
    {
        if (_targetInScene)
        {
            return;
        }
        // The first time the target comes into view, this starts the AI; later calls do nothing.
        _targetInScene = true;
        ChangeAI();
    }

    /// <summary>
    /// Empty, so facing changes only through InitAppear, FaceArm2 and OnRotaEnd.
    /// </summary>
    public override void SetFace(string face = "right")
    {
    }

    protected void Rota()
    {
        curStatus = "Rota";
        SetStutus("Rota");
        Invoke("OnRotaEnd", 2f);
    }

    protected void Shake()
    {
        float time = 0.3f;
        if (curStatus.Equals("Attack1"))
        {
            time = 3f;
        }
        // Camera shake lasts 0.3 seconds, or 3 seconds during Attack1.
        InGameManager.instance.CameraShake(time, 0.3f);
    }

    protected void OnRotaEnd()
    {
        string _face = "right";
        if (gameObject.transform.localScale.x < 0)
        {
            gameObject.transform.localScale = new Vector3(Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            // Update(0) applies the Idle pose in the same frame as the flip.
            animator.PlayInFixedTime("Idle");
            animator.Update(0);
            ParticleLocalScale(false);
            Face = "right";
            _face = "left";
        }
        else
        {
            gameObject.transform.localScale = new Vector3(-Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            animator.PlayInFixedTime("Idle");
            animator.Update(0);
            ParticleLocalScale(true);
            Face = "left";
        }

        inAction = false;
        aiManager.OnCompleteChange(curAiCvo);
    }

    protected override void OnRandomTimeEnd()
    {
        // Clearing inAction lets the next OnChangeAction through.
        inAction = false;
        aiManager.OnCompleteChange(curAiCvo);
    }

    public override void OnHitInArm(Hit hit)
    {
        base.OnHitInArm(hit);
        // Finds the first skill whose id equals the hit id. DEFY is queued only if that skill's
        // state is a skill and is the animation now playing, and the roll is under DEFY_RATIO.
        int hitID = int.Parse(hit.id);
        foreach (KeyValuePair<string, SkillData> var in Data.skills)
        {
            if (var.Value.id == hitID)
            {
                SkillData vo = var.Value;
                if (GameInfo.IsSkill(vo.bs.state) && UnityEngine.Random.Range(0f, 1f) < DEFY_RATIO && curretStuts == vo.bs.state)
                {
                    nextStuts = DEFY;
                }
                break;
            }
        }
    }

    protected override void EndAnimation()
    {
        base.EndAnimation();
        // After a Defy animation, the AI is asked for a new action; any queued status is then
        // applied.
        if (curretStuts == DEFY)
        {
            ChangeAI();
        }
        if (!string.IsNullOrEmpty(nextStuts))
        {
            SetStatusNow(nextStuts);
            nextStuts = null;
        }
    }

    public override void AttackEnd()
    {
        if (!IsSprint)
        {
            StopAnimator();
        }

        // When AttackRecord returns true, the combo counters and the rest of this method are
        // skipped.
        if (AttackRecord())
        {
            return;
        }
        JsAttackOnes = Next = NextOne = 0;
        NextCurrent = string.Empty;
        // During MoveDown the attack end does not return control to the AI; the timed
        // OnRandomTimeEnd does.
        if (curStatus == "MoveDown")
        {
            return;
        }

        // With DEFY queued, the boss only turns to the target, and EndAnimation plays the Defy.
        if (nextStuts != DEFY)
        {
            AIAttackEnd();
        }
        else
        {
            FaceArm();
        }
        tbNmae = string.Empty;
    }

    public override bool CanSetStutus(string _curent)
    {
        // Blocks restarting Run while already running; every other status change is allowed.
        if (curretStuts == _curent && _curent == "Run")
        {
            return false;
        }

        return true;
    }

    public override bool canSelected
    {
        get
        {
            // The boss cannot be selected only while under ground in MoveDown with endAnimationNow
            // set.
            return !(curStatus.Equals("MoveDown") && endAnimationNow);
        }
    }

    private bool isSetCamera;
    private bool inAction;
    private float keepDis;
    private bool isAttack2;
    private float distance;
    private bool isCrazy;
    protected override void OnChangeAction(AIChangeVo vo)
    {
        // Runs only while no action is in progress; the timer callbacks reopen this gate.
        if (inAction)
        {
            return;
        }

        if (IsDie || IsInDie)
        {
            return;
        }
        if (!GetStateType(RoleStateType.Control) || isInStartAnimation)
        {
            return;
        }
        if (leader != null && !leader.BefortAction())
        {
            return;
        }
        skillInvincible = false;
        curAiCvo = vo;
        RandomFloat _random;
        string aiName = string.Empty;
        isRepeatAi = false;
        disNeedBack = 0;
        // Cancels any pending end timers so an old one cannot end the new action early.
        CancelAIInvoke();
        inAction = true;

        UnityEngine.Random ran = new UnityEngine.Random();
        _random = new RandomFloat(0, 100);
        if (pAarm != null)
        {
            // Distance counts only the horizontal gap to the target.
            distance = Vector2.Distance(new Vector2(gameObject.transform.position.x, 0), new Vector2(pAarm.transform.position.x, 0));
        }
        else
        {
            distance = 0;
        }
        //血量低于一半进入狂暴状态
        if (_data.hp < _data.maxHp / 2)
        {
            isCrazy = true;
        }
        else
        {
            isCrazy = false;
        }

        //首次行动时切换镜头
        if (!isSetCamera)
        {
            Data.cameraAnimator = false;
            cameraManager.SetCamera(CameraType.BossAppear, this);
            GameInfo.SetAllBloodlocalScale(20);
            isSetCamera = true;
            Show();
            return;
        }
        // MoveDown's invincibility lasts only until the next action is chosen.
        wudi = false;
        // Fixed chains come before any random choice: MoveDown→MoveUp→Attack1, and
        // Squat→Attack3→Idle2→Stand.
        if (curStatus.Equals("MoveDown"))
        {
            MoveUp();
            return;
        }
        else if (curStatus.Equals("MoveUp"))
        {
            Attack1();
            return;
        }
        else if (curStatus.Equals("Idle2"))
        {
            Stand();
            return;
        }
        else if (curStatus.Equals("Squat"))
        {
            Attack3();
            return;
        }
        else if (curStatus.Equals("Attack3"))
        {
            Idle2();
            return;
        }

        // When the boss is not facing the target, it turns first. It won't turn twice in a row, so
        // it always acts after a Rota.
        if (pAarm != null && !FlagFace(pAarm) && !curStatus.Equals("Rota"))
        {
            Rota();
            return;
        }

        if (isAttack2)
        {
            Attack2();
        }
        else
        {
            // The roll comes from RandomFloat(0, 100). Normal odds: under 50 Attack2, under 65
            // Squat, under 80 MoveDown, otherwise Attack1. Crazy odds: under 30 Squat, under 70
            // MoveDown, otherwise Attack2. Example: a roll of 72 gives MoveDown when normal and
            // Attack2 when crazy.
            if (!isCrazy)
            {
                if (_random.data < 50)
                {
                    Attack2();
                }
                else if (_random.data < 65)
                {
                    Squat();
                }
                else if (_random.data < 80)
                {
                    MoveDown();
                }
                else
                {
                    Attack1();
                }
            }
            else
            {
                if (_random.data < 30)
                {
                    Squat();
                }
                else if (_random.data < 70)
                {
                    MoveDown();
                }
                else
                {
                    Attack2();
                }
            }
        }
    }

    /// <summary>
    /// Cancels only the two action-ending timers.
    /// </summary>
    public override void CancelAIInvoke()
    {
        CancelInvoke("OnRandomTimeEnd");
        CancelInvoke("OnRotaEnd");
    }
}
