/*
 * Runs a building on the tower-defense stage: it takes hits and shows an HP bar, but it never
 * moves. Awake caches components and fixes the gravity scale. InitData then registers the building
 * with the self-side list, builds a BossInfo HP display and links onChangeHp to the fight
 * entrance's OnHurt. GetHit turns each hit into damage through GetHurt and Hurt, spawns a random
 * hit effect, and plays either Hit1 or Died; on Died the building leaves the self-side list.
 * FixedUpdate drives OnUpdate, which refills hitRecover once it has stayed depleted for
 * hitRecoverT seconds.
 */
namespace Battle
{
    using System.Collections.Generic;
    using System;
    using UnityEngine;
    using Util;

    /// <summary>
    /// 塔防数据建筑 建筑没有移动属性
    /// </summary>
    public class TowerDefenseStageObject : RoleBase
    {
        /// <summary>
        /// Caches the components that the other members read. The gravity scale is set to 3 and
        /// copied into m_rig_gravityScale, so any code that reads the cached value sees the same
        /// number as the rigidbody.
        /// </summary>
        protected override void Awake()
        {
            m_stageObject = this;
            m_gameObject = gameObject;
            m_transform = transform;
            animator = gameObject.GetComponentInChildren<Animator>();
            defaultHitParticle = GetComponentInChildren<DefaultHitParticle>();
            _collider = gameObject.GetComponent<Collider2D>();
            // The FightEntrance is read from the main camera, so Camera.main must exist when Awake
            // runs.
            fight = Camera.main.GetComponent<FightEntrance>();
            m_rigidbody2d.gravityScale = 3;
            m_rig_gravityScale = m_rigidbody2d.gravityScale;
            originalInfo.animator = animator;
        }

        public override bool canLockCameraAfterStart
        {
            get
            {
                return false;
            }
        }

        public override void InitData(FightRoleVo roleVo)
        {
            // Without an Animator in the children this returns before _data is stored, so the
            // building is never registered and never gets an HP bar.
            if (!animator)
                return;
            animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
            _data = roleVo;
            if (LayerM.LayerManager.valid)
            {
                LayerM.LayerManager.I.SetLayer(this);
            }
            GameInfo.SelfSideStageObjects.AddBuilding(this);

            bodyWide = 1f;
            hitRecover = 99999;
            // The chained assignment gives both hitRecover and maxHitRecover the role's
            // hitRecoverMax, which replaces the value set on the line above.
            hitRecover = maxHitRecover = _data.hitRecoverMax;
            // hitRecoverT is how long hitRecover must stay at or below zero before OnUpdate
            // refills it: 0.1 s for a normal role and 2 s for a boss.
            _data.hitRecoverT = 0.1f;
            if (_data.IsBoss)
            {
                _data.hitRecoverT = 2f;
            }
            curretStuts = FightStatus.Idle;

            // The display starts full, with hp and hpMax both set to roleVo.hp, and is flagged as
            // not a boss.
            BossInfoVo bossVo = new BossInfoVo();
            bossVo.hp = bossVo.hpMax = roleVo.hp;
            bossVo.urlPic = roleVo.name;
            bossVo.hpNum = roleVo.hpNum;
            bossVo.name = roleVo.nameInfo;
            bossVo.boss = false;
            bossVo.hitRecover = hitRecover;
            // Needs an object tagged FightUI in the scene; FindWithTag returns null otherwise, and
            // reading .transform from it then throws.
            BossInfo.Init(bossVo, GameObject.FindWithTag("FightUI").transform);
            BaseISingleton<BossInfo>.I.ViewHitRecover(false);
            BaseISingleton<BossInfo>.I.ViewName(false);

            // The fight entrance is notified through this delegate each time OnUpdate refills
            // hitRecover.
            onChangeHp = BaseISingleton<InGameManager>.I.fightEntrance.OnHurt;

            invincible_camera = false;
            invincible_appear = false;
        }

        /// <summary>
        /// Unity_Update
        /// </summary>
        protected override void OnUpdate()
        {
            // Time accumulates only while hitRecover is depleted. Because FixedUpdate calls this
            // method, Time.deltaTime here is the fixed step. For example, with 0.02 s steps and
            // hitRecoverT 0.1, the fifth step resets the timer, refills hitRecover and reports the
            // new value.
            if (hitRecover <= 0)
            {
                lastHitRecoverTime += Time.deltaTime;
                if (lastHitRecoverTime >= _data.hitRecoverT)
                {
                    lastHitRecoverTime = 0;
                    hitRecover = maxHitRecover;
                    _data.hitRecover = hitRecover;
                    if (onChangeHp != null)
                    {
                        onChangeHp(_data);
                    }
                }
            }
        }
        protected override void FixedUpdate()
        {
            OnUpdate();
        }

