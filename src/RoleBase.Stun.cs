/*
 * Applies damage or healing to a battle role, breaks its skills and armour, estimates airborne
 * time under gravity or applied force, runs the per-step stun countdown and plays non-3D sounds
 * and particle effects driven by animator state data. ApplyStun reduces stunTime1 and stunTime2,
 * can pick a stand-up animation once the role is grounded, and hands off to ReleaseStun or
 * ReleaseFreezeStun when allStunTime reads zero or less. GetAirTimeByVelocity and
 * GetAirTimeByForce share one ground raycast when the role is airborne. GetAirTimeByImpulseForce
 * feeds GetAirTimeByVelocity. ISTestParticleEffect spawns each configured effect once its state
 * progress reaches that entry's casting time.
 */
using Spine;
using UnityEngine;
using DG.Tweening;

using Battle;
using Battle.Enum;
using Battle.Buff;
using Battle.SMBehaviour.Common;
using Effect;
using Space = Battle.Enum.Space;

public partial class RoleBase : BattleStageObject, IOnTriggerTest, IAIRole, IUIRole
{
    /// <summary>
    /// 受HP
    /// </summary>
    /// <param name="skillHurt"></param>
    /// <param name="skillHurt2"></param>
    /// <param name="isHurt"></param>
    public void HpWithoutStatus(float skillHurt, float skillHurt2, RoleBase creator, bool isHurt)
    {
        // The hurt value comes from GetHurtBuff, using the creator's data and buff controller, so
        // creator must not be null here. The same computed amount is either dealt as damage or
        // added as HP, so isHurt false heals by exactly what would have been dealt.
        var hurtVo = GetHurtBuff(creator.Data, creator.m_buffController, skillHurt, skillHurt2);
        if (isHurt)
        {
            // Unlike the single-value overload, this path starts no RedBody flash.
            Hurt(hurtVo, creator);
        }
        else
            AddHp(hurtVo.hurt);
    }

    /// <summary>
    /// 受HP
    /// </summary>
    /// <param name="hit"></param>
    /// <param name="isHurt"></param>
    public void HpWithoutStatus(float hit, RoleBase creator, bool isHurt)
    {
        
        // The raw value skips GetHurtBuff. On the damage path it is truncated to int (12.9 deals
        // 12), while the heal path passes the full float to AddHp.
        if (isHurt)
        {
            HurtVo hurt = new HurtVo();
            hurt.hurt = (int)hit;
            Hurt(hurt, creator);
        }
        else
            AddHp(hit);

        // The red flash runs after either branch, healing included, but only while the role is not
        // in its dying state.
        if (!IsInDie)
            StartCoroutine(RedBody(0));
    }

    /// <summary>
    /// Only ShakeType.Other uses the passed shakeTime and shakeDensity. The two fixed cases ignore
    /// them, and any other enum value causes no shake.
    /// </summary>
    protected void ShakeEvent(ShakeType shakeType, float shakeDensity, float shakeTime)
    {
        switch (shakeType)
        {
            case ShakeType.NormalAttack:
                {
                    CameraShake(0.1f, 0.3f);
                    break;
                }
            case ShakeType.NormalDamage:
                {
                    CameraShake(0.3f, 0.3f);
                    break;
                }
            case ShakeType.Other:
                {
                    CameraShake(shakeTime, shakeDensity);
                    break;
                }
        }
    }

    /// <summary>
    /// 強制跳出技能與攻擊的動作(不影響無敵緩衝狀況)
    /// </summary>
    protected virtual bool BreakeSkillAndAttack()
    {
        // 強制脫離盔甲裝備
        if (realSteelBody)
            return false;
        // Clears the skill armour flags here and on the buff controller together. A role with
        // realSteelBody is left untouched and gets false, so callers can tell the break was
        // refused. The role's state is not changed here.
        endAnimationNow = true;
        skillArmor = skillArmor2 = false;
        m_buffController.isSteelBody = steelBody = skillSteelBody = false;
        m_buffController.isSuperArmor = false;
        return true;
    }

