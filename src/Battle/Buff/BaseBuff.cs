/*
 * Base component for one kind of status effect on a fighter, holding every active instance of that
 * kind as a BaseBuffData entry. AddBuff creates an entry or refreshes the one with the same eid
 * and buff id, and by default each entry's ResolveData calls CreateEffect to attach a pooled
 * visual. ProcessBuff advances every entry each tick, drops expired ones, and only then runs their
 * RemoveBuffData callbacks; it returns false once no entries remain. RemoveBuff destroys the
 * component, plays the optional end effect and ends the running one. Subclasses supply their own
 * data type through CreateBuffData and add behaviour in ImmediatelyProcessData or ProcessBuff
 * overrides.
 */
using Effect;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Battle.Buff
{
    public class BaseBuff : MonoBehaviour
    {
        public const string BuffBundleAsset = "fight/eff";
        public const string BuffUIBundleAsset = "fight/eff";

        /// <summary>
        /// Taken from the same GameObject in Awake; all code here reaches roleBase and the buff
        /// flags through it.
        /// </summary>
        public BuffController buffController;
        public BuffType buffType;
        public GameObject buffEffect;
        public int order;
        /// <summary>
        /// Active instances of this buff kind, with at most one per eid and buff id pair when they
        /// are added through AddBuff.
        /// </summary>
        public List<BaseBuffData> buffs = new List<BaseBuffData>();
        /// <summary>
        /// Pending removal callbacks, filled and emptied within a single ProcessBuff call.
        /// </summary>
        public List<Action<BaseBuff>> removeBuffsData = new List<Action<BaseBuff>>();

        /// <summary>
        /// The longest duration among entries that have not yet run past it, e.g. entries at (time
        /// 1, duration 5) and (time 2, duration 3) give 5; an empty list gives 0.
        /// </summary>
        public virtual float duration
        {
            get
            {
                float duration = 0;
                for (int i = 0; i < buffs.Count; i++)
                {
                    if (buffs[i].currentTime <= buffs[i].duration)
                        duration = Mathf.Max(duration, buffs[i].duration);
                }
                return duration;
            }
        }

        protected virtual void Awake()
        {
            buffController = GetComponent<BuffController>();
        }

        public virtual bool ProcessBuff(float deltaTime)
        {
            // Expired entries are removed in the same pass, and i-- makes sure the entry shifted
            // into slot i is not skipped.
            for (int i = 0; i < buffs.Count; i++)
            {
                if (!buffs[i].ProcessData(this, deltaTime))
                {
                    removeBuffsData.Add(buffs[i].RemoveBuffData);
                    buffs.RemoveAt(i);
                    i--;
                }
            }
            // Callbacks run only after the pass, so when RemoveBuffData checks for shared icons
            // the list holds no expired entries. Each callback is invoked and then removed, which
            // leaves the list empty for the next call.
            for (int i = 0; i < removeBuffsData.Count; i++)
            {
                removeBuffsData[i](this);
                removeBuffsData.RemoveAt(i);
                i--;
            }
            if (buffs.Count > 0)
                return true;
            return false;
        }

        public virtual void ProcessBuffLate() {}

        protected enum TypyOfPosBuffEff : int
        {
            Top = 0,
            Foot = 1,
        }

        /// <summary>
        /// Foot by default; subclasses override it to place the effect at the hurt collider top
        /// instead.
        /// </summary>
        protected virtual TypyOfPosBuffEff typyOfPosBuffEff
        {
            get
            {
                return TypyOfPosBuffEff.Foot;
            }
        }

        protected Vector3 posBuffEff
        {
            get
            {
                switch (typyOfPosBuffEff)
                {
                    case TypyOfPosBuffEff.Top:
                        return buffController.roleBase.ActorHurtColliderTop;
                    case TypyOfPosBuffEff.Foot:
                        return buffController.roleBase.m_transform.position;
                    // Reached only for values that are neither of the two enum members.
                    default:
                        return Vector3.zero;
                }
            }
        }

        /// <summary>
        /// The path of the effect currently shown and the end effect to spawn on removal;
        /// CreateEffect sets both whenever it builds an effect.
        /// </summary>
        public string currentBuff = string.Empty;
        public string destroyEffect = string.Empty;

        public virtual void CreateEffect(BaseBuffData data)
        {
            // A refresh with the same path keeps the existing effect, while a different path ends
            // the old one and builds a new one. If an effect exists but currentBuff is empty,
            // nothing is created.
            if (!string.IsNullOrEmpty(data.effPath))
            {
                var create = false;
                if (buffEffect == null)
                {
                    create = true;
                }
                else if (!string.IsNullOrEmpty(currentBuff) && data.effPath != currentBuff)
                {
                    create = true;
                    var effController = buffEffect.GetComponent<EffectController>();
                    if (effController != null)
                    {
                        effController.SetLifeTime(-1);
                    }
                }
                if (create)
                {
                    string effPath = data.effPath;
                    var buff = LoadManager.GetBundleAsset<GameObject>(BuffBundleAsset, effPath);
                    // Effects are pooled under the path's hash code, so the asset is registered
                    // before Create uses the same key.
                    EffectManager.I.RegisterAssetPool(effPath.GetHashCode(), buff);

                    buffEffect = EffectManager.I.Create(effPath.GetHashCode(), posBuffEff, Quaternion.identity, 1.0f, true);
                    var effController = buffEffect.GetComponent<EffectController>();
                    // The offset passed with the target is zero for Foot, and for Top it is the
                    // distance from the role's position up to its hurt collider top.
                    effController.SetTarget(buffController.roleBase.m_transform, posBuffEff - buffController.roleBase.m_transform.position);
                    effController.SetCheckLoop(true);

                    currentBuff = effPath;
                    destroyEffect = data.effPath2;
                }
            }
        }

        protected virtual BaseBuffData CreateBuffData()
        {
            return new BaseBuffData();
        }

        /// <summary>
        /// Returns null for a dead role. A repeat with the same eid and buff id resets that entry's
        /// timer to 0 and takes the new duration, data and owner instead of adding a second entry;
        /// in both paths ResolveData runs.
        /// </summary>
        public virtual BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property, object obj)
        {
            if (buffController.roleBase.IsDie)
                return null;
            BaseBuffData buffData = buffs.Find((x) => x.eid == eid && x.buffId == data.BaseSkillBuff.id);
            buffType = type;
            if (buffData == null)
            {
                buffData = CreateBuffData();
                // Set before InitBaseData because it ends by calling ResolveData, which may read
                // these fields.
                buffData.property = property;
                buffData.buffType = type;
                buffData.otherData = obj;
                InitBaseData(buffData, eid, owner, data);
                buffs.Add(buffData);
                return buffData;
            }
            buffData.property = property;
            buffData.currentTime = 0;
            buffData.otherData = obj;
            buffData.buffData = data.BaseSkillBuff.data;
            buffData.duration = data.Duration;
            buffData.owner = owner;
            buffData.ResolveData(this);
            return buffData;
        }

        /// <summary>
        /// Copies id, state, timing, effect paths and the data string from the skill buff config,
        /// and calls ResolveData last so it sees a fully filled entry.
        /// </summary>
        protected void InitBaseData(BaseBuffData buffData, int eid, UnityEngine.Object owner, User_skill_buff data)
        {
            buffData.buffId = data.BaseSkillBuff.id;
            buffData.state = data.BaseSkillBuff.state;
            buffData.eid = eid;
            buffData.owner = owner;
            buffData.currentTime = 0;
            buffData.duration = data.Duration;
            buffData.effPath = data.BaseSkillBuff.eff;
            buffData.effPath2 = data.BaseSkillBuff.eff2;
            buffData.buffData = data.BaseSkillBuff.data;
            buffData.ResolveData(this);
        }

        public virtual void RemoveBuff()
        {
            // Unity defers Destroy until later in the frame, so the effect cleanup below still
            // runs.
            Destroy(this);
            if (buffEffect != null)
            {
                // The end effect spawns at the running effect's current position, and only when
                // its asset loads.
                if (!string.IsNullOrEmpty(destroyEffect))
                {
                    var effPath = destroyEffect;
                    var asset = LoadManager.GetBundleAsset<GameObject>(BuffBundleAsset, effPath);
                    if (asset != null)
                    {
                        EffectManager.I.RegisterAssetPool(effPath.GetHashCode(), asset);
                        var pos = buffEffect.transform.position;
                        EffectManager.I.Create(effPath.GetHashCode(), pos, Quaternion.identity, 1.0f, true);
                    }
                }
                var effController = buffEffect.GetComponent<EffectController>();
                effController.SetLifeTime(-1);
                buffEffect = null;
            }
        }

        /// <summary>
        /// One instance of a buff, holding its identity (buff id and eid), its timer, its config
        /// strings and an optional icon.
        /// </summary>
        public class BaseBuffData
        {
            protected const string percentageKey = "d%";
            protected const string defaultKey = "d";
            public int buffId;
            public int eid;
            /// <summary>
            /// Copied from the skill buff config by InitBaseData; BecuredBuffData removes only
            /// entries whose state is 0.
            /// </summary>
            public int state = -1;
            public UnityEngine.Object owner;
            public BuffType buffType = BuffType.None;
            public float currentTime;
            public float duration;
            public Property property;
            public GameObject buffIcon;
            public object otherData;
            public string buffData = string.Empty;
            public string effPath = string.Empty;
            public string effPath2 = string.Empty;
            public string buffIconPath = string.Empty;
            /// <summary>
            /// A subclass that sets this to false never gets the ImmediatelyProcessData trigger.
            /// </summary>
            protected bool useImmediately = true;

            /// <summary>
            /// A positive delta advances the timer and returns false once it reaches the duration,
            /// e.g. duration 3 ticked by 1.0 expires on the third call. A negative delta is a
            /// trigger rather than elapsed time: on an entry whose currentTime is still 0, it runs
            /// ImmediatelyProcessData. A zero or negative delta never expires the entry.
            /// </summary>
            public virtual bool ProcessData(BaseBuff baseBuff, float deltaTime)
            {
                if (deltaTime > 0)
                {
                    currentTime += deltaTime;
                    if (currentTime < duration)
                    {
                        return true;
                    }
                    return false;
                }
                else if (useImmediately && deltaTime < 0 && currentTime == 0)
                {
                    ImmediatelyProcessData(baseBuff, deltaTime);
                }
                return true;
            }

            public virtual void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime) { }
            public virtual void OnHitData(BaseBuff baseBuff, HurtVo hurt) { }
            public virtual void ResolveData(BaseBuff buff)
            {
                buff.CreateEffect(this);
            }

            public virtual void RemoveBuffData(BaseBuff buff)
            {
                // An icon can be shared by several entries; it is removed from the role and
                // destroyed only when no other entry in buff.buffs still references it.
                if (buffIcon)
                {
                    var have = false;
                    for (int i = 0; i < buff.buffs.Count; i++)
                    {
                        if (buff.buffs[i] != this && buff.buffs[i].buffIcon == buffIcon)
                        {
                            have = true;
                            break;
                        }
                    }
                    if (!have)
                    {
                        buff.buffController.roleBase.RemoveBuffIcon(buffIcon);
                        Destroy(buffIcon);
                    }
                }
            }
        }

        /// <summary>
        /// The int values are stored in skill buff data, as AvatarBuff does with TimeHandleBuff, so
        /// existing numbers must not change; 27 has no member.
        /// </summary>
        public enum BuffType : int
        {
            /// <summary>眩晕</summary>
            Dizziness = 0,
            /// <summary>冰冻</summary>
            Frozen = 1,
            /// <summary>石化</summary>
            Petrifactionf = 2,
            /// <summary>中毒 </summary>
            Poisoning = 3,
            /// <summary>流血 </summary>
            Hemorrhage = 4,
            /// <summary>麻痹 </summary>
            Paralysis = 5,
            /// <summary>禁言 </summary>
            Silence = 6,
            /// <summary>燃烧</summary>
            Burning = 7,
            /// <summary>束缚 </summary>
            Bound = 8,
            /// <summary>嘲讽</summary>
            Ridicule = 9,
            /// <summary>睡眠</summary>
            Sleeping = 10,
            /// <summary>混乱</summary>
            Chaos = 11,
            /// <summary>痴呆</summary>
            Addict = 12,
            /// <summary>变羊</summary>
            Sheep = 13,
            /// <summary>生命上限</summary>
            HPMax = 14,
            /// <summary>提升PATK(物理攻击)</summary>
            PATK = 15,
            /// <summary>提升MATK(魔法攻击)</summary>
            MATK = 16,
            /// <summary>提升Pdef(物理防御)</summary>
            Pdef = 17,
            /// <summary>提升Mdef(魔法防御)</summary>
            Mdef = 18,
            /// <summary>提升暴击率</summary>
            CritRate = 19,
            /// <summary>提升暴击伤害</summary>
            CritHurt = 20,
            /// <summary>增加攻击速度</summary>
            AtkSpeed = 21,
            /// <summary>恢复生命值（包括被攻击恢复）</summary>
            HPAdd = 22,
            /// <summary>反弹伤害</summary>
            ReflexHurt = 23,
            /// <summary>无敌</summary>
            Invincible = 24,
            /// <summary>霸体</summary>
            SuperArmor = 25,
            /// <summary>攻击力增加buff</summary>
            ATK = 26,
            /// <summary>防御力增加buff</summary>
            Def = 28,
            /// <summary>CD增加buff</summary>
            CD = 29,
            /// <summary>分身</summary>
            Avatar = 30,
            /// <summary>召唤怪物</summary>
            Call = 31,
            /// <summary>命中率buff</summary>
            MissRate = 32,
            /// <summary>移动速度buff</summary>
            MoveSpd = 33,
            /// <summary>驱散</summary>
            Disperse = 34,
            /// <summary>净化</summary>
            Becured = 35,
            /// <summary>吸血效果</summary>
            Vampire = 36,
            /// <summary>定时处理的buff</summary>
            TimeHandleBuff = 999,
            /// <summary>无</summary>
            None = -1,
        }
    }
}
