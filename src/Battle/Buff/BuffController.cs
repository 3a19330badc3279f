/*
 * Keeps the buffs on one role and turns them into status flags and stat modifiers that are rebuilt
 * each physics step. AddBuff maps a skill buff's numeric type to one component of the matching
 * BaseBuff subclass on this GameObject. It creates and lists that component the first time, then
 * hands the new entry to it. In each FixedUpdate the flags and modifiers are zeroed and every
 * listed buff is processed, highest order first. Buffs that report they are over are dropped, and
 * their removal callbacks run after the loop. GetPro applies the accumulated modifiers to a copy
 * of a property set, and OnHitArm forwards hits to every buff entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle.Buff
{
    /// <summary>
    /// Needs a RoleBase on the same GameObject, which Awake fetches; AddBuff reads its
    /// realInvincible and realSteelBody flags before it creates anything.
    /// </summary>
    public class BuffController : MonoBehaviour
    {
        /// <summary>
        /// Active buff components, at most one per class because AddBuff reuses an existing
        /// component. After each successful AddBuff the list is re-sorted so that higher order
        /// values come first, which sets the processing order in FixedUpdate, OnHitArm and
        /// RemoveAllBuff.
        /// </summary>
        public List<BaseBuff> buffs = new List<BaseBuff>();

        /// <summary>
        /// Removal callbacks of buffs that have just been taken out of buffs. They are gathered
        /// while buffs is being walked and invoked only after that loop, so a callback cannot
        /// change the list under the loop; FixedUpdate and RemoveAllBuff both empty it.
        /// </summary>
        public List<Action> removeBuff = new List<Action>();

        /// <summary>
        /// AddBuff dereferences this, so Awake must have run before the first AddBuff;
        /// BurningBuffData and CallBuff also reach the role through it.
        /// </summary>
        public RoleBase roleBase;

        #region 状态字段

        /// <summary>
        /// 是否不能运动
        /// </summary>
        public bool isCannotMove { get; set; }

        /// <summary>
        /// 是否能产生外力
        /// </summary>
        public bool isCannotAddForce { get; set; }


        /// <summary>
        /// 是否静止动作帧
        /// </summary>
        public bool isStopAnimation { get; set; }


        /// <summary>
        /// 是否是否能修改动作
        /// </summary>
        public bool isCannotChangeAnim { get; set; }


        /// <summary>
        /// 是否是否能修改受击动作
        /// </summary>
        public bool isCannotChangeAnimHit { get; set; }


        /// <summary>
        /// 是否是否冰冻
        /// </summary>
        public bool isFreeze { get; set; }

        /// <summary>
        /// 是否是否沉默
        /// </summary>
        public bool isSilence { get; set; }

        /// <summary>
        /// 是否嘲讽
        /// </summary>
        public bool isRidicule { get; set; }

        /// <summary>
        /// ResetInfo does not touch this, so unlike the flags above it keeps its last value from
        /// one step to the next.
        /// </summary>
        public IHit ridiculeTarget { get; set; }

        /// <summary>
        /// 是否无敌
        /// </summary>
        public bool isInvincible { get; set; }

        /// <summary>
        /// 是否钢铁之躯
        /// </summary>
        public bool isSteelBody { get; set; }

        /// <summary>
        /// 是否霸体
        /// </summary>
        public bool isSuperArmor { get; set; }


        /// <summary>
        /// 是否混乱状态
        /// </summary>
        public bool isChaos { get; set; }


        /// <summary>
        /// 是否着魔
        /// </summary>
        public bool isAddict { get; set; }

        /// <summary>
        /// 是否变小动物
        /// </summary>
        public bool isChangeAnimal { get; set; }


        /// <summary>
        /// 血量上限百分比
        /// </summary>
        public float HPMaxPercentage { get; set; }

        /// <summary>
        /// 物理攻击百分比
        /// </summary>
        public float PATKPercentage { get; set; }

        /// <summary>
        /// 魔法攻击百分比
        /// </summary>
        public float MATKPercentage { get; set; }

        /// <summary>
        /// 物魔攻击百分比
        /// </summary>
        public float ATKPercentage { get; set; }

        /// <summary>
        /// 魔法防御百分比
        /// </summary>
        public float MdefPercentage { get; set; }

        /// <summary>
        /// 物理防御百分比
        /// </summary>
        public float PdefPercentage { get; set; }

        /// <summary>
        /// 物魔防御百分比
        /// </summary>
        public float DefPercentage { get; set; }

        /// <summary>
        /// 攻击速度百分比
        /// </summary>
        public float ATKSpeedPercentage { get; set; }


        /// <summary>
        /// 暴击率
        /// </summary>
        public float CritRatePercentage { get; set; }

        /// <summary>
        /// 命中率
        /// </summary>
        public float HitRate { get; set; }

        /// <summary>
        /// 闪避率
        /// </summary>
        public float MissRate { get; set; }


        /// <summary>
        /// 反伤百分比
        /// </summary>
        public float ReflexHurtPercentage { get; set; }


        /// <summary>
        /// CD百分比
        /// </summary>
        public float CDPercentage { get; set; }

        /// <summary>
        /// 血量上限增量
        /// </summary>
        public float HPMaxAdd { get; set; }

        /// <summary>
        /// 物理攻击增量
        /// </summary>
        public float PATKAdd { get; set; }

        /// <summary>
        /// 魔法攻击增量
        /// </summary>
        public float MATKAdd { get; set; }

        /// <summary>
        /// 魔法防御增量
        /// </summary>
        public float MdefAdd { get; set; }

        /// <summary>
        /// 物理防御增量
        /// </summary>
        public float PdefAdd { get; set; }

        /// <summary>
        /// 物魔防御增量
        /// </summary>
        public float DefAdd { get; set; }

        /// <summary>
        /// CD增量
        /// </summary>
        public float CDAdd { get; set; }


        /// <summary>
        /// 攻击速度增量
        /// </summary>
        public float ATKSpeedAdd { get; set; }

        /// <summary>
        /// 暴击伤害增量
        /// </summary>
        public float CritHurtAdd { get; set; }

        /// <summary>
        /// 暴击伤害减量
        /// </summary>
        public float CritHurtSub { get; set; }

        /// <summary>
        /// 反伤增量
        /// </summary>
        public float ReflexHurtAdd { get; set; }


        /// <summary>
        /// 移动速度
        /// </summary>
        public float MoveSpd { get; set; }

        #endregion

        /// <summary>
        /// Caches the RoleBase that AddBuff checks and that buff data classes reach through
        /// roleBase.
        /// </summary>
        void Awake()
        {
            roleBase = GetComponent<RoleBase>();
        }

        /// <summary>
        /// ResetInfo runs first, so any value written into the flags and modifiers lasts only until
        /// the next step unless a buff writes it again; nothing accumulates across frames.
        /// </summary>
        void FixedUpdate()
        {
            // This must come before the loop; zeroing afterwards would wipe whatever was written
            // while the buffs were processed in this step.
            ResetInfo();
            for (int i = 0; i < buffs.Count; i++)
            {
                // Buffs are advanced by the fixed step, and a false result takes the buff out of
                // the list.
                if (!buffs[i].ProcessBuff(Time.fixedDeltaTime))
                {
                    // If the list shrank during ProcessBuff, index i may no longer exist, and then
                    // nothing is removed here.
                    if (buffs.Count > i)
                    {
                        // Only the callback is queued at this point; the component's RemoveBuff
                        // runs after the whole list has been walked.
                        removeBuff.Add(buffs[i].RemoveBuff);
                        buffs.RemoveAt(i);
                        // Step back so the element that slid into slot i is not skipped: with
                        // three buffs where buff 0 ends, buff 1 moves to index 0 and is processed
                        // next.
                        i--;
                    }
                }
            }

            // RemoveAt followed by i-- and i++ brings i back to 0 each time, so callbacks run in
            // the order they were queued until the queue is empty, including any that a callback
            // appends.
            for (int i = 0; i < removeBuff.Count; i++)
            {
                removeBuff[i].Invoke();
                removeBuff.RemoveAt(i);
                i--;
            }
        }


        /// <summary>
        /// 添加Buff
        /// </summary>
        /// <param name="buff"></param>
        public BaseBuff.BaseBuffData AddBuff(int eid, UnityEngine.Object owner, User_skill_buff data, Property property, object obj)
        {
            // Null data yields null and no component is created.
            if (data == null)
            {
                return null;
            }

            //现处无敌状态
            if (roleBase.realInvincible && data.BaseSkillBuff.state == 0)
            {
                // CallBuff gives its timer buff a state of -1, so that buff is not refused here.
                return null;
            }

            // Likewise, a role with realSteelBody refuses buffs whose isSteel is 0; any other
            // isSteel value gets through.
            if (roleBase.realSteelBody && data.BaseSkillBuff.isSteel == 0)
            {
                return null;
            }

            // Both stay null for an unmatched type, or for Addict in PvP, and AddBuff then returns
            // null without listing anything.
            BaseBuff buff = null;
            BaseBuff.BaseBuffData buffData = null;
            // The number from the data is cast straight to BuffType; a value with no matching case
            // falls out of the switch with buff still null.
            BaseBuff.BuffType type = (BaseBuff.BuffType)data.BaseSkillBuff.type;

            // Each case follows one pattern: reuse the component of that class already on this
            // GameObject, or else add it and list it once. Several entries of one type therefore
            // share a single component and sit in that component's own entry list.
            switch (type)
            {
                case BaseBuff.BuffType.Dizziness:
                    buff = gameObject.GetComponent<DizzinessBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<DizzinessBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Frozen:
                    buff = gameObject.GetComponent<FrozenBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<FrozenBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Petrifactionf:
                    buff = gameObject.GetComponent<PetrifactionfBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<PetrifactionfBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Poisoning:
                    buff = gameObject.GetComponent<PoisoningBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<PoisoningBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Hemorrhage:
                    buff = gameObject.GetComponent<HemorrhageBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<HemorrhageBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Paralysis:
                    buff = gameObject.GetComponent<ParalysisBuffBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ParalysisBuffBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Silence:
                    buff = gameObject.GetComponent<SilenceBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<SilenceBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Burning:
                    buff = gameObject.GetComponent<BurningBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<BurningBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Bound:
                    buff = gameObject.GetComponent<BoundBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<BoundBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Ridicule:
                    buff = gameObject.GetComponent<RidiculeBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<RidiculeBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Sleeping:
                    buff = gameObject.GetComponent<SleepingBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<SleepingBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Chaos:
                    buff = gameObject.GetComponent<ChaosBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ChaosBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Addict:
                    // Addict is never applied in PvP fights: buff stays null and the call returns
                    // null.
                    if (!GameInfo.fightSType.isPvp)
                    {
                        buff = gameObject.GetComponent<AddictBuff>();
                        if (buff == null)
                        {
                            buff = gameObject.AddComponent<AddictBuff>();
                            buffs.Add(buff);
                        }
                    }
                    break;
                case BaseBuff.BuffType.Sheep:
                    buff = gameObject.GetComponent<TurnedSmallAnimalsBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<TurnedSmallAnimalsBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.HPMax:
                    buff = gameObject.GetComponent<HpMaxBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<HpMaxBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.PATK:
                    buff = gameObject.GetComponent<PATKBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<PATKBuff>();
                        buffs.Add(buff);
                    }
                    break;

                case BaseBuff.BuffType.MATK:
                    buff = gameObject.GetComponent<MATKBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<MATKBuff>();
                        buffs.Add(buff);
                    }
                    break;

                case BaseBuff.BuffType.Pdef:
                    buff = gameObject.GetComponent<PdefBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<PdefBuff>();
                        buffs.Add(buff);
                    }
                    break;

                case BaseBuff.BuffType.Mdef:
                    buff = gameObject.GetComponent<MdefBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<MdefBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.CritRate:
                    buff = gameObject.GetComponent<CritRateBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CritRateBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.CritHurt:
                    buff = gameObject.GetComponent<CritHurtBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CritHurtBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.AtkSpeed:
                    buff = gameObject.GetComponent<AtkSpeedBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<AtkSpeedBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.HPAdd:
                    buff = gameObject.GetComponent<HPAddBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<HPAddBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.ReflexHurt:
                    buff = gameObject.GetComponent<ReflexHurtBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ReflexHurtBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Invincible:
                    buff = gameObject.GetComponent<InvincibleBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<InvincibleBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.SuperArmor:
                    buff = gameObject.GetComponent<SuperArmorBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<SuperArmorBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.ATK:
                    buff = gameObject.GetComponent<ATKBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<ATKBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Def:
                    buff = gameObject.GetComponent<DefBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<DefBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.CD:
                    buff = gameObject.GetComponent<CDBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CDBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Avatar:
                    buff = gameObject.GetComponent<AvatarBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<AvatarBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Call:
                    buff = gameObject.GetComponent<CallBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<CallBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.TimeHandleBuff:
                    buff = gameObject.GetComponent<TimeHandleBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<TimeHandleBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.MoveSpd:
                    buff = gameObject.GetComponent<MoveSpdBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<MoveSpdBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.MissRate:
                    buff = gameObject.GetComponent<MissRateBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<MissRateBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Disperse:
                    buff = gameObject.GetComponent<DisperseBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<DisperseBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Becured:
                    buff = gameObject.GetComponent<BecuredBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<BecuredBuff>();
                        buffs.Add(buff);
                    }
                    break;
                case BaseBuff.BuffType.Vampire:
                    buff = gameObject.GetComponent<VampireBuff>();
                    if (buff == null)
                    {
                        buff = gameObject.AddComponent<VampireBuff>();
                        buffs.Add(buff);
                    }
                    break;
            }

            // Non-null only when a case matched.
            if (buff != null)
            {
                // The component either creates a new entry or updates an existing one, and returns
                // it to the caller.
                buffData = buff.AddBuff(eid, owner, type, data, property, obj);
                // Runs the buff once straight away with a delta of -1 instead of waiting for the
                // next FixedUpdate.
                buff.ProcessBuff(-1);
                // Sorts in descending order so the highest order runs first. List.Sort is not
                // stable, so buffs with equal order may swap places between calls.
                buffs.Sort((x1, x2) =>
                {
                    if (x1.order > x2.order)
                    {
                        return -1;
                    }
                    if (x1.order < x2.order)
                    {
                        return 1;
                    }
                    return 0;
                });
            }
            // Null when the buff is refused or its type is unmatched; otherwise the entry that the
            // component created or updated.
            return buffData;

        }

        /// <summary>
        /// 处理受击
        /// </summary>
        /// <param name="hurt"></param>
        public void OnHitArm(HurtVo hurt)
        {
            // Walks the components in their sorted order and, inside each component, every entry,
            // passing the owning component along with the hit.
            for (int i = 0; i < buffs.Count; i++)
            {
                for (int j = 0; j < buffs[i].buffs.Count; j++)
                {
                    buffs[i].buffs[j].OnHitData(buffs[i], hurt);
                }
            }
        }

        /// <summary>
        /// 清楚所有BUFF
        /// </summary>
        public void RemoveAllBuff()
        {
            // Zeroes the flags and modifiers up front so nothing from the buffs being cleared
            // stays visible.
            ResetInfo();
            // The i--, i++ step cancels out, so i stays 0 and the loop keeps taking the first buff
            // until the list is empty. With buffs A and B, A is cleared and removed, then B moves
            // to index 0 and is taken next.
            for (int i = 0; i < buffs.Count; i--, i++)
            {
                for (int j = 0; j < buffs[i].buffs.Count; j++)
                {
                    // Each entry gets RemoveBuffData before the component's own RemoveBuff is
                    // queued.
                    buffs[i].buffs[j].RemoveBuffData(buffs[i]);
                }
                removeBuff.Add(buffs[i].RemoveBuff);
                buffs.RemoveAt(i);
            }

            // Uses the same fixed-index pattern, so the callbacks queued above run in order until
            // none are left.
            for (int i = 0; i < removeBuff.Count; i--, i++)
            {
                removeBuff[i].Invoke();
                removeBuff.RemoveAt(i);
            }
        }


        /// <summary>
        /// 重置所有信息
        /// </summary>
        protected void ResetInfo()
        {
            // false and 0 are the neutral values here: in GetPro a percentage of 0 multiplies by
            // 1, and an add of 0 leaves the sum unchanged.
            isCannotAddForce = false;
            isStopAnimation = false;
            isCannotChangeAnim = false;
            isCannotChangeAnimHit = false;
            isCannotMove = false;
            isFreeze = false;
            isSilence = false;
            isRidicule = false;
            isInvincible = false;
            isSuperArmor = false;
            isSteelBody = false;
            isChaos = false;
            isAddict = false;
            isChangeAnimal = false;
            HPMaxPercentage = 0;
            PATKPercentage = 0;
            MATKPercentage = 0;
            ATKPercentage = 0;
            MdefPercentage = 0;
            PdefPercentage = 0;
            DefPercentage = 0;
            ATKSpeedPercentage = 0;
            CritRatePercentage = 0;
            MissRate = 0;
            ReflexHurtPercentage = 0;
            CDPercentage = 0;
            HPMaxAdd = 0;
            PATKAdd = 0;
            MATKAdd = 0;
            MdefAdd = 0;
            PdefAdd = 0;
            DefAdd = 0;
            ATKSpeedAdd = 0;
            CritHurtAdd = 0;
            ReflexHurtAdd = 0;
            CDAdd = 0;
            MoveSpd = 0;
        }


        /// <summary>
        /// Builds the buffed stats on p.Copy(), so the returned object carries the modifiers. Most
        /// stats use base * (1 + percentage) + add. Rates that have only a percentage are simply
        /// scaled, and critDamageRate, reflex and cd only receive an add. For example, hp 1000 with
        /// HPMaxPercentage 0.2 and HPMaxAdd 50 becomes 1000 * 1.2 + 50 = 1250.
        /// </summary>
        public Property GetPro(Property p, int career)
        {
            Property property = p.Copy();


            //buff处理
            //属性处理

            property.hp = property.hp * (1 + HPMaxPercentage) + HPMaxAdd;
            //基础攻击
            if (3 != career)
            {
                // Every career except 3 uses the physical attack modifiers, and ATKPercentage
                // applies either way. For example, attack 200 with PATKPercentage 0.1,
                // ATKPercentage 0.05 and PATKAdd 20 gives 200 * 1.15 + 20 = 250.
                property.attack = property.attack * (1 + PATKPercentage + ATKPercentage) + PATKAdd;
            }
            else
            {
                // For career 3 the PATK values are ignored. For example, attack 200 with
                // MATKPercentage 0.2, ATKPercentage 0 and MATKAdd 0 gives 240.
                property.attack = property.attack * (1 + MATKPercentage + ATKPercentage) + MATKAdd;
            }


            //基础魔御
            property.mDef = property.mDef * (1 + MdefPercentage + DefPercentage) + MdefAdd + DefAdd;
            //基础物御
            property.pDef = property.pDef * (1 + PdefPercentage + DefPercentage) + PdefAdd + DefAdd;
            //基础暴击率
            property.critRate = property.critRate * (1 + CritRatePercentage);
            //基础命中率
            property.hitRate = property.hitRate * (1 + HitRate);
            //基础闪避率
            property.missRate = property.missRate * (1 + MissRate);
            //暴击伤害
            property.critDamageRate = property.critDamageRate + CritHurtAdd;
            //削防
            property.critSub = property.critSub * (1 + CritHurtSub);
            //反伤
            property.reflexRate = property.reflexRate * (1 + ReflexHurtPercentage);
            //反伤值
            property.reflex = property.reflex + ReflexHurtAdd;
            //CD百分比
            property.cdRate = property.cdRate * (1 + CDPercentage);
            //CD值
            property.cd = property.cd + CDAdd;
            //移动速度
            property.moveSpd = property.moveSpd * (1 + MoveSpd);

            // By this point both defences have taken the shared Def modifiers on top of their own.
            // For example, pDef 100 with PdefPercentage 0.1, DefPercentage 0.05, PdefAdd 10 and
            // DefAdd 5 becomes 100 * 1.15 + 15 = 130. SetMin is then applied to the finished copy.
            property.SetMin();
            return property;
        }
    }
}