    /// <summary>
    /// buff強制打斷技
    /// </summary>
    public virtual bool BuffBreakeSkillAndAttack()
    {
        // realSteelBody blocks the break even before the skill check. Otherwise the break only
        // happens when IsInSkillAndAttack is true, and then the role is forced to Idle, which
        // BreakeSkillAndAttack alone does not do.
        if (realSteelBody)
            return false;
        if (IsInSkillAndAttack())
        {
            BreakeSkillAndAttack();
            SetStatusNow("Idle");
            return true;
        }
        return false;
    }

    /// <summary>
    /// While realStopAnimation is set, the requested speed is ignored and the animator runs at
    /// 0.001 instead of exactly zero. Callers such as ReleaseStun asking for 1 get no effect until
    /// that flag clears.
    /// </summary>
    public virtual void SetAnimationSpeed(float speed)
    {
        if (realStopAnimation)
            animator.speed = 0.001f;
        else
            animator.speed = speed;
    }

    public virtual void StopAndRemoveAllForce()
    {
        // Zeroing velocity first and then releasing applied forces stops both the current motion
        // and any force that would keep pushing the body on later steps.
        m_rigidbody2d.velocity = Vector2.zero;
        ReleaseAppliedForces();
    }

    /// <summary>
    /// Returns the estimated seconds until the role lands after leaving with the given vertical
    /// velocity. airUpTime gets the rising part when velocity is positive, else 0. Example,
    /// grounded: gravity -9.81 with scale 2 gives g = -19.62, and v = 9.81 gives height 2.4525,
    /// airUpTime sqrt(2.4525*2/19.62) = 0.5 and a total of 1.0.
    /// </summary>
    public float GetAirTimeByVelocity(float velocity, float gravity, float gravityScale, out float airUpTime)
    {
        float time = 0;
        gravity = gravity * gravityScale;
        // A near-zero gravity is replaced by ±0.000001 so the divisions below stay finite. An
        // exact 0 is not greater than 0, so it becomes -0.000001.
        if (Mathf.Approximately(0, gravity))
            gravity = gravity > 0 ? 0.000001f : -0.000001f;
        airUpTime = 0;
        // Peak rise height v²/(2|g|). The minus sign makes it positive for the usual negative
        // gravity.
        float height = -Mathf.Pow(velocity, 2) / (gravity * 2f);

        if (!isInGround)
        {
            int layerMask = 1 << UnityEngine.LayerMask.NameToLayer("Ground");
            // Casts straight down from the bottom centre of the collider against the Ground layer
            // only. A miss leaves hit.distance at 0, which sends control to the fixed 2-second
            // fallback.
            RaycastHit2D hit = Physics2D.Raycast(_collider.bounds.center + Vector3.down * (_collider.bounds.size.y / 2), -transform.up, Mathf.Infinity, layerMask);
            float realHeight = height;
            if (hit.distance > 0)
            {
                realHeight = hit.distance;
                float g = Mathf.Abs(gravity);
                float h = Mathf.Abs(realHeight);
                float v0 = Mathf.Abs(velocity);
                // Fall time from height h with initial downward speed |v0|, the positive root of h
                // = v0*t + g*t²/2. Example: g 19.62, h 2.4525, v0 0 gives 9.81/19.62 = 0.5.
                time = (Mathf.Sqrt(2 * g * h + v0 * v0) - v0) / g;
                // Rising first adds the climb plus the symmetric descent back to the launch height
                // on top of the drop to the ground.
                if (velocity > 0)
                {
                    airUpTime = Mathf.Sqrt(Mathf.Abs(height) * 2f / g);
                    time = time + airUpTime * 2f;
                }
            }
            else
            {
                time = 2;
            }
        }
        else
        {
            // On the ground a zero or downward velocity means no airtime at all.
            if (velocity <= 0)
            {
                time = 0f;
            } else
            {
                airUpTime = Mathf.Sqrt(Mathf.Abs(height) * 2f / Mathf.Abs(gravity));
                time = airUpTime * 2f;
            }
        }

        return time;
    }

