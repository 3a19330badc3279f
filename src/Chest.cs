/*
 * Breakable chest that takes hits like a role but has no walking, trigger or death-drop behavior
 * of its own. GetHit applies damage and plays the Hit1 animation and the hit effect. On the hit
 * that kills it, GetHit runs DeathAction and, once per life, AddCoin, which plays the chest sound
 * after 0.1 s and drops Data.awards. IsOpen guards that drop, and ResetInit clears it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using Battle;
using Effect;

public class Chest : Role
{
    bool IsOpen = false;

    [SerializeField]
    SpriteRenderer[] sr;

    protected override void ResetInit ()
    {
        // Clears the open flag so a reused chest can drop its awards again.
        IsOpen = false;
        base.ResetInit();
    }

    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        // Sets dtime to 5 after the base init has run.
        dtime = 5f;
    }

    IEnumerator AddCoin()
    {
        yield return new WaitForSeconds(0.1f);
        BaseISingleton<Battle.InGameSoundManager>.I.PlaySound(transform.GetMasterAudioKeySound("chest"));
        // Null or empty awards drop nothing.
        if (!string.IsNullOrEmpty(Data.awards))
        {
            DorpItem(Data.awards);
        }
    }

    void value_complete1()
    {
        // Fades every renderer in sr from opaque white to alpha 0 over 0.5 s, tweening a local
        // color and copying it on each update; the RGB is forced to white.
        var value = new Color(1, 1, 1, 1);
        DOTween.ToAlpha(() => value,                 //getter                        
                                           x => value = x,                 //setter                       
                                           0, 0.5f                          //to                               
                                           ).OnUpdate(() =>
                                           {
                                               foreach (var item in sr)
                                               {
                                                   item.color = value;
                                               }
                                           });

    }

    void it_update(float alpha)
    {
        // Sets only the alpha on each renderer and keeps its own RGB.
        foreach (var item in sr)
        {
            var color = item.color;
            color.a = alpha;
            item.color = color;
        }
    }

    /// <summary>
    /// Lates the update.
    /// </summary>
    protected override void LateUpdate()
    {
    }

    public override void Walking()
    {

    }
    public override void Walking2()
    {
    }

    #region 战斗方法
    /// <summary>
    /// 攻击检测
    /// </summary>
    /// <returns>The hit.</returns>
    /// <param name="fromAttack">From attack.</param>
    /// <param name="data">Data.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation.</param>
    public override GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        Battle.GetHitResult getHitResult = new Battle.GetHitResult();
        // Invincible or dying chests return a result with no hit.
        if (realInvincible || IsInDie) return getHitResult;
        getHitResult.isHit = true;
        // Both casts throw if the arguments are of other types.
        Battle.Hit hit = (Battle.Hit)data;
        Battle.BattleStageObject fromStage = (Battle.BattleStageObject)fromAttack;

        HurtVo hurt = GetHurt(fromStage.Data, fromStage.m_buffController, hit);

        // A null hurt counts as a miss.
        if (hurt == null)
        {
            SetUIBloodHurt(0, GameInfo.HurtType.Miss);
            return getHitResult;
        }

        string hitSound = string.Empty;
        Battle.Commom.HitEffectOptions hitEffect = this.defaultHitParticle != null ? Util.Random.GetRandom(this.defaultHitParticle.hitEffects) : null;
        // The hit's own effects win when it overrides them. Otherwise a random default effect is
        // used, or none when the list is empty.
        if (hit.overrideHitEffects)
        {
            hitEffect = (hit.hitEffects != null && hit.hitEffects.Length > 0) ? Util.Random.GetRandom(hit.hitEffects) : null;
        }
        else
        {
            hitEffect = (this.defaultHitParticle != null && this.defaultHitParticle.hitEffects.Length > 0) ? Util.Random.GetRandom(this.defaultHitParticle.hitEffects) : null;
        }
        RoleBase roleBase = fromAttack as RoleBase;

        // Damage is applied before the death check below, so the killing hit is the one that opens
        // the chest.
        Hurt(hurt, roleBase);

        animator.CrossFadeInFixedTime("Hit1", 0f);

        if ((_data.type == "enemy") && InGameComboManager.IsValid())
        {
            InGameComboManager.I.SetCombo();
        }
        if (hitEffect != null)
        {
            if (hitEffect.hitParticleVo.hasData)
            {
                EffectManager.I.RegisterAssetPool(hitEffect.hitParticleVo);
                
                Vector3 effectEmissionPos = Vector3.zero;
                // The effect starts at the feet for Bottom, the body center for Center, or the top
                // middle of the hurt collider for Hanging, and at the world origin otherwise. The
                // effect offset, turned by the chest's transform, is then added.
                if (hitEffect.effectbasedUpon == Battle.Enum.EffectBodyBones.Bottom)
                {
                    effectEmissionPos = m_transform.position;
                }
                else if (hitEffect.effectbasedUpon == Battle.Enum.EffectBodyBones.Center)
                {
                    effectEmissionPos = ActorCenter;
                }
                else if (hitEffect.effectbasedUpon == Battle.Enum.EffectBodyBones.Hanging)
                {
                    effectEmissionPos = new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
                }

                effectEmissionPos += m_transform.TransformVector(hitEffect.effectOffset);
                EffectController effectCtrl = EffManagers.Create2dEffect(hitEffect.hitParticleVo.id, m_transform,
                                  effectEmissionPos, m_transform.rotation, true);
                
                BaseISingleton<FixedMirrorManager>.I.CheckFixedOwnerEffect(fromStage.m_gameObject, effectCtrl.gameObject);
                // Renderers in the effect take the hit effect's layer unless they carry
                // CustomLayerSet.
                effectCtrl.WalkChildren(effectCtrl.gameObject, delegate(GameObject obj)
                {
                    if (obj.GetComponent<Renderer>())
                    {
                        if (obj.GetComponent<CustomLayerSet>() == null)
                        {
                            obj.layer = hitEffect.layer;
                        }
                    }
                });
            }

            HitEffectSound(hitEffect, fromAttack);
        }
        if (IsDie)
        {
            DeathAction();
            // IsOpen keeps the award drop to once, even if further hits reach the death branch.
            if (!IsOpen) {
                StartCoroutine(AddCoin());
                IsOpen = true;
            }
        }
        HurtRepelDir = roleBase.Face;
        ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
        return getHitResult;
    }

    /// <summary>
    /// Empty, so the base death drop does not run and awards come only from AddCoin.
    /// </summary>
    protected override void DiedDorp()
    {

    }

    /// <summary>
    /// Trigger contacts are ignored.
    /// </summary>
    public override void OnTriggerTestEnter2D(Battle.OnTriggerTest owner, Collider2D other)
    {

    }

    public override void OnTriggerTestStay2D(Battle.OnTriggerTest owner, Collider2D other)
    {
        return;
    }
    #endregion
}
