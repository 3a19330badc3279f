/*
 * Runs an enemy that blows itself up. A countdown in FixedUpdate, the SkillTest trigger touching a
 * friend or player hurt box, and the death path in PlayDiedAnimation all switch the enemy to the
 * Skill1 state and set isBoom. The NormallAttack coroutine waits for the current animation to
 * finish, then sets hp to zero and calls HpZero, which marks the enemy dead, removes its buffs and
 * starts OnDie. GetHit does most of the work for each hit. It rolls attached buffs, applies
 * damage, spawns the hit effect and reflects damage. It then works out a push force with juggle
 * decay and an estimated air time, and picks the hit, knockback or death reaction. ResetInit puts
 * the countdown fields back to their declared defaults before the base reset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using com.ootii.Cameras;
using com.ootii.Input;
using com.ootii.Physics;
using Battle;
using Battle.Enum;
using Effect;
using System.Collections;

/// <summary>
/// 自爆怪
/// </summary>
public class SuicideBlastEnemy : RoleBase
{
    /// <summary>自爆时硬直时间</summary>
    public const float hitExplosionTime = 0.66f;

    /// <summary>自爆倒计时</summary>
    protected float currentBlastDelayTime = 0;
    /// <summary>激活时自爆倒计时</summary>
    public float blastDelayTime = 5;
    /// <summary>被打时自爆倒计时</summary>
    public float hitBlastDelayTime = 0;
    /// <summary>是否在自爆</summary>
    protected bool isBoom = false;
    /// <summary>
    /// 初始化值
    /// </summary>
    protected override void ResetInit()
    {
        // The values match the field initializers, so a reused enemy starts its countdown from
        // zero again with a 5 s delay.
        currentBlastDelayTime = 0;
        blastDelayTime = 5;
        hitBlastDelayTime = 0;
        isBoom = false;
        base.ResetInit();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void ResetAI()
    {
        // An enemy in Wudi with Normal idle only removes these two handlers and keeps its AI data
        // unchanged.
        if (AI == AIState.Wudi && AIIdle == AIIdleType.Normal)
        {
            aiManager.onChangeStatus -= OnChangeAction;
            aiManager.isAttacking -= IsAttacking;
            return;
        }
        aiManager.SetData(AIAtkType.BoarForward, AIIdle);
        // The handlers are assigned with =, which replaces any other handlers already on these
        // delegates instead of adding to them.
        aiManager.onChangeStatus = OnChangeAction;
        aiManager.isAttacking = IsAttacking;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // The countdown advances only after the fight has started. With blastDelayTime 5 and a
        // 0.02 s fixed step, it runs out after 250 steps.
        if (GameInfo.isStartFight) currentBlastDelayTime += Time.fixedDeltaTime;
        // Nothing resets currentBlastDelayTime after it runs out, so bomb runs again on every
        // physics step until IsDie becomes true.
        if (blastDelayTime - currentBlastDelayTime <= 0 && !IsDie)
        {
            bomb();
        }
    }

    /// <summary>
    /// 自爆
    /// </summary>
    public override void bomb()
    {
        // The enemy becomes invincible and its AI stops, so nothing interrupts the blast
        // animation. isBoom then makes NormallAttack kill the enemy when the animation ends.
        invincible = true;
        aiM.isOpen = false;
        SetStutus(FightStatusAction.Skill1, 0);
        isBoom = true;
    }

    protected override IEnumerator NormallAttack()
    {
        // When the blast skill plays, the blood track is shown, the shadow is hidden, the enemy is
        // made skill-invincible and the AI is switched off.
        if (curretStuts == FightStatusAction.Skill1)
        {
            if (bloodTrack != null) bloodTrack.SetEnabled(true);
            if (shadowTr != null) shadowTr.gameObject.SetActive(false);
            skillInvincible = true;
            aiM.isOpen = false;
        }
        // The 0.2 s wait gives the animator time to enter the new state before its progress is
        // read.
        yield return new WaitForSeconds(0.2f);
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Polls layer 0 each frame until normalizedTime reaches 1, meaning one full play of the
        // current state.
        while (stateInfo.normalizedTime < 1)
        {
            yield return null;
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        }
        // Only the blast, whether in Skill1 or flagged by isBoom, ends in death; any other attack
        // goes straight to EndAnimation.
        if (curretStuts == FightStatusAction.Skill1 || isBoom == true)
        {
            _data.hp = 0;
            HpZero();
        }
        EndAnimation();
    }

    protected override void EndAnimation()
    {
        base.EndAnimation();
    }

    /// <summary>
    /// Returns at once if already dead, so OnDie starts only once. A force call kills the enemy
    /// whatever its hp.
    /// </summary>
    public override void HpZero(bool force = false)
    {
        if (IsDie)
            return;
        if (_data.hp <= 0 || force)
        {
            _data.hp = 0;
            IsDie = true;
            StopAnimator();
            m_buffController.RemoveAllBuff();
            StartCoroutine(OnDie());
        }
    }

    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        // base.InitData must fill Data first. The enemy's attack is always its Skill1 entry, which
        // is the blast.
        curAtk = Data.skills[skillType.Skill1];
    }

    /// <summary>
    /// 受到攻击
    /// </summary>
    /// <param name="fromAttack">发起者</param>
    /// <param name="data">数据</param>
    /// <param name="position">事件发生的坐标</param>
    /// <param name="rotation"></param>
    /// <returns></returns>
    public override GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        GetHitResult getHitResult = new GetHitResult();
        // Invincible, dying or disabled enemies ignore the hit, and isHit stays at its default.
        if (realInvincible || IsInDie || !isActiveAndEnabled)
        {
            return getHitResult;
        }

        bool isArmor = false;

        getHitResult.isHit = true;
        Battle.Hit hit = (Battle.Hit)data;

        // A test-only hit reports a hit but applies no damage, buffs or reaction.
        if (hit.hitType == HitType.OnlyTestHit)
        {
            return getHitResult;
        }
        Battle.BattleStageObject from = (Battle.BattleStageObject)fromAttack;

        //受击后添加的buff
        if (!string.IsNullOrEmpty(hit.buffId))
        {
            // buffId is a comma-separated list of indexes into the attacker's skill buff list. For
            // example, "0,2" against a list of two buffs rolls index 0 against its ratio and skips
            // index 2, which is past the end. int.Parse throws on entries that are not numbers.
            string[] values = hit.buffId.ToArray(',');
            for (int i = 0, max = values.Length; i < max; i++)
            {
                SkillData somesSkill = from.Data.GetSkill(int.Parse(hit.id));
                if (int.Parse(values[i]) <= somesSkill.us.UserSkillBuffs.Count - 1)
                {
                    User_skill_buff somesAdditionalBuff = somesSkill.us.UserSkillBuffs[int.Parse(values[i])];
                    if (UnityEngine.Random.value < somesAdditionalBuff.BaseSkillBuff.ratio)
                    {
                        m_buffController.AddBuff(Data.eid, from, somesAdditionalBuff, null, null);
                    }
                }
            }
        }

        HurtVo hurtVo = GetHurt(from.Data, from.m_buffController, hit);
        if (hurtVo == null || hurtVo.miss)
        {
            SetUIBloodHurt(0, GameInfo.HurtType.Miss);
            return getHitResult;
        }
        bool isAirHit = false;
        bool isKnockDown = false;
        bool isKnockBack = false;
        bool isInKnockBackHit = false;
        bool isInAirHit = false;
        float pushY = 0;
        string hitAni = string.Empty;
        // Knockback hits use KnockBack1 for Light and KnockBack2 for Medium or Heavy. Grounded
        // hits choose Crumple, then KnockDown, then Hit1 or Hit2. Airborne hits use KnockBack2 for
        // Crumple and AirHit1 or AirHit2 otherwise. A strength outside these cases leaves hitAni
        // empty, and later steps fill it in.
        if (hit.hitAnimation == HitAnimation.KnockBack)
        {
            if (hit.hitStrength == HitStrengh.Light)
            {
                hitAni = "KnockBack1";
            }
            else if (hit.hitStrength == HitStrengh.Medium)
            {
                hitAni = "KnockBack2";
            }
            else if (hit.hitStrength == HitStrengh.Heavy)
            {
                hitAni = "KnockBack2";
            }
            isKnockBack = true;
            isAirHit = true;
        }
        else if (isInGround)
        {
            if (hit.hitStrength == HitStrengh.Crumple)
            {
                hitAni = "KnockBack2";
            }
            else if (hit.hitAnimation == HitAnimation.KnockDown)
            {
                if (hit.hitStrength == HitStrengh.Light)
                {
                    hitAni = "KnockDown1";
                }
                else if (hit.hitStrength == HitStrengh.Medium)
                {
                    hitAni = "KnockDown2";
                }
                else if (hit.hitStrength == HitStrengh.Heavy)
                {
                    hitAni = "KnockDown2";
                }
                isKnockDown = true;
            }
            else if (hit.hitStrength == HitStrengh.Light)
            {
                hitAni = "Hit1";
            }
            else if (hit.hitStrength == HitStrengh.Medium)
            {
                hitAni = "Hit2";
            }
            else if (hit.hitStrength == HitStrengh.Heavy)
            {
                hitAni = "Hit2";
            }
        }
        else
        {
            if (hit.hitStrength == HitStrengh.Crumple)
            {
                hitAni = "KnockBack2";
            }
            else if (hit.hitStrength == HitStrengh.Light)
            {
                hitAni = "AirHit1";
            }
            else if (hit.hitStrength == HitStrengh.Medium)
            {
                hitAni = "AirHit2";
            }
            else if (hit.hitStrength == HitStrengh.Heavy)
            {
                hitAni = "AirHit2";
            }
            isAirHit = true;
        }
        Battle.Commom.HitEffectOptions hitEffect = defaultHitParticle != null ? Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
        // A hit that overrides effects picks only from its own list, and an empty or null list
        // means no effect. Otherwise the enemy's default list is used, with the same empty guard.
        if (hit.overrideHitEffects)
        {
            hitEffect = hit.hitEffects != null && hit.hitEffects.Length > 0 ? Util.Random.GetRandom(hit.hitEffects) : null;
        }
        else
        {
            hitEffect = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
        }

        RoleBase owner = fromAttack as RoleBase;
        bool isShake = true;
        // hp is recorded before Hurt so that the reflect step can measure the damage actually
        // taken.
        float beforeHp = Data.hp;
        Hurt(hurtVo, owner);

        // Only roles of type "enemy" add to the combo counter.
        if (_data.type == "enemy")
        {
            // 连击数叠加
            if (InGameComboManager.IsValid())
            {
                InGameComboManager.I.SetCombo();
            }
        }

        if (hitEffect != null)
        {
            if (hitEffect.hitParticleVo.hasData)
            {
                BaseISingleton<Effect.EffectManager>.I.RegisterAssetPool(hitEffect.hitParticleVo);

                Vector3 effectPosition = Vector3.zero;
                if (hitEffect.effectbasedUpon == EffectBodyBones.Bottom)
                {
                    effectPosition = m_transform.position;
                }
                else if (hitEffect.effectbasedUpon == EffectBodyBones.Center)
                {
                    effectPosition = ActorCenter;
                }
                else if (hitEffect.effectbasedUpon == EffectBodyBones.Black)
                {
                    effectPosition = new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
                }
                effectPosition = effectPosition + m_transform.TransformVector(hitEffect.effectOffset);
                var e = EffManagers.Create2dEffect(hitEffect.hitParticleVo.id, m_transform, effectPosition, m_transform.rotation, true, true);
                BaseISingleton<Battle.FixedMirrorManager>.I.CheckFixedOwnerEffect(from.m_gameObject, e.gameObject);
                e.WalkChildren(e.gameObject, (obj) =>
                {
                    if (obj.GetComponent<UnityEngine.Renderer>() && obj.GetComponent<CustomLayerSet>() == null)
                        obj.layer = hitEffect.layer;
                });
                // A positive duration sets the effect's lifetime; zero or less leaves the lifetime
                // as created.
                if (hitEffect.duration > 0)
                {
                    e.SetLifeTime(hitEffect.duration);
                }
            }
            HitEffectSound(hitEffect, fromAttack);
        }
        // Reflected damage is the hp lost times ReflexHurtPercentage, plus ReflexHurtAdd. For
        // example, 100 hp falling to 70 with 0.5 and 5 deals 30 × 0.5 + 5 = 20 to the attacker.
        if (m_buffController.ReflexHurtPercentage > 0 || m_buffController.ReflexHurtAdd > 0)
        {
            float hurtDp = beforeHp - Data.hp;
            hurtDp *= m_buffController.ReflexHurtPercentage;
            hurtDp += m_buffController.ReflexHurtAdd;
            (from as RoleBase).HpWithoutStatus(hurtDp, this, true);
        }
        if (IsDie)
        {
            m_buffController.RemoveAllBuff();
        }
        // A living enemy that is armored, still has hitRecover or has a steel body returns here
        // with isArmor set, so it takes no push, shake or animation.
        isArmor = !IsDie && (realArmor || hitRecover > 0 || realSteelBody);
        if (!IsDie && isArmor)
        {
            getHitResult.isArmor = true;
            return getHitResult;
        }

        HurtRepelDir = owner.Face;
        if (isShake)
        {
            HurtShake();
        }
        ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
        stunTime2 = 0;
        pushY = hit.pushForce.Value.y;

        // && binds tighter than ||, so this is true for a non-empty current air animation, or for
        // either AirHit name.
        if (!string.IsNullOrEmpty(currentHitAnimation) && currentHitAnimation == currentAirAnimation
            || currentHitAnimation == "AirHit1" || currentHitAnimation == "AirHit2" || currentHitAnimation == "AirHit2")
        {
            isInAirHit = true;
        }
        else if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "KnockBack2" || currentHitAnimation == "KnockBack2")
        {
            isInKnockBackHit = true;
        }
        // No vertical push is applied when forces are blocked or a blast hit delay is running.
        if (realCannotAddForce || hitBlastDelayTime > 0 || isArmor)
        {
            pushY = 0;
        }
        // The vertical push decays by 20% for each earlier juggle hit, with a floor of 20%. For y
        // = 10, two earlier hits give 10 − 4 = 6. After five hits the formula reaches 0, and the
        // floor raises it to 2.
        if (isAirHit || pushY > 0 || isInKnockBackHit || isInAirHit)
        {
            if (pushY > 0)
            {
                pushY = hit.pushForce.Value.y - hit.pushForce.Value.y * airJuggleHits * 0.2f;
                pushY = Mathf.Max(hit.pushForce.Value.y * 0.2f, pushY);
                airJuggleHits++;
            }
            hitAirTime = 0;
            hitAirUpTime = 0;
            // The predicted air time depends on the force mode. When resetPreviousYPush is set,
            // the calculation starts from zero vertical speed; otherwise it starts from the
            // current vertical speed.
            if (hit.pushForce.Type == ForceMode.Force)
            {
                hitAirTime = GetAirTimeByForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, pushY, Physics2D.gravity.y, hit.pushForce.Duration, m_rig_gravityScale, out hitAirUpTime);
            }
            else if (hit.pushForce.Type == ForceMode.Impulse)
            {
                hitAirTime = GetAirTimeByImpulseForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, pushY, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            }
            else if (hit.pushForce.Type == ForceMode.VelocityChange)
            {
                hitAirTime = GetAirTimeByVelocity(hit.resetPreviousYPush ? pushY : m_rigidbody2d.velocity.y + pushY, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            }
            // A knockback that would barely leave the ground gets an extra upward impulse. Its
            // speed change is sqrt(g × gravityScale), and time = 1/sqrt(g × gravityScale) is how
            // long the rise takes. With g 9.81 and scale 3, time ≈ 0.184 s and speed ≈ 5.42, and
            // the air time grows by twice the rise.
            if (!realCannotAddForce && hitBlastDelayTime <= 0 && !isArmor && hitAirUpTime <= 0.1f && isKnockBack)
            {
                Force pushForce = Force.Allocate();
                pushForce.Type = ForceMode.Impulse;

                float gravity2 = Mathf.Abs(Physics2D.gravity.y);
                float time = Mathf.Sqrt(1 / (gravity2 * m_rig_gravityScale));
                pushForce.Value.y = time * gravity2 * m_rig_gravityScale * m_rigidbody2d.mass;

                AddForce(pushForce, false, false, false);

                Force.Release(pushForce);
                hitAirUpTime = time;
                hitAirTime = hitAirTime + hitAirUpTime * 2;
            }
            if (isInKnockBackHit)
            {
                hitAni = currentHitAnimation;
            }
            // Estimates how far the push carries the enemy sideways during the air time. A
            // distance of more than 1 unit turns the reaction into KnockBack1.
            if (!realCannotAddForce && hitAirUpTime > 0.1f && hitBlastDelayTime <= 0 && !isArmor)
            {
                float pushX = 0;
                if (hit.pushForce.Type == ForceMode.Force)
                {
                    if (hit.resetPreviousXPush)
                    {
                        pushX = hitAirTime + 0.5f * hit.pushForce.Value.x / m_rigidbody2d.mass * hitAirTime;
                    }
                    else
                    {
                        pushX = m_rigidbody2d.velocity.x * hitAirTime + 0.5f * hit.pushForce.Value.x / m_rigidbody2d.mass * hitAirTime;
                    }
                }
                else if (hit.pushForce.Type == ForceMode.Impulse)
                {
                    if (hit.resetPreviousXPush)
                    {
                        pushX = hit.pushForce.Value.x / m_rigidbody2d.mass * hitAirTime;
                    }
                    else
                    {
                        pushX = (m_rigidbody2d.velocity.x + hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                }
                else if (hit.pushForce.Type == ForceMode.VelocityChange)
                {
                    if (hit.resetPreviousXPush)
                    {
                        pushX = hit.pushForce.Value.x * hitAirTime;
                    }
                    else
                    {
                        pushX = (m_rigidbody2d.velocity.x + hit.pushForce.Value.x) * hitAirTime;
                    }
                }
                if (Mathf.Abs(pushX) > 1)
                {
                    hitAni = "KnockBack1";
                }
                // A ground hit animation, or none at all, becomes AirHit1 or AirHit2 in the air,
                // or keeps the current air animation if one is playing. An infinite speed is
                // stored in currentHitAnimationSpeed.
                if (hitAni == "Hit1" || hitAni == "Hit2" || hitAni == "Hit2" || string.IsNullOrEmpty(hitAni))
                {
                    if (string.IsNullOrEmpty(currentAirAnimation))
                    {
                        if (hit.hitStrength == HitStrengh.Light)
                        {
                            hitAni = "AirHit1";
                        }
                        else if (hit.hitStrength == HitStrengh.Medium)
                        {
                            hitAni = "AirHit2";
                        }
                        else if (hit.hitStrength == HitStrengh.Heavy)
                        {
                            hitAni = "AirHit2";
                        }
                        currentHitAnimationSpeed = float.PositiveInfinity;
                    }
                    else
                    {
                        hitAni = currentAirAnimation;
                    }

                }
                else if (string.IsNullOrEmpty(currentAirAnimation))
                {
                    if (isKnockBack)
                    {
                        currentHitAnimationSpeed = float.PositiveInfinity;
                    }
                }
                else
                {
                    hitAni = currentAirAnimation;
                }
            }
            else if (string.IsNullOrEmpty(currentAirAnimation))
            {
                currentHitAnimationSpeed = float.PositiveInfinity;
            }
            else
            {
                hitAni = currentAirAnimation;
            }
            // While the enemy is still in the air, juggle hits within maxAirJuggleHitTime of the
            // first one add the same upward impulse again. The timer starts at the first juggle,
            // when airJuggleHitTime is still zero or below.
            if (!realCannotAddForce && hitBlastDelayTime <= 0 && !isArmor)
            {
                if (!string.IsNullOrEmpty(currentAirAnimation) && hitAni == currentAirAnimation || isInKnockBackHit)//在空中连击
                {
                    if (!isInGround)
                    {
                        if (airJuggleHitTime <= 0)
                        {
                            airJuggleHitTime = Time.fixedTime;
                        }
                        if (Time.fixedTime - airJuggleHitTime < maxAirJuggleHitTime)
                        {
                            Force airForce = Force.Allocate();
                            airForce.Type = ForceMode.Impulse;

                            float gravity = Mathf.Abs(Physics2D.gravity.y);
                            float time = Mathf.Sqrt(1 / (gravity * m_rig_gravityScale));
                            airForce.Value.y = time * gravity * m_rig_gravityScale * m_rigidbody2d.mass;

                            // The third argument fills the Y-reset slot that the final AddForce
                            // call takes from hit.resetPreviousYPush, so the impulse resets
                            // vertical motion only.
                            AddForce(airForce, false, true, false);

                            Force.Release(airForce);
                        }
                    }

                }
            }
            // The final reaction: a grounded hit with no animation gets Hit1 at normal speed. Air
            // and knockback animations stun for the air time plus 0.5 s. Any other animation
            // cancels the vertical push.
            if (string.IsNullOrEmpty(hitAni) && isInGround)
            {
                if (string.IsNullOrEmpty(hitAni))
                {
                    hitAni = "Hit1";
                }
                currentHitAnimationSpeed = 1f;
            }
            else if (hitAni == "AirHit1" || hitAni == "AirHit2" || hitAni == "AirHit2" || hitAni == "KnockBack1"
                || hitAni == "KnockBack2" || hitAni == "KnockBack2" || hitAni == currentAirAnimation)
            {
                stunTime2 = hitAirTime + 0.5f;
                if (!isAirHit)
                    isAirHit = true;
            }
            else
            {
                pushY = 0;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(hitAni))
            {
                hitAni = "Hit1";
            }
            currentHitAnimationSpeed = 1f;
        }
        if (!realCannotAddForce && !isArmor)
        {
            // The hit's Force is cloned, so that replacing Y with the decayed pushY leaves the
            // shared hit data unchanged.
            Force pushForce = CloneObject.Clone(hit.pushForce) as Force;
            pushForce.Value = new Vector3(pushForce.Value.x, pushY);
            AddForce(pushForce, hit.resetPreviousXPush, hit.resetPreviousYPush, hit.resetPreviousZPush);
        }


        // The flags are recomputed from the final animation, because the steps above may have
        // changed hitAni.
        isKnockDown = hitAni == "KnockDown1" || hitAni == "KnockDown2" || hitAni == "KnockDown2";
        isKnockBack = hitAni == "KnockBack1" || hitAni == "KnockBack2" || hitAni == "KnockBack2";

        if (isKnockDown)
        {
            currentHitStunTime = float.PositiveInfinity;
        }
        if (!realCannotAddForce && !isArmor)
        {
            // While idling, running or backing off, the enemy's own walking speed is taken out of
            // its velocity. For example, moveVelocity.x 3 with vel.x 5 leaves 2; with vel.x 2 it
            // leaves 0. A velocity in the opposite direction is kept.
            if (curretStuts == FightStatusAction.Idle || curretStuts == FightStatusAction.Run
                || curretStuts == FightStatusAction.Back)
            {
                Vector3 vel = m_rigidbody2d.velocity;
                if (moveVelocity.x > 0 && vel.x > 0)
                {
                    if (moveVelocity.x > vel.x)
                    {
                        vel.x = 0;
                    }
                    else
                    {
                        vel.x -= moveVelocity.x;
                    }
                }
                else if (moveVelocity.x < 0 && vel.x < 0)
                {
                    if (moveVelocity.x < vel.x)
                    {
                        vel.x = 0;
                    }
                    else
                    {
                        vel.x -= moveVelocity.x;
                    }
                }
                m_rigidbody2d.velocity = vel;
            }
        }

        if (!IsDie)
        {
            getHitResult.isAirHit = isAirHit;
            if (isInKnockBackHit || isInAirHit)
            {
                // An enemy already in a knockback or air hit only has its freeze extended. The
                // effect's freezingTime is used, or 0.6 s without an effect, and never shortens
                // the current stun.
                stunTime1 = Mathf.Max(hitEffect == null ? 0.6f : hitEffect.freezingTime, stunTime1);
                if (!doHitAnimation)
                {
                    currentHitAnimation = hitAni;
                }
            }
            else if (m_buffController.isCannotChangeAnimHit || realCannotChangeAnim)
            {

                stunTime1 = Mathf.Max(hitEffect == null ? 0.6f : hitEffect.freezingTime, stunTime1);
                if (!doHitAnimation)
                {
                    currentHitAnimation = hitAni;
                }
            }
            else if (!isArmor)
            {
                if (!isKnockBack && !isKnockDown)
                {
                    bool flag = !IsDie || isAirHit || (IsDie && isAirHit && !this.isInGround);//击飞、死亡在空中且接受伤害包括击飞、使用了可以变换场地且允许在地面受到击飞效果的和允许在空中死亡（注：允许在空中死亡用于不在地面直接变成死亡动作）。
                    if (flag)
                    {
                        // An air hit whose animation state is missing falls back to Hit1.
                        if (!IsExistStatus(hitAni))
                        {
                            if (isAirHit)
                            {
                                hitAni = FightStatusAction.Hit1;
                            }
                        }
                        CancelAIInvoke();

                        if (IsAttackAniIng)
                            IsCut = true;
                        if (IsASetAttack)
                        {
                            IsASetAttack = false;
                            ASetNum = 0;
                        }
                        BreakeSkillAndAttack();
                        // An enemy frozen at animator speed 0 gets speed 1 back, so the new hit
                        // animation can play.
                        if (this.animator.speed == 0 && this.curretStuts != hitAni)//怪物在地面被静止硬直状态下被击打时强制动画速度为1
                        {
                            SetAnimationSpeed(1f);
                        }
                        SetStutus(hitAni);
                        BackLongPress();

                        stunTime1 = Mathf.Max(hitEffect == null ? 0.6f : hitEffect.freezingTime, stunTime1);
                        IsHurt = true;
                        currentHitAnimation = hitAni;
                        doHitAnimation = true;
                        getHitResult.isPlayAnimation = true;


                        // A grounded hit that finds hitRecover depleted refills it from the role
                        // data, which gives the enemy armor for the following hits.
                        if (!isAirHit && hitRecover <= 0)
                        {
                            hitRecover = _data.hitRecover;
                        }
                    }
                    else if (IsDie)//击飞在空中
                    {
                        DeathAction();
                        getHitResult.isPlayAnimation = true;
                    }
                    else
                    {

                    }


                }
                else if (isKnockBack || isKnockDown)
                {
                    // Non-boss enemies switch state at once for knockback and knockdown, and a
                    // knockdown also makes them invincible.
                    if (!IsBoss)
                    {
                        if (!IsInDie)
                        {
                            CancelAIInvoke();
                            moveVelocity = Vector2.zero;
                            SetAnimationSpeed(1f);
                            bool isExist = IsExistStatus(hitAni);

                            if (!isExist)
                            {
                                hitAni = FightStatusAction.Hit1;
                            }

                        }
                        SetStatusNow(hitAni);
                        BreakeSkillAndAttack();
                        stunTime1 = Mathf.Max(hitEffect == null ? 0.8f : hitEffect.freezingTime, stunTime1);

                        currentHitAnimation = hitAni;
                        doHitAnimation = true;
                        BackLongPress();
                        getHitResult.isPlayAnimation = true;
                        if (isKnockDown)
                        {
                            invincible = true;
                        }


                    }
                    else if (IsDie)
                    {
                        getHitResult.isPlayAnimation = true;

                        PlayDiedAnimation(isInKnockBackHit, isInAirHit, isAirHit);

                    }
                    else
                    {

                    }


                }
                else if (IsDie)
                {
                    getHitResult.isPlayAnimation = true;

                    PlayDiedAnimation(isInKnockBackHit, isInAirHit, isAirHit);
                }
                else
                {

                }


            }
        }
        else if (IsDie)
        {
            // A dead enemy always goes through PlayDiedAnimation, which ends in the blast state.
            getHitResult.isPlayAnimation = true;

            PlayDiedAnimation(isInKnockBackHit, isInAirHit, isAirHit);
            
        }
        else
        {

        }

        if (IsDie)
        {
            // A very large stun keeps a dead enemy from acting again.
            stunTime1 = 99999;
        }

        return getHitResult;
    }
    public override GetHitResult GetHelp(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        // Help never lands on this enemy; the result keeps its default values.
        return new GetHitResult();
    }
    public override GetHitResult GetBuff(UnityEngine.Object fromAttack, object data, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
    {
        // Buffs sent this way are ignored in the same way.
        return new GetHitResult();
    }

    protected override void OnCollisionStay2D(Collision2D collision)
    {
        base.OnCollisionStay2D(collision);
    }

    public override void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other)
    {
        base.OnTriggerTestStay2D(owner, other);
        // Only the child trigger named SkillTest starts the blast. It does so when a hurt box
        // owned by a Friend or Player side touches it, after the start animation and while alive.
        // Unlike bomb, it leaves the AI running and does not make the enemy invincible.
        if (owner.gameObject.name == "SkillTest")
        {
            if (!isInStartAnimation && _data != null && !IsDie)
            {

                HurtTrigger hit = other.GetComponent<HurtTrigger>();
                if (hit != null)
                {
                    if (hit.owner)
                    {
                        if (hit.owner.m_tag == GameInfo.Side.Friend || hit.owner.m_tag == GameInfo.Side.Player)
                        {
                            SetStutus(FightStatusAction.Skill1);
                            isBoom = true;
                        }
                    }
                }
            }
        }
    }

    public void PlayDiedAnimation(bool isInKnockBackHit, bool isInAirHit, bool airHit)
    {
        // Every path here starts the blast and sets isBoom, so killing this enemy still ends in an
        // explosion.
        invincible = true;
        if (hitBlastDelayTime <= 0)
        {
            // An airborne death with no blast hit delay passes hitExplosionTime (0.66 s) as the
            // second SetStutus argument. Every other case calls SetStutus with the state alone.
            if (isInKnockBackHit || isInAirHit || (airHit || !this.isInGround))//击飞、死亡在空中且接受伤害包括击飞、使用了可以变换场地且允许在地面受到击飞效果的和允许在空中死亡（注：允许在空中死亡用于不在地面直接变成死亡动作）。
            {
                SetStutus(FightStatusAction.Skill1, hitExplosionTime);
                isBoom = true;
            }
            else
            {
                SetStutus(FightStatusAction.Skill1);
                isBoom = true;
            }
        }
        else
        {
            SetStutus(FightStatusAction.Skill1);
            isBoom = true;
        }
    }
}