    /// <summary>
    /// 計算脈衝所需要花的空中時間
    /// </summary>
    /// <param name="velocity"></param>
    /// <param name="force"></param>
    /// <param name="gravity"></param>
    /// <returns></returns>       
    public float GetAirTimeByImpulseForce(float velocity, float force, float gravity, float gravityScale, out float airUpTime)
    {
        float time = 0;
        // An impulse changes velocity by force divided by mass, for example force 10 on mass 2
        // adds 5 before the ballistic estimate.
        velocity = velocity + force / m_rigidbody2d.mass;
        time = GetAirTimeByVelocity(velocity, gravity, gravityScale, out airUpTime);
        return time;
    }

    /// <summary>
    /// 計算各自force對應時間所需要花的空中時間
    /// 使用公式@@: 
    /// 1. d = v0 * t + 0.5 * (F / m + g) * t * t;
    /// 2. v = v0 + (F / m + g) * t;
    /// 3. H = ((d / t) ^ 2) / a
    /// </summary>
    /// <param name="velocity"></param>
    /// <param name="force"></param>
    /// <param name="gravity"></param>
    /// <returns></returns>       
    public float GetAirTimeByForce(float velocity, float force, float gravity, float time, float gravityScale, out float airUpTime)
    {
        // Unlike the impulse version, force acts continuously for `time` seconds alongside
        // gravity, and the result covers that window plus the flight after it. Example, grounded:
        // mass 1, force 20, gravity -10, v 0, time 0.5 gives acceleration 10, d 1.25, height
        // -1.25, result 0.5 + 2*0.5 = 1.5 and airUpTime 0.75.
        float resultTime = 0;
        //H = ((d / t) ^ 2) / a
        airUpTime = 0f;
        gravity = gravity * gravityScale;

        if (Mathf.Approximately(0, gravity))
            gravity = gravity > 0 ? 0.000001f : -0.000001f;
        // Displacement over the force window under constant acceleration F/m + g. Its sign picks
        // the falling or rising branch below.
        float d = velocity * time + 0.5f * (force / m_rigidbody2d.mass + gravity) * time * time;
        //速度
        float lastVelocity = velocity + (force / m_rigidbody2d.mass + gravity) * time;
        // Uses the velocity gained from the combined acceleration during the window. With negative
        // gravity this comes out negative, so only its absolute value is used later.
        float height = Mathf.Pow(((force / m_rigidbody2d.mass + gravity) * time), 2) / (gravity * 2f);
        if (!isInGround)
        {
            int layerMask = 1 << UnityEngine.LayerMask.NameToLayer("Ground");
            RaycastHit2D hit = Physics2D.Raycast(_collider.bounds.center + Vector3.down * (_collider.bounds.size.y / 2), -transform.up, Mathf.Infinity, layerMask);
            float realHeight = d;
            if (hit.distance > 0)
            {
                // airUpTime is only set for an upward start. It is the window plus the remaining
                // coast up if still rising at the end, or just velocity/|g| if already falling. It
                // stays 0 when lastVelocity is exactly 0.
                if (velocity > 0 && lastVelocity > 0)
                {
                    airUpTime = time + lastVelocity / -gravity;
                }
                else if (velocity > 0 && lastVelocity < 0)
                {
                    airUpTime = velocity / -gravity;
                }

                //物體往下掉
                if (d <= 0)
                {
                    float gg = Mathf.Abs(gravity);
                    float hh = Mathf.Abs(realHeight);
                    float vv0 = Mathf.Abs(lastVelocity);

                    // When the window's downward displacement already covers the ground distance,
                    // the estimate uses only the hit distance, |F|/m and the end speed.
                    if (Mathf.Abs(d) >= hit.distance)
                        resultTime = Mathf.Sqrt(2 * hit.distance / (Mathf.Abs(force) / m_rigidbody2d.mass + vv0));
                    else
                    {
                        // Otherwise the fall continues from the end of the window over the
                        // remaining gap, starting at the end speed, and the window time is added
                        // back.
                        realHeight = hit.distance - Mathf.Abs(d);
                        hh = Mathf.Abs(realHeight);
                        resultTime = (Mathf.Sqrt(2 * gg * hh + vv0 * vv0) - vv0) / gg;
                        resultTime += time;
                    }
                }
                else
                {
                    // Net rise: the role falls from the ground distance plus d, starting at the
                    // initial speed. The window and twice the rise from height are added to that.
                    realHeight += hit.distance;
                    float g = Mathf.Abs(gravity);
                    float h = Mathf.Abs(realHeight);
                    float v0 = Mathf.Abs(velocity);
                    resultTime = (Mathf.Sqrt(2 * g * h + v0 * v0) - v0) / g;
                    resultTime += time + Mathf.Sqrt(Mathf.Abs(height) * 2f / g) * 2f;
                }
            }
            else
            {
                // An airborne role with no ground below gets 0 here, unlike the 2-second fallback
                // in GetAirTimeByVelocity.
                resultTime = 0f;
            }
        }
        else
        {
            if (d <= 0f)
            {
                resultTime = 0f;
            } else
            {
                resultTime = time + Mathf.Sqrt(Mathf.Abs(height) * 2f / Mathf.Abs(gravity)) * 2f;
                // Grounded airUpTime is taken as exactly half the total, treating the flight as
                // symmetric.
                airUpTime = resultTime / 2f;
            }
        }

        return resultTime;
    }

