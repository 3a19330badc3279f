/*
 * Runs a boss role that is driven forward along a fixed road, and reports its progress to a road
 * UI. When that UI reports the road as finished, the fight is asked once to judge this role's
 * death. InitData calls InitBoar, which records the start x and the road length. FixedUpdate then
 * passes the distance covered to ComputeRoad on every physics step. ResetAI pins the attack AI to
 * BoarForward and hooks OnChangeAction, which only records the requested action. GetHit replaces
 * the base hit handling: it applies damage, effects and reflected damage, returns early when
 * armoured, and otherwise works out upward push, air time, stun and the hit animation state.
 */
using UnityEngine;
using BaseClass;
using Battle;
using Effect;
using Battle.Commom;
using Enum = Battle.Enum;

public class Boss_Boar : RoleBase
{
    /// <summary>
    /// Taken from the static BoarUIRoad.roarIU in InitBoar. ComputeRoad does nothing while this is
    /// null.
    /// </summary>
    private BoarUIRoad boarUi;
    /// <summary>
    /// Road length: the clamped Data.disForWild end point minus the start x.
    /// </summary>
    private float MaxRoad;
    /// <summary>
    /// x position recorded at initialisation; progress is measured from here.
    /// </summary>
    private float startRoad;

    public Boss_Boar()
    {

    }

    public void ChangeBoar(RoleBase _r)
    {

    }