        protected override void LateUpdate()
        {

        }

        /// <summary>
        /// Only marks the start selection as done; the building plays no appear sequence.
        /// </summary>
        public override void StartSelet(bool isOnlyAppear = true)
        {
            _isAfterStartSelet = true;
        }

        public override GetHitResult GetHelp(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
        {
            // Help effects never land on a building.
            GetHitResult getHitResult = new GetHitResult();
            getHitResult.isHit = false;
            return getHitResult;
        }

        public override GetHitResult GetBuff(UnityEngine.Object fromAttack, object data, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
        {
            // Buffs never land on a building either.
            GetHitResult getHitResult = new GetHitResult();
            getHitResult.isHit = false;
            return getHitResult;
        }

        public override GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
        {
            GetHitResult getHitResult = new GetHitResult();
            // An invincible or dying building ignores the hit and leaves isHit at its default.
            if (realInvincible || IsInDie)
            {
                return getHitResult;
            }
            getHitResult.isHit = true;
            // Both casts throw if the caller passes anything other than a Hit and a
            // BattleStageObject.
            Battle.Hit hit = (Battle.Hit)data;
            Battle.BattleStageObject from = (Battle.BattleStageObject)fromAttack;
            HurtVo hurtVo = GetHurt(from.Data, from.m_buffController, hit);
            if (hurtVo == null || hurtVo.miss)
            {
                SetUIBloodHurt(0, GameInfo.HurtType.Miss);
                return getHitResult;
            }
            Commom.HitEffectOptions hitEffect = defaultHitParticle != null ? Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
            {
                // This assignment replaces the pick on the line above and gives null when
                // hitEffects is empty, so an empty array can't reach GetRandom.
                hitEffect = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
            }
            RoleBase owner = fromAttack as RoleBase;
            Hurt(hurtVo, owner);


            if (hitEffect != null)
            {
                if (hitEffect.hitParticleVo.hasData)
                {
                    BaseISingleton<global::Effect.EffectManager>.I.RegisterAssetPool(hitEffect.hitParticleVo);

                    Vector3 effectPosition = Vector3.zero;
                    // The anchor is the transform position for Bottom, ActorCenter for Center, or
                    // the top-centre of HurtCollider2d for Black. Any other value leaves the world
                    // origin. The offset is then rotated and scaled by the building's transform.
                    if (hitEffect.effectbasedUpon == Enum.EffectBodyBones.Bottom)
                    {
                        effectPosition = m_transform.position;
                    }
                    else if (hitEffect.effectbasedUpon == Enum.EffectBodyBones.Center)
                    {
                        effectPosition = ActorCenter;
                    }
                    else if (hitEffect.effectbasedUpon == Enum.EffectBodyBones.Black)
                    {
                        effectPosition = new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
                    }
                    effectPosition = effectPosition + m_transform.TransformVector(hitEffect.effectOffset);

                    var e = EffManagers.Create2dEffect(hitEffect.hitParticleVo.id, m_transform, effectPosition, m_transform.rotation, true, true);
                    BaseISingleton<FixedMirrorManager>.I.CheckFixedOwnerEffect(from.m_gameObject, e.gameObject);
                    // Renderer children move to the effect's layer unless they carry a
                    // CustomLayerSet, which keeps its own layer.
                    e.WalkChildren(e.gameObject, (obj) =>
                    {
                        if (obj.GetComponent<UnityEngine.Renderer>() && obj.GetComponent<CustomLayerSet>() == null)
                            obj.layer = hitEffect.layer;
                    });
                }
                HitEffectSound(hitEffect, fromAttack);
            }

            ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);

            // IsDie is read after Hurt, so the damage just applied can trigger death here. Setting
            // IsInDie makes every later GetHit return at once.
            if (IsDie)
            {
                IsInDie = true;
                animator.CrossFadeInFixedTime("Died", 0.01f);
                curretStuts = FightStatus.Died;
                GameInfo.SelfSideStageObjects.Remove(this);
            }
            else
            { ///写死的动画名字
                animator.CrossFadeInFixedTime("Hit1", 0.01f);
            }


            return getHitResult;
        }

        /// <summary>
        /// Left empty on purpose, so movement requests have no effect on a building.
        /// </summary>
        public override void MoveTo(float x)
        {
            /// 建筑是没有移动属性的
        }
    }
}