    /// <summary>
    /// Returns false without touching any timer when no stun remains or the role is dying.
    /// Otherwise it returns true, including on the call that releases the stun. Each call lowers
    /// the timers by one Time.fixedDeltaTime.
    /// </summary>
    protected virtual bool ApplyStun()
    {
        if (allStunTime <= 0 || IsInDie)
        {
            return false;
        }

        float delayStandUpTime = 1;

        if (stunTime1 > 0)
        {
            stunTime1 -= Time.fixedDeltaTime;
            stunTime1 = Mathf.Max(0, stunTime1);
        }

        // While airborne and not yet Down, a positive stunTime2 is held at two fixed steps so it
        // cannot run out in mid-air. It only counts down once the role is grounded or Down,
        // clamped at 0.
        if (!isInGround && currentState != PossibleStates.Down)
        {
            if (stunTime2 > 0)
            {
                stunTime2 = Time.fixedDeltaTime * 2;
            }
        }
        else
        {
            if (stunTime2 > 0)
            {
                stunTime2 -= Time.fixedDeltaTime;
                stunTime2 = Mathf.Max(0, stunTime2);
            }
        }

        string standUpAni = string.Empty;

        // A stand-up is chosen only for a living, grounded role that has none queued yet. A queued
        // standUpAnimation therefore stops this block from choosing again on later calls.
        if (!IsInDie && isInGround && string.IsNullOrEmpty(standUpAnimation))
        {
            if (!IsDie)
            {
                delayStandUpTime = 0.5f;

                // Needs a recorded hit animation whose hit playback flag is off.
                if (currentHitAnimation != null && !doHitAnimation)
                {   
                    if (currentState == PossibleStates.Down)
                    {
                        // In the Down state nothing is chosen until allStunTime drops below 0.5.
                        // Example: KnockBack2 at 0.4 passes its own 0.7 check and queues StandUp2
                        // with a 0.7 delay. An unlisted hit animation falls to StandUp1 with the
                        // 0.5 delay.
                        if (allStunTime < 0.5f)
                        {
                            delayStandUpTime = 0.5f;
                            if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "FallDown1")
                            {
                                if (allStunTime < 0.5f)
                                {
                                    delayStandUpTime = 0.5f;
                                    standUpAni = "StandUp1";
                                }
                            }
                            else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "FallDown2")
                            {
                                if (allStunTime < 0.7f)
                                {
                                    delayStandUpTime = 0.7f;
                                    standUpAni = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "FallDown2")
                            {
                                if (allStunTime < 0.8f)
                                {
                                    delayStandUpTime = 0.8f;
                                    standUpAni = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown1")
                            {
                                if (allStunTime < 0.5f)
                                {
                                    delayStandUpTime = 0.5f;
                                    standUpAni = "StandUp1";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown2")
                            {
                                if (allStunTime < 0.6f)
                                {
                                    delayStandUpTime = 0.6f;
                                    standUpAni = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown2")
                            {
                                if (allStunTime < 0.7f)
                                {
                                    delayStandUpTime = 0.7f;
                                    standUpAni = "StandUp2";
                                }
                            }
                            else if (currentAirAnimation == "FallDown1")
                            {
                                if (allStunTime < 0.5f)
                                {
                                    delayStandUpTime = 0.5f;
                                    standUpAni = "StandUp1";
                                }
                            }
                            else if (currentAirAnimation == "FallDown2")
                            {
                                if (allStunTime < 0.6f)
                                {
                                    delayStandUpTime = 0.6f;
                                    standUpAni = "StandUp2";
                                }
                            }
                            else if (currentAirAnimation == "FallDown2")
                            {
                                if (allStunTime < 0.7f)
                                {
                                    delayStandUpTime = 0.7f;
                                    standUpAni = "StandUp2";
                                }
                            }
                            else
                            {
                                standUpAni = "StandUp1";
                            }
                        }
                    }
                    else
                    {
                        // Outside Down, the hit animation is matched first and then the air
                        // animation separately, so a FallDown match overrides it. Example:
                        // KnockBack1 with FallDown2 at 0.4 first gives StandUp1/0.5, then
                        // StandUp2/0.6.
                        if (currentHitAnimation == "KnockBack1")
                        {
                            if (allStunTime < 0.5f)
                            {
                                delayStandUpTime = 0.5f;
                                standUpAni = "StandUp1";
                            }
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            if (allStunTime < 0.7f)
                            {
                                delayStandUpTime = 0.7f;
                                standUpAni = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            if (allStunTime < 0.8f)
                            {
                                delayStandUpTime = 0.8f;
                                standUpAni = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown1")
                        {
                            if (allStunTime < 0.5f)
                            {
                                delayStandUpTime = 0.5f;
                                standUpAni = "StandUp1";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown2")
                        {
                            if (allStunTime < 0.6f)
                            {
                                delayStandUpTime = 0.6f;
                                standUpAni = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown2")
                        {
                            if (allStunTime < 0.7f)
                            {
                                delayStandUpTime = 0.7f;
                                standUpAni = "StandUp2";
                            }
                        }

                        if (currentAirAnimation == "FallDown1")
                        {
                            if (allStunTime < 0.5f)
                            {
                                delayStandUpTime = 0.5f;
                                standUpAni = "StandUp1";
                            }
                        }
                        else if (currentAirAnimation == "FallDown2")
                        {
                            if (allStunTime < 0.6f)
                            {
                                delayStandUpTime = 0.6f;
                                standUpAni = "StandUp2";
                            }
                        }
                        else if (currentAirAnimation == "FallDown2")
                        {
                            if (allStunTime < 0.7f)
                            {
                                delayStandUpTime = 0.7f;
                                standUpAni = "StandUp2";
                            }
                        }
                    }
                }
            }
        }

        // Switches only to a newly chosen animation that layer 0 of the animator is not already
        // playing, so repeated calls do not restart it.
        if (!string.IsNullOrEmpty(standUpAni) && standUpAnimation != standUpAni)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(standUpAni))
            {
                standUpAnimation = standUpAni;
                standUpAnimationSpeed = float.PositiveInfinity;
                standUpTime = delayStandUpTime;
                // stunTime2 is set just under the stand-up delay, 99 percent of it, so 0.7 becomes
                // 0.693.
                stunTime2 = delayStandUpTime - (delayStandUpTime * 0.01f);
                SetStatusNow(standUpAnimation);
                currentHitAnimationSpeed = 1;
                // Clearing the hit animation and queuing standUpAnimation both keep the selection
                // above from running again until a release resets them.
                currentHitAnimation = string.Empty;
            }
        }

        // allStunTime is read again after the timers were lowered above, so this is the step where
        // the stun finishes.
        if (allStunTime <= 0)
        {
            if (realIsFreeze)
            {
                // A frozen role keeps one fixed step on each timer and only has its stun fields
                // reset. Status and AI are not touched.
                stunTime1 = Time.fixedDeltaTime;
                stunTime2 = Time.fixedDeltaTime;
                ReleaseFreezeStun();
            }
            else
            {
                ReleaseStun();
            }
        }

        return true;
    }

    /// <summary>
    /// Resets every hit, air, stand-up and juggle field, returns the role to Stand and Idle, and
    /// then chooses how to resume control.
    /// </summary>
    protected virtual void ReleaseStun()
    {
        SetAnimationSpeed(1f);
        bool releaseAnimation = false;
        // Checked before standUpAnimation is cleared below, so it records whether a stand-up was
        // playing. standUpAnimation must not be null here, since Equals is called on it.
        if (!standUpAnimation.Equals(string.Empty))
        {
            releaseAnimation = true;
        }

        hitAirTime = 0;
        standUpTime = 0;
        currentFallAnimationSpeed = 1;
        standUpAnimationSpeed = 1;
        standUpAnimation = string.Empty;
        currentHitAnimation = string.Empty;
        checkAirAnimation = false;
        currentAirAnimation = string.Empty;
        skillInvincible = false;
        skillGravityScale = 1;

        doHitAnimation = false;
        airJuggleHits = 0;
        airJuggleHitTime = -1;

        currentState = PossibleStates.Stand;
        IsHurt = false;
        IsHitBack = false;
        SetStutus("Idle");

        // An attack cut by the stun is finished through AttackEnd here before the flag is cleared.
        if (IsCut)
        {
            AttackEnd();
            IsCut = false;
        }

        // After a stand-up only the AI manager, if any, is told the stand-up ended. Otherwise
        // ChangeAI is called directly.
        if (releaseAnimation)
        {
            if (aiManager != null)
                aiManager.OnEndStandUp();
        }
        else
            ChangeAI();
    }

    /// <summary>
    /// Resets the same stun fields as ReleaseStun but sets no Idle status, leaves IsCut alone and
    /// notifies no AI.
    /// </summary>
    protected void ReleaseFreezeStun()
    {
        SetAnimationSpeed(1f);
        hitAirTime = 0;
        standUpTime = 0;
        currentFallAnimationSpeed = 1;
        standUpAnimationSpeed = 1;
        standUpAnimation = string.Empty;
        currentHitAnimation = string.Empty;
        checkAirAnimation = false;
        currentAirAnimation = string.Empty;
        skillInvincible = false;
        skillGravityScale = 1;

        doHitAnimation = false;
        airJuggleHits = 0;
        airJuggleHitTime = -1;

        currentState = PossibleStates.Stand;
        IsHurt = false;
        IsHitBack = false;
    }



    #region 技能特效

    public override bool ISPlaySoundEffect(Common.SoundEffect soundEffect)
    {
        // Picks one of the configured sound names at random.
        var soundName = Util.Random.GetRandom(soundEffect.soundNames);

        // Only non-3D sounds are played here, keyed by the role's Data.name. A 3D sound plays
        // nothing, yet the method still returns true.
        if (!soundEffect.isSound3D)
        {
            InGameSoundManager.I.PlaySound(Data.name, soundName);
        }

        return true;
    }

    public override bool ISTestParticleEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestParticleEffect stateTest)
    {
        // Current progress in the animator state, compared against each entry's castingTime.
        float nowState = stateTest.StateInfoLength(animator, stateInfo);

        for (var r = 0; r < stateTest.CurrentData.data.Length; r++)
        {
            var soundData = stateTest.CurrentData.data[r];
            if (soundData == null) continue;

            // casted makes each entry spawn at most once while the flag stays set. Entries without
            // prefab data or not yet due are skipped.
            if (!soundData.casted && soundData.particleEffect.prefabVo.hasData && nowState >= soundData.castingTime)
            {
                soundData.casted = true;

                var spawnTransform = (Transform)null;
                var spawnEffectTargetTransform = (Transform)null;
                // A target is looked up if any of the spawn, position or rotation bases uses it.
                // The first non-null target with a transform wins.
                if (soundData.particleEffect.basedUpon == GameObjectBasedUpon.Target || soundData.particleEffect.baseUponPosition == GameObjectBasedUpon.Target || soundData.particleEffect.baseUponRotation == GameObjectBasedUpon.Target)
                {
                    var target = stateTest.IHit.GetSpawnTargets(soundData.particleEffect.spawnEffectTargetType);
                    if (target.Length > 0)
                    {
                        for (var t = 0; t < target.Length; t++)
                        {
                            if (target[t] != null && target[t].m_transform)
                            {
                                spawnEffectTargetTransform = target[t].m_transform;
                                break;
                            }
                        }
                    }
                }

                // With Root as the base or no target found, the effect spawns on the caster, or on
                // the named body part if a FindGameObjectMark for it is found. Otherwise it uses
                // the caster's root transform.
                if (soundData.particleEffect.basedUpon == GameObjectBasedUpon.Root || spawnEffectTargetTransform == null)
                {
                    if (string.IsNullOrEmpty(soundData.particleEffect.customBodyPart))
                        spawnTransform = stateTest.BattleStageObject.m_transform;
                    else
                    {
                        var findGameObjectMark = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(stateTest.BattleStageObject.m_gameObject, soundData.particleEffect.customBodyPart);
                        if (!findGameObjectMark)
                            spawnTransform = stateTest.BattleStageObject.m_transform;
                        else
                            spawnTransform = findGameObjectMark.transform;
                    }
                }
                else if (soundData.particleEffect.basedUpon == GameObjectBasedUpon.Target)
                {
                    if (string.IsNullOrEmpty(soundData.particleEffect.customBodyPart))
                        spawnTransform = spawnEffectTargetTransform;
                    else
                    {
                        var findGameObjectMark = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(spawnEffectTargetTransform.gameObject, soundData.particleEffect.customBodyPart);
                        if (!findGameObjectMark)
                            spawnTransform = spawnEffectTargetTransform;
                        else
                            spawnTransform = findGameObjectMark.transform;
                    }
                }

                var resultPosition = spawnTransform.position;
                // A Self offset is turned by the spawn transform's rotation and scale, a Root
                // offset by the chosen reference transform, and any other space adds it as a world
                // vector.
                if (soundData.particleEffect.positionOffSetSpace == Space.Self)
                    resultPosition += spawnTransform.TransformVector(soundData.particleEffect.positionOffSet);
                else if (soundData.particleEffect.positionOffSetSpace == Space.Root)
                {
                    var refTransform = (Transform)null;
                    if (soundData.particleEffect.baseUponPosition == GameObjectBasedUpon.Target && spawnEffectTargetTransform != null)
                        refTransform = spawnEffectTargetTransform;
                    else if (soundData.particleEffect.baseUponPosition == GameObjectBasedUpon.Root || spawnEffectTargetTransform == null)
                        refTransform = stateTest.BattleStageObject.m_transform;
                    // refTransform falls back to the caster when the position is based on Target
                    // but no target was found.
                    resultPosition += refTransform.TransformVector(soundData.particleEffect.positionOffSet);
                }
                else
                    resultPosition += soundData.particleEffect.positionOffSet;

                var resultRotation = Quaternion.identity;
                var refRotationTransform = (Transform)null;
                // Rotation stays identity unless its space is Self or Root. In that case the
                // matching transform is also kept for the 2D rotation step below.
                if (soundData.particleEffect.rotationSpace == Space.Self)
                {
                    resultRotation = spawnTransform.rotation * soundData.particleEffect.rotation;
                    refRotationTransform = spawnTransform;
                }
                else if (soundData.particleEffect.rotationSpace == Space.Root)
                {
                    var refTransform = (Transform)null;
                    if (soundData.particleEffect.baseUponRotation == GameObjectBasedUpon.Target && spawnEffectTargetTransform != null)
                        refTransform = spawnEffectTargetTransform;
                    else if (soundData.particleEffect.baseUponRotation == GameObjectBasedUpon.Root || spawnEffectTargetTransform == null)
                        refTransform = stateTest.BattleStageObject.m_transform;
                    resultRotation = refTransform.rotation * soundData.particleEffect.rotation;
                    refRotationTransform = refTransform;
                }

                var obj = (GameObject)null;
                EffectManager.I.RegisterAssetPool(soundData.particleEffect.prefabVo);
                // The hash code of the current data serves as the first key passed when creating
                // the effect.
                var effectController = EffManagers.Create2dEffect(stateTest.CurrentData.GetHashCode().ToString(), soundData.particleEffect.prefabVo.id, null, resultPosition, resultRotation, true);

                // Absolute values keep a mirrored caster's negative scale from flipping the
                // particle scale. Mirroring is left to the rotation step and FixedMirrorManager.
                var scale = m_transform.lossyScale;
                scale.x = Mathf.Abs(scale.x);
                scale.y = Mathf.Abs(scale.y);
                scale.z = Mathf.Abs(scale.z);
                effectController.SetParticleScale(scale, scale.y);

                if (refRotationTransform != null)
                    EffManagers.Process2dEffectRotation(effectController.m_Transform, refRotationTransform);
                
                FixedMirrorManager.I.CheckFixedOwnerEffect(this.gameObject, effectController.gameObject);

                // A zero or negative duration leaves the effect's own lifetime unchanged.
                if (soundData.particleEffect.duration > 0)
                    effectController.SetLifeTime(soundData.particleEffect.duration);

                obj = effectController.gameObject;

                // Registers the effect against the role's current status id when the state test
                // asks for projectiles to be destroyed.
                if (stateTest.destroyProjectile)
                {
                    EffectManager.I.RoleChangeState(curstatusId, obj);
                }
                // Only effects with an end time after their casting time are recorded. The
                // recorded castingTime is the actual progress at spawn, which can be later than
                // the configured one.
                if (soundData.endTime > soundData.castingTime)
                {
                    var resoult = new SMBCreatePrefabResoultInfo();
                    resoult.gameobject = obj;
                    resoult.castingTime = nowState;
                    resoult.endTime = soundData.endTime;
                    stateTest.CurrentData.effectResoultInfo.Add(resoult);
                }

                // Every transform under the effect, inactive ones included, takes the configured
                // layer unless it carries a CustomLayerSet.
                var AllTrans = obj.GetComponentsInChildren<Transform>(true);
                for (int id = 0; id < AllTrans.Length; id++)
                {
                    if(AllTrans[id].GetComponent<CustomLayerSet>() == null)
                        AllTrans[id].gameObject.layer = (int)soundData.particleEffect.Lyaer;
                }

                // Attaches the effect to follow the spawn transform, the caster or the target,
                // keeping its current world offset so it does not jump. No target leaves a
                // Target-based effect unattached.
                if (soundData.particleEffect.parent == Space.Self)
                {
                    Vector3 offSet = effectController.m_Transform.position - spawnTransform.position;
                    effectController.SetTarget(spawnTransform, offSet);
                }
                else if (soundData.particleEffect.parent == Space.Root)
                {
                    if (soundData.particleEffect.basedUpon == GameObjectBasedUpon.Root)
                    {
                        Vector3 offSet = effectController.m_Transform.position - stateTest.BattleStageObject.m_transform.position;
                        effectController.SetTarget(stateTest.BattleStageObject.m_transform, offSet);
                    }
                    else if (soundData.particleEffect.basedUpon == GameObjectBasedUpon.Target && spawnEffectTargetTransform != null)
                    {
                        Vector3 offSet = effectController.m_Transform.position - spawnEffectTargetTransform.position;
                        effectController.SetTarget(spawnEffectTargetTransform, offSet);
                    }
                }

                //預測特效的初始化
                Battle.Effect.PredictEffect pEffect = effectController.GetComponent<Battle.Effect.PredictEffect>();
                // A PredictEffect receives the owner, animator state hash and timing window of
                // this entry before Enter is called.
                if (pEffect != null)
                {
                    pEffect.owner = this;
                    pEffect.animator = animator;
                    pEffect.layerIndex = layerIndex;
                    pEffect.stateNameHash = stateInfo.fullPathHash;
                    pEffect.castingTime = soundData.castingTime;
                    pEffect.endTime = soundData.endTime;
                    pEffect.particleInfo = soundData.particleEffect;
                    pEffect.Enter();
                }
            }
        }

        return true;
    }

    public override bool ISCreateEffect(StateParticleEffect effect, out GameObject create)
    {
        // Registers the prefab's pool before creating the effect with the role's transform. It
        // always reports success and hands back the created object.
        EffectManager.I.RegisterAssetPool(effect.particleEffect.prefabVo);
        create = EffManagers.Create2dEffect(effect.particleEffect.prefabVo.id, m_transform, true).gameObject;
        // Lets FixedMirrorManager check the new effect against this role's object.
        FixedMirrorManager.I.CheckFixedOwnerEffect(this.gameObject, create);
        return true;
    }
    #endregion
}
