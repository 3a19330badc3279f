/*
 * Chest enemy that pays out in stages as its HP falls. InitData builds three HP thresholds at 90%,
 * 60% and 30% of maxHp, and DorpItem splits Data.awards into a gold entry and a list of other
 * items. Hurt pays gold through BuckleChest each time a threshold is first crossed, and pays the
 * items when HP reaches 0. ResetInit and OnDisable clear the threshold state.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;
using System;
using System.Linq;
using Battle;
using Effect;

public class Enemy_Chest : RoleBase
{
    /// <summary>
    /// Step between thresholds as a fraction of maxHp.
    /// </summary>
    const float cheashl = 0.3f;
    long tot;
    /// <summary>
    /// 爆破血条值数组
    /// </summary>
    List<long> AL = new List<long>();
    /// <summary>
    /// Marks which thresholds have already paid out, keyed by threshold value.
    /// </summary>
    Dictionary<long, bool> BuckleBlood = new Dictionary<long, bool>();
    /// <summary>
    /// 掉落的数据
    /// </summary>
    string data = string.Empty;
    /// <summary>
    /// 金币随机总和
    /// </summary>
    string goodStr = string.Empty;
    /// <summary>
    /// 道具随机总和
    /// </summary>
    string itemStr = string.Empty;

    protected override void ResetInit ()
    {
        AL = new List<long>();
        tot = 0;
        BuckleBlood = new Dictionary<long, bool>();
        data = string.Empty; 
        goodStr = string.Empty;
        itemStr = string.Empty;
        base.ResetInit();
    }

    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        tot = 3;
        long value = 0;
        // For i = 3, 2, 1 the threshold is maxHp × 0.3 × i truncated to long, so maxHp 1000 gives
        // 900, 600 and 300, kept in that order in AL. Dictionary.Add throws on a repeated key, so
        // the three values must differ; they do not for a maxHp of 2 or less.
        for (long i = tot; i > 0; i--)
        {
            value = (long)(_data.maxHp * cheashl * i);
            BuckleBlood.Add(value, false);
            AL.Add(value);
        }
        // tot ends as the last index of AL, which is 2.
        tot = AL.Count - 1;
        if (!string.IsNullOrEmpty(Data.awards))
        {
            DorpItem(Data.awards);
        }
    }

    public override void Hurt(HurtVo _hurt, RoleBase _base)
    {
        base.Hurt(_hurt, _base);
        // Every unpaid threshold at or above the new HP pays now. On maxHp 1000, one hit from 1000
        // to 550 pays index 0 and index 1 in the same call.
        for (int i = 0; i < AL.Count; i++)
        {
            if (_data.hp <= AL[i] && BuckleBlood[AL[i]] == false)
            {
                BuckleChest(i);
                BuckleBlood[AL[i]] = true;
            }
        }
        // HP at or below 0 pays the item list with index 3.
        if (_data.hp <= 0)
        {
            BuckleChest(3);
        }
    }

    void OnDisable()
    {
        // Threshold state is cleared whenever the object is disabled.
        AL.Clear();
        BuckleBlood.Clear();
    }

    protected override void DorpItem(string _str)
    {
        // An entry containing "gold" becomes goodStr, with a later one replacing an earlier one.
        // Every other entry is appended to itemStr with a trailing comma, and the raw string is
        // kept in data.
        string[] str = _str.Split(',');
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].Contains("gold") == true)
            {
                goodStr = str[i];
                continue;
            }
            itemStr += str[i] + ",";
        }
        data = _str;
    }

    /// <summary>
    /// 真实掉落物品
    /// </summary>
    public void BuckleChest(int I = 0)
    {
        // Index 0, the first threshold, also records the award id.
        if (I == 0)
        {
            GameInfo.AddAwardNum(Data.awardsId);
        }
        // Indexes 0 to 2 drop the gold entry and index 3 drops the item list. Drops land at the
        // chest's x and z on GameInfo.positionY, and the index is passed on to DorpChest.
        List<ItemType> _li = DorpGoods.ItemAnalysis(goodStr);
        if (I == 3)
        {
            _li = DorpGoods.ItemAnalysis(itemStr);
        }
        DorpGoods.DorpChest(_li, new Vector3(transform.position.x, GameInfo.positionY,transform.position.z), I);
    }

    /// <summary>
    /// Lates the update.
    /// </summary>
    protected override void LateUpdate()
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
        // Follows the same steps as Chest.GetHit, except that death is handled after the shake and
        // opens no coin drop, since payouts come from Hurt.
        Battle.GetHitResult getHitResult = new Battle.GetHitResult();
        if (realInvincible || IsInDie) return getHitResult;
        getHitResult.isHit = true;
        Battle.Hit hit = (Battle.Hit)data;
        Battle.BattleStageObject fromStage = (Battle.BattleStageObject)fromAttack;

        HurtVo hurt = GetHurt(fromStage.Data, fromStage.m_buffController, hit);

        if (hurt == null)
        {
            SetUIBloodHurt(0, GameInfo.HurtType.Miss);
            return getHitResult;
        }

        string hitSound = string.Empty;
        Battle.Commom.HitEffectOptions hitEffect = this.defaultHitParticle != null ? Util.Random.GetRandom(this.defaultHitParticle.hitEffects) : null;
        if (hit.overrideHitEffects)
        {
            hitEffect = (hit.hitEffects != null && hit.hitEffects.Length > 0) ? Util.Random.GetRandom(hit.hitEffects) : null;
        }
        else
        {
            hitEffect = (this.defaultHitParticle != null && this.defaultHitParticle.hitEffects.Length > 0) ? Util.Random.GetRandom(this.defaultHitParticle.hitEffects) : null;
        }
        RoleBase roleBase = fromAttack as RoleBase;

        bool isBack = true;

        // Hurt is the override above, so thresholds pay out during this call.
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
                if (hitEffect.effectbasedUpon == Battle.Enum.EffectBodyBones.Bottom)
                {
                    effectEmissionPos = m_transform.position;
                }else if(hitEffect.effectbasedUpon == Battle.Enum.EffectBodyBones.Center)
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

        HurtRepelDir = roleBase.Face;
        ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
        // By this point, a killing hit has already paid the item list in Hurt.
        if (IsDie)
        {
            DeathAction();
        }
        return getHitResult;
    }

    /// <summary>
    /// Reports a view distance of 0.
    /// </summary>
    public override float viewDis
    {
        get
        {
            return 0f;
        }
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