    /// <summary>
    /// Called from InitData after base.InitData has run.
    /// </summary>
    void InitBoar()
    {
        boarUi = BoarUIRoad.roarIU;
        // Clamps the road end: a value of 50 or 0 becomes 46, while 30 stays 30. With an end of 46
        // and a start x of 6, MaxRoad is 40.
        if (Data.disForWild >= 46 || Data.disForWild == 0)
            Data.disForWild = 46;
        MaxRoad = Data.disForWild - transform.position.x;
        startRoad = transform.position.x;
        bloodTrack.SetEnabled2(false);
        _data.hitRecoverT = 2;
        // Clearing this flag lets ComputeRoad end the road again for this boar.
        GameInfo.IsBoarEnd = false;
    }

    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        InitBoar();
    }

    public override void ResetAI()
    {
        // With no attack and no idle AI, the handlers are detached. Otherwise the attack type is
        // forced to BoarForward and the current idle type is kept.
        if (AI == AIAtkType.None && AIIdle == AIIdleType.None)
        {
            aiManager.onChangeStatus -= OnChangeAction;
            aiManager.isAttacking -= IsAttacking;
        }
        else
        {
            aiManager.SetData(AIAtkType.BoarForward, AIIdle);

            // Plain assignment, not +=, so any other handler already on these delegates is
            // replaced.
            aiManager.onChangeStatus = OnChangeAction;
            aiManager.isAttacking = IsAttacking;
        }
        // GetHit divides push forces by this mass and scales its upward impulses with it. It is
        // copied into originalInfo as the reference mass.
        m_rigidbody2d.mass = 100;
        if (m_rigidbody2d != null)
            originalInfo.mass = m_rigidbody2d.mass;
    }

    /// <summary>
    /// Empty override: face requests routed here have no effect.
    /// </summary>
    public override void SetFace(string face = "right")
    {

    }

    protected override void OnChangeAction(AIChangeVo vo)
    {
        // Each guard drops the AI request without storing it, so curAiCvo keeps the previous
        // action.
        if (IsDie || IsInDie || IsHurt || realIsFreeze) return;
        //如果不可控制，停止AI改变
        if (!GetStateType(RoleStateType.Control)) return;
        if (isInStartAnimation) return;
        if (allStunTime > 0f) return;
        // Returns early when leader.BefortAction() returns false.
        if (leader != null && !leader.BefortAction()) //若不是自己在进行aoyi 普攻 或 aoyi 技能，则进行附属角色操作
        {
            return;
        }
        // Stores the request and clears the repeat flag and back distance, then cancels pending AI
        // invokes. No attack or movement is started here.
        curAiCvo = vo;
        isRepeatAi = false;
        disNeedBack = 0;
        CancelAIInvoke();
    }

    void ComputeRoad()
    {
        if (boarUi == null) return;
        // Passes the distance covered and the total length. For example, at x 26 with startRoad 6
        // and MaxRoad 40, it passes 20 and 40.
        if (boarUi.SetRoad(transform.position.x - startRoad, MaxRoad))
        {
            // IsBoarEnd makes JudgeDeath run once, even if SetRoad keeps returning true on later
            // physics steps.
            if (!GameInfo.IsBoarEnd)
            {
                GameInfo.IsBoarEnd = true;
                fight.JudgeDeath(this);
            }
        }
    }
    public override void ApplyForce(com.ootii.Physics.Force force, bool resetPreviousX, bool resetPreviousY, bool resetPreviousZ)
    {
        // Strong horizontal pushes are halved on the passed force itself. An x of 800 becomes 400
        // and -600 becomes -300, while 499 is unchanged.
        if (force != null && Mathf.Abs(force.Value.x) >= 500)
        {
            force.Value.x /= 2;
        }
        // Update the current velocity
        if (m_rigidbody2d != null)
        {
            Vector2 lVelocity = m_rigidbody2d.velocity;
            if (resetPreviousX) { lVelocity.x = 0f; }
            if (resetPreviousY) { lVelocity.y = 0f; }
            m_rigidbody2d.velocity = lVelocity;
        }
        else if (m_rigidbody != null)
        {
            Vector3 lVelocity = m_rigidbody.velocity;
            if (resetPreviousX) { lVelocity.x = 0f; }
            if (resetPreviousY) { lVelocity.y = 0f; }
            if (resetPreviousZ) { lVelocity.z = 0f; }
            m_rigidbody.velocity = lVelocity;
        }

        if (force == null) { return; }

        // Forces should be thin copies of the original. So don't overwrite them
        if (force.Value.sqrMagnitude <= 0.0001f) { return; }

        // A pooled Force is filled with the incoming type, value and duration and stamped with the
        // current time. Only this copy is queued in mAppliedForces.
        com.ootii.Physics.Force lForce = com.ootii.Physics.Force.Allocate();
        lForce.Type = force.Type;
        lForce.Value = force.Value;
        lForce.StartTime = Time.time;
        lForce.Duration = force.Duration;

        mAppliedForces.Add(lForce);
    }


    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // Runs after base.FixedUpdate, so the road reflects this step's position.
        ComputeRoad();
    }



    protected override bool hasArmorBreak
    {
        // Armour can break on this role unless realSteelBody is set.
        get { return !realSteelBody; }
    }

    public override Battle.GetHitResult GetHit(Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        Battle.GetHitResult getHitResult = new Battle.GetHitResult();
        // Returns with isHit false. No damage, effects or state changes happen.
        if (realInvincible || IsInDie || isActiveAndEnabled == false) return getHitResult;
        getHitResult.isHit = true;
        Battle.Hit hit = (Battle.Hit)data;
        // A test hit reports isHit true and stops before any damage or buffs.
        if (hit.hitType == Enum.HitType.OnlyTestHit) return getHitResult;
        BattleStageObject attackObject = (BattleStageObject)fromAttack;
        BaseClass.StageObject attackStageObject = (BaseClass.StageObject)fromAttack;
        // Buffs from the hit are handled before GetHurt computes the damage record.
        BuffHandle(hit, attackObject, false);
        HurtVo hurtVo = GetHurt(attackObject.Data, attackObject.m_buffController, hit);
        // A null or missed result shows a Miss number and returns with isHit true, but without
        // damage.
        if (hurtVo == null || hurtVo.miss == true)
        {
            SetUIBloodHurt(0, GameInfo.HurtType.Miss);
            return getHitResult;
        }
        #region 受击原计划


        bool isHurtAir = false;
        bool isHurtKnockDown = false;
        bool isUpWill = false;
        bool isHurtKnockBack = false;
        bool isJuggleAir = false;
        string HitAnimation = string.Empty;

        // A KnockBack hit gives KnockBack1 when Light and KnockBack2 when Medium or Heavy. It also
        // marks the hit as airborne with isUpWill, which later allows a minimum upward lift.
        if (hit.hitAnimation == Enum.HitAnimation.KnockBack)
        {
            if (hit.hitStrength == Enum.HitStrengh.Light)
            {
                HitAnimation = "KnockBack1";
            }
            else if (hit.hitStrength == Enum.HitStrengh.Medium)
            {
                HitAnimation = "KnockBack2";
            }
            else if (hit.hitStrength == Enum.HitStrengh.Heavy)
            {
                HitAnimation = "KnockBack2";
            }
            isUpWill = true;
            isHurtAir = true;
        }
        else
        {
            // On the ground, Crumple gives KnockBack2 and KnockDown gives KnockDown1 or
            // KnockDown2. Other hits give Hit1 when Light and Hit2 when stronger.
            if (isInGround)
            {
                if (hit.hitStrength == Enum.HitStrengh.Crumple)
                {
                    HitAnimation = "KnockBack2";
                }
                else if (hit.hitAnimation == Enum.HitAnimation.KnockDown)
                {
                    if (hit.hitStrength == Enum.HitStrengh.Light)
                    {
                        HitAnimation = "KnockDown1";
                    }
                    else if (hit.hitStrength == Enum.HitStrengh.Medium)
                    {
                        HitAnimation = "KnockDown2";
                    }
                    else if (hit.hitStrength == Enum.HitStrengh.Heavy)
                    {
                        HitAnimation = "KnockDown2";
                    }
                    isHurtKnockDown = true;
                }
                else if (hit.hitStrength == Enum.HitStrengh.Light)
                {
                    HitAnimation = "Hit1";
                }
                else if (hit.hitStrength == Enum.HitStrengh.Medium)
                {
                    HitAnimation = "Hit2";
                }
                else if (hit.hitStrength == Enum.HitStrengh.Heavy)
                {
                    HitAnimation = "Hit2";
                }
            }
            else
            {
                // In the air, Crumple gives KnockBack2 and other strengths give AirHit1 or
                // AirHit2. Every airborne hit sets isHurtAir.
                if (hit.hitStrength == Enum.HitStrengh.Crumple)
                {
                    HitAnimation = "KnockBack2";
                }
                else if (hit.hitStrength == Enum.HitStrengh.Light)
                {
                    HitAnimation = "AirHit1";
                }
                else if (hit.hitStrength == Enum.HitStrengh.Medium)
                {
                    HitAnimation = "AirHit2";
                }
                else if (hit.hitStrength == Enum.HitStrengh.Heavy)
                {
                    HitAnimation = "AirHit2";
                }
                isHurtAir = true;
            }
        }
        #endregion
        #region 冲锋受击判断
        // The hit's own effect list is used when overrideHitEffects is set; otherwise the default
        // particle list is used. An empty list leaves effect null.
        Battle.Commom.HitEffectOptions effect = defaultHitParticle != null ?
            Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;

        if (hit.overrideHitEffects)
        {
            effect = hit.hitEffects != null && hit.hitEffects.Length > 0 ?
                Util.Random.GetRandom(hit.hitEffects) : null;
        }
        else
        {
            effect = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ?
                Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
        }

        //hp对比结果数据，缓存hp对比


        var role = fromAttack as RoleBase;
        var shakeRole = true;
        // Hp is cached before Hurt so that reflected damage can be taken from the hp lost.
        var oldHpValue = Data.hp;
        Hurt(hurtVo, role);


        #region 连击数，动画和效果
        #region 连击数


        // The combo counter only advances when this role's data type is "enemy".
        if (_data.type == "enemy")
        {
            if (BaseISingleton<InGameComboManager>.IsValid())
            {
                BaseISingleton<InGameComboManager>.I.SetCombo();
            }
        }
        #endregion
        #region 效果

        if (effect != null)
        {
            if (effect.hitParticleVo.hasData)
            {
                BaseISingleton<EffectManager>.I.RegisterAssetPool(effect.hitParticleVo);
                Vector3 pos = Vector3.zero;
                // Effect anchor: Bottom uses the transform position, Center uses ActorCenter, and
                // Chest uses the hurt collider's centre x and z with its top y. Any other value
                // keeps Vector3.zero. The offset is then rotated and scaled into this role's
                // space.
                if (effect.effectbasedUpon == Enum.EffectBodyBones.Bottom)
                {
                    pos = m_transform.position;
                }
                else if (effect.effectbasedUpon == Enum.EffectBodyBones.Center)
                {
                    pos = ActorCenter;
                }
                else if (effect.effectbasedUpon == Enum.EffectBodyBones.Chest)
                {
                    pos = new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
                }
                pos = pos + m_transform.TransformVector(effect.effectOffset);

                EffectController effectCameratr = EffManagers.Create2dEffect(effect.hitParticleVo.id,
                m_transform,
                pos,
                m_transform.rotation
                , true, true);
                BaseISingleton<FixedMirrorManager>.I.CheckFixedOwnerEffect(attackObject.m_gameObject, effectCameratr.gameObject);
                // Renderers under the effect are moved to effect.layer unless they carry a
                // CustomLayerSet.
                effectCameratr.WalkChildren(effectCameratr.gameObject, (obj) =>
                {
                    if (obj.GetComponent<Renderer>() && obj.GetComponent<CustomLayerSet>() == null)
                    {
                        obj.layer = effect.layer;
                    }
                });
                // A duration of 0 or less leaves the effect's own lifetime.
                if (effect.duration > 0)
                {
                    effectCameratr.SetLifeTime(effect.duration);
                }
            }
            HitEffectSound(effect, fromAttack);
        }
        #endregion
        #endregion
        if (m_buffController.ReflexHurtPercentage > 0f || m_buffController.ReflexHurtAdd > 0)
        {
            // Reflected damage is computed from the hp lost. For example, hp 1000 dropping to 880
            // loses 120; with a percentage of 0.5 and an add of 10, the attacker loses 70. No
            // reflection happens when the attacker is not a RoleBase.
            var reflexHp = oldHpValue - Data.hp;


            reflexHp *= m_buffController.ReflexHurtPercentage;
            reflexHp += m_buffController.ReflexHurtAdd;
            if (role != null) role.HpWithoutStatus(reflexHp, this, true);
        }
        if (IsDie)
        {
            m_buffController.RemoveAllBuff();
        }
        #endregion

        // && binds before ||, so steel body always counts as armour. Normal armour (realArmor, or
        // a positive hitRecover) only counts while the role is not frozen.
        bool isArmor = !realIsFreeze && (realArmor || hitRecover > 0f) || realSteelBody;

        bool notHitArnor = !IsDie && isArmor;


        // An armoured living role keeps the damage and effects, but skips shake, push, stun and
        // animation changes.
        if (!IsDie && notHitArnor)
        {
            getHitResult.isArmor = true;
            return getHitResult;
        }

        #region 变量赋值及修改 转至 Hurt
        // Repel direction comes from the attacker's facing. It is only taken when the attacker is
        // a RoleBase, because the 'as' cast can give null.
        if (role != null) HurtRepelDir = role.Face;
        #region 受击抖动开
        if (shakeRole)
        {
            HurtShake();
        }
        #endregion
        #region 受击震屏

        ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);

        #endregion

        #endregion

        #region 变量及配置

        // Only the vertical part of pushForce drives this role. The horizontal part is used only
        // to estimate travel distance.
        float pushUpForce = 0;
        bool isButton2 = false;
        stunTime2 = 0f;
        pushUpForce = hit.pushForce.Value.y;
        // If the role is already in an air hit animation, it counts as still airborne (isButton2).
        // If it is in a knock back animation, it counts as being juggled (isJuggleAir).
        if ((!string.IsNullOrEmpty(currentHitAnimation) && (currentHitAnimation == currentAirAnimation)) ||
            currentHitAnimation == "AirHit1" || currentHitAnimation == "AirHit2" || currentHitAnimation == "AirHit2")
        {
            isButton2 = true;
        }
        else if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "KnockBack2" || currentHitAnimation == "KnockBack2")
        {
            isJuggleAir = true;
        }
        #endregion

        #region 特效
        // With realCannotAddForce, no upward push is applied.
        if (realCannotAddForce || notHitArnor)
        {
            pushUpForce = 0;
        }

        if (isHurtAir || pushUpForce > 0 || isJuggleAir || isButton2)
        {
            if (pushUpForce > 0)
            {
                // Each juggle hit loses 20% of the base lift, with a floor at 20%. For a lift of
                // 10, hits 0 to 4 give 10, 8, 6, 4 and 2, and every later hit gives 2.
                pushUpForce = hit.pushForce.Value.y - hit.pushForce.Value.y * airJuggleHits * 0.2f;
                pushUpForce = Mathf.Max(hit.pushForce.Value.y * 0.2f, pushUpForce);
                ++airJuggleHits;
            }
            hitAirTime = 0;
            hitAirUpTime = 0;
            if (hit.pushForce.Type == ForceMode.Force)
            {
                // The air time estimate depends on the force mode. resetPreviousYPush ignores the
                // current vertical velocity; otherwise that velocity is included. hitAirUpTime
                // receives the rise time.
                hitAirTime = GetAirTimeByForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, pushUpForce, Physics2D.gravity.y, hit.pushForce.Duration, m_rig_gravityScale, out hitAirUpTime);
            }
            else if (hit.pushForce.Type == ForceMode.Impulse)
            {
                hitAirTime = GetAirTimeByImpulseForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, pushUpForce, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            }
            else if (hit.pushForce.Type == ForceMode.VelocityChange)
            {
                hitAirTime = GetAirTimeByVelocity(hit.resetPreviousYPush ? pushUpForce : (m_rigidbody2d.velocity.y + pushUpForce), Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            }
            if (!realCannotAddForce && !notHitArnor)
            {
                // If a knock back would barely lift the role, an impulse of v·g·scale·mass is
                // added, which gives a speed of v·g·scale. Under gravity g·scale, that speed peaks
                // after v seconds, so the rise time becomes v and the air time grows by 2v. With g
                // 9.81 and scale 1, v is about 0.32 s.
                if (hitAirUpTime <= 0.1f && isUpWill)
                {
                    com.ootii.Physics.Force forceUpWill = com.ootii.Physics.Force.Allocate();
                    forceUpWill.Type = ForceMode.Impulse;
                    float absGravityY = Mathf.Abs(Physics2D.gravity.y);
                    var v = Mathf.Sqrt(1 / (absGravityY * m_rig_gravityScale));
                    forceUpWill.Value.y = v * absGravityY * m_rig_gravityScale * m_rigidbody2d.mass;
                    forceUpWill.Value.x = 0;
                    AddForce(forceUpWill, false);
                    com.ootii.Physics.Force.Release(forceUpWill);
                    hitAirUpTime = v;
                    hitAirTime += hitAirUpTime * 2;
                }
            }
            //修正受击动作  force为0时，也应受到击退动作
            if (isJuggleAir)
            {
                HitAnimation = currentHitAnimation;
            }

            // The horizontal travel over the air time is estimated per force mode. For example, an
            // impulse x of 300 on mass 100 gives 3 units/s; over 0.6 s that is 1.8, which is more
            // than 1, so KnockBack1 is chosen.
            if (!realCannotAddForce && hitAirUpTime > 0.1f && !notHitArnor)
            {
                float hitAirForceX = 0;
                if (hit.pushForce.Type == ForceMode.Force)//Force
                {
                    if (hit.resetPreviousXPush)
                    {
                        hitAirForceX = hitAirTime + 0.5f * hit.pushForce.Value.x / m_rigidbody2d.mass * hitAirTime;
                    }
                    else
                    {
                        hitAirForceX = m_rigidbody2d.velocity.x * hitAirTime + 0.5f * hit.pushForce.Value.x / m_rigidbody2d.mass * hitAirTime;
                    }
                }
                else if (hit.pushForce.Type == ForceMode.Impulse) //Impulse
                {
                    if (hit.resetPreviousXPush)
                    {
                        hitAirForceX = hit.pushForce.Value.x / m_rigidbody2d.mass * hitAirTime;
                    }
                    else
                    {
                        hitAirForceX = (m_rigidbody2d.velocity.x + hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                }
                else if (hit.pushForce.Type == ForceMode.VelocityChange) //Velocity
                {
                    if (hit.resetPreviousXPush)
                    {
                        hitAirForceX = hit.pushForce.Value.x * hitAirTime;
                    }
                    else
                    {
                        hitAirForceX = (m_rigidbody2d.velocity.x + hit.pushForce.Value.x) * hitAirTime;
                    }
                }
                if (Mathf.Abs(hitAirForceX) > 1f) HitAnimation = "KnockBack1";
                // Ground hit animations, or no animation, become AirHit1 or AirHit2 by strength
                // when no air animation is running. If one is running, that animation continues.
                if (HitAnimation == "Hit1" || HitAnimation == "Hit2" ||
                    HitAnimation == "Hit2" || string.IsNullOrEmpty(HitAnimation))
                {
                    if (string.IsNullOrEmpty(currentAirAnimation))
                    {
                        if (hit.hitStrength == Enum.HitStrengh.Light)
                        {
                            HitAnimation = "AirHit1";
                        }
                        else if (hit.hitStrength == Enum.HitStrengh.Medium)
                        {
                            HitAnimation = "AirHit2";
                        }
                        else if (hit.hitStrength == Enum.HitStrengh.Heavy)
                        {
                            HitAnimation = "AirHit2";
                        }
                        currentHitAnimationSpeed = Mathf.Infinity;
                    }
                    else
                    {
                        HitAnimation = currentAirAnimation;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(currentAirAnimation))
                    {
                        if (isUpWill) currentHitAnimationSpeed = Mathf.Infinity;
                    }
                    else
                    {
                        HitAnimation = currentAirAnimation;
                    }
                }
            }
            else
            {
                // With too little lift for travel, the running air animation is kept if there is
                // one.
                if (string.IsNullOrEmpty(currentAirAnimation))
                {
                    currentHitAnimationSpeed = Mathf.Infinity;
                }
                else
                {
                    HitAnimation = currentAirAnimation;
                }
            }
            if (!realCannotAddForce && !notHitArnor)
            {
                // While the role stays airborne, it can be held up only within maxAirJuggleHitTime
                // of the first such hit (airJuggleHitTime), and only when hit.isAirForce is set.
                // This uses the same upward impulse, with the Y reset flag passed.
                if (!string.IsNullOrEmpty(currentAirAnimation) && HitAnimation == currentAirAnimation ||
                        isJuggleAir)
                {
                    {
                        if (isInGround == false)
                        {
                            if (airJuggleHitTime <= 0f)
                            {
                                airJuggleHitTime = Time.fixedTime;
                            }
                            if (Time.fixedTime - airJuggleHitTime < maxAirJuggleHitTime && hit.isAirForce)
                            {
                                com.ootii.Physics.Force forceUpWill = com.ootii.Physics.Force.Allocate();
                                forceUpWill.Type = ForceMode.Impulse;
                                float absGravityY = Mathf.Abs(Physics2D.gravity.y);
                                var v = Mathf.Sqrt(1 / (absGravityY * m_rig_gravityScale));
                                forceUpWill.Value.y = v * absGravityY * m_rig_gravityScale * m_rigidbody2d.mass;
                                forceUpWill.Value.x = 0;
                                AddForce(forceUpWill, false, true, false);
                                com.ootii.Physics.Force.Release(forceUpWill);
                            }
                        }
                    }
                }
            }
            // An empty animation on the ground falls back to Hit1 at normal speed.
            if (string.IsNullOrEmpty(HitAnimation) && isInGround)
            {
                if (string.IsNullOrEmpty(HitAnimation)) HitAnimation = "Hit1";
                currentHitAnimationSpeed = 1f;
            }
            else if (HitAnimation == "AirHit1" || HitAnimation == "AirHit2" ||
                    HitAnimation == "AirHit2" || HitAnimation == "KnockBack1" || HitAnimation == "KnockBack2" ||
                     HitAnimation == "KnockBack2" || HitAnimation == currentAirAnimation)
            {
                // Air and knock back animations stun for the estimated air time plus 0.5 s.
                stunTime2 = hitAirTime + 0.5f;
                if (!isHurtAir) isHurtAir = true;
            }
            else
            {
                // Any other animation cancels the upward push.
                pushUpForce = 0;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(HitAnimation)) HitAnimation = "Hit1";
            currentHitAnimationSpeed = 1f;
        }


        if (!realCannotAddForce && !notHitArnor)
        {
            //添加受击 冲锋力
            com.ootii.Physics.Force newForce = CloneObject.Clone(hit.pushForce) as com.ootii.Physics.Force;
            newForce.Value = new Vector3(0, pushUpForce);
            AddForce(newForce, hit.resetPreviousXPush, hit.resetPreviousYPush, hit.resetPreviousZPush);
        }
        #region 动作判断
        isHurtKnockDown = HitAnimation == "KnockDown1" || HitAnimation == "KnockDown2" || HitAnimation == "KnockDown2";
        isHurtKnockBack = HitAnimation == "KnockBack1" || HitAnimation == "KnockBack2" || HitAnimation == "KnockBack2";
        if (isHurtKnockDown)
        {
            // A knock down has no timed recovery from this value.
            currentHitStunTime = Mathf.Infinity;
        }
        #endregion

        if (!realCannotAddForce && !notHitArnor)
        {
            // While idling, running or backing, the role's own move speed is removed from the
            // velocity when both have the same sign, and the result is clamped to 0. For example,
            // a velocity x of 5 with a move x of 3 gives 2, while a move x of 6 gives 0.
            if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
            {
                Vector3 newVelocity = (Vector3)m_rigidbody2d.velocity;
                if (moveVelocity.x > 0f && newVelocity.x > 0f)
                {
                    if (moveVelocity.x > newVelocity.x)
                    {
                        newVelocity.x = 0;
                    }
                    else
                    {
                        newVelocity.x -= moveVelocity.x;
                    }
                }
                else if (moveVelocity.x < 0f && newVelocity.x < 0f)
                {
                    if (moveVelocity.x < newVelocity.x)
                    {
                        newVelocity.x = 0;
                    }
                    else
                    {
                        newVelocity.x -= moveVelocity.x;
                    }
                }
                m_rigidbody2d.velocity = newVelocity;
            }
        }
        // A dead armoured role takes no air, juggle or knock reaction.
        if (IsDie && isArmor)
        {
            isHurtAir = false;
            pushUpForce = 0;
            isJuggleAir = false;
            isHurtKnockBack = false;
            isHurtKnockDown = false;
            isButton2 = false;
        }
        if (!IsDie || isHurtAir || isHurtKnockDown || isHurtKnockBack)
        {
            getHitResult.isAirHit = isHurtAir;
            if (isJuggleAir || isButton2)
            {
                // Juggled hits, or roles that cannot change animation, only extend stunTime1 (0.6
                // s without an effect). They set the hit animation only when none is in progress.
                stunTime1 = Mathf.Max(effect == null ? 0.6f : effect.freezingTime, stunTime1);
                if (!doHitAnimation) currentHitAnimation = HitAnimation;
            }
            else if (m_buffController.isCannotChangeAnimHit || realCannotChangeAnim)
            {
                stunTime1 = Mathf.Max(effect == null ? 0.6f : effect.freezingTime, stunTime1);
                if (!doHitAnimation) currentHitAnimation = HitAnimation;
            }
            else if (!notHitArnor)
            {
                if (!isHurtKnockBack && !isHurtKnockDown)
                {
                    // True when the role is alive or the hit is an air hit.
                    var canStatus = !IsDie || (isHurtAir || (IsDie && isHurtAir && !isInGround));
                    if (canStatus)
                    {
                        // An air hit whose animation state does not exist falls back to Hit1.
                        if (!IsExistStatus(HitAnimation) && isHurtAir)
                        {
                            HitAnimation = "Hit1";
                        }
                        CancelAIInvoke();
                        if (IsAttackAniIng)
                        {
                            IsCut = true;
                        }
                        if (IsASetAttack)
                        {
                            IsASetAttack = false;
                            ASetNum = 0;
                        }
                        BreakeSkillAndAttack();
                        // A paused animator is restarted only when the state actually changes.
                        if (animator.speed == 0 && curretStuts != HitAnimation)
                        {
                            SetAnimationSpeed(1.0f);
                        }
                        SetStutus(HitAnimation);
                        BackLongPress();

                        stunTime1 = Mathf.Max(effect == null ? 0.6f : effect.freezingTime, stunTime1);
                        IsHurt = true;
                        currentHitAnimation = HitAnimation;
                        doHitAnimation = true;
                        getHitResult.isPlayAnimation = true;
                    }
                    else
                    {
                        if (IsDie)
                        {
                            DeathAction();
                            getHitResult.isPlayAnimation = true;
                        }
                    }
                }
                else
                {
                    if (isHurtKnockBack || isHurtKnockDown)
                    {
                        // Boss roles are not put into knock back or knock down states; they only
                        // run the death action when dead.
                        if (!IsBoss)
                        {
                            if (!IsInDie)
                            {
                                CancelAIInvoke();
                                moveVelocity = Vector2.zero;
                                SetAnimationSpeed(1.0f);
                                var ex = IsExistStatus(HitAnimation);
                                if (!ex)
                                {
                                    HitAnimation = "Hit1";
                                }
                            }
                            SetStatusNow(HitAnimation);
                            BreakeSkillAndAttack();
                            stunTime1 = Mathf.Max(effect == null ? 0.8f : effect.freezingTime, stunTime1);
                            currentHitAnimation = HitAnimation;
                            doHitAnimation = true;
                            BackLongPress();
                            getHitResult.isPlayAnimation = true;
                        }
                        else if (IsDie)
                        {
                            DeathAction();
                            getHitResult.isPlayAnimation = true;
                        }
                    }
                    else if (IsDie)
                    {
                        DeathAction();
                        getHitResult.isPlayAnimation = true;
                    }
                }
            }
        }
        else
        {
            if (IsDie)
            {
                DeathAction();
                getHitResult.isPlayAnimation = true;
            }
        }

        // A very large stun value for a dead role.
        if (IsDie)
        {
            stunTime1 = 99999f;
        }
        #endregion
        return getHitResult;
    }
}
