/*
 * Summons roles for a buff and removes them again. Each entry's call list becomes roles spawned
 * with the buffed role's m_tag near its position, tracked in dicRoles under the entry's hash code.
 * Every summon gets a timer buff whose removeBuff callback kills it. Re-adding the same eid and
 * buff id refreshes the entry and spawns another batch, killing the previous batch first only when
 * callMax is 0. Removing the component kills every tracked summon, and IsCanSkill reports whether
 * another summon fits under callMax.
 */
using Effect;
using System.Collections.Generic;
using UnityEngine;


namespace Battle.Buff
{
    public class CallBuff : BaseBuff
    {
        /// <summary>
        /// Keyed by the entry's GetHashCode, which AddRoles, CleanRoles, CreateEffect and
        /// IsCanSkill all use to find that entry's summons.
        /// </summary>
        public Dictionary<int, List<RoleBase>> dicRoles = new Dictionary<int, List<RoleBase>>();
        protected override BaseBuffData CreateBuffData()
        {
            return new CallBuffData();
        }

        /// <summary>
        /// 添加怪物
        /// </summary>
        /// <param name="data"></param>
        private void AddRoles(CallBuffData data)
        {
            // The list for an entry is created once and added to on every later call, so re-adding
            // appends a new batch instead of replacing the old one.
            int hash = data.GetHashCode();
            if (!dicRoles.ContainsKey(hash))
            {
                dicRoles[hash] = new List<RoleBase>();
            }
            List <RoleBase > roles= dicRoles[hash];

            FightRoleVo fightRoleVo = null;

            Vector3 creatorPos = buffController.roleBase.m_transform.position;//拥有者坐标

            Vector3 armPos;
            // Placement uses pAarm's position when the role has one, and otherwise the role's own
            // position.
            if (buffController.roleBase.pAarm != null)
            {
                armPos = buffController.roleBase.pAarm.transform.position;
            }
            else
            {
                armPos = creatorPos;
            }
            for (int i = 0, length = data.listDatas.Count; i < length; i++)
            {
                FightEnemy fe = new FightEnemy(data.listDatas[i], 0);

                // When keepPro is missing or nonzero, stats come from the summoner through SetPro.
                // Only keepPro 0 uses the ratios straight from the JSON, and monster fights then
                // pass them through FightTypeMonster.ProRatio. Both paths read hpR, atkR, defWR
                // and defMR, so each call entry must carry all four.
                bool isUsePro = !data.listDatas[i].Keys.Contains("keepPro") || (int)data.listDatas[i]["keepPro"] != 0;

                if (!isUsePro)
                {
                    fe.hpR = float.Parse(data.listDatas[i]["hpR"].ToString());
                    fe.atkR = float.Parse(data.listDatas[i]["atkR"].ToString());
                    fe.defWR = float.Parse(data.listDatas[i]["defWR"].ToString());
                    fe.defMR = float.Parse(data.listDatas[i]["defMR"].ToString());
                    if (GameInfo.fightSType.isMonster)
                    {
                        fe.hpR = FightTypeMonster.ProRatio(fe.hpR, "hpR");
                        fe.atkR = FightTypeMonster.ProRatio(fe.atkR, "atkR");
                        fe.defWR = FightTypeMonster.ProRatio(fe.defWR, "defWR");
                        fe.defMR = FightTypeMonster.ProRatio(fe.defMR, "defMR");
                    }
                }
                fightRoleVo = GameInfo.Fe2FightRoleVo(fe, buffController.roleBase.Data.type, FightRoleType.Role);
                fightRoleVo.isCall = true;
                if (isUsePro)
                {
                    fightRoleVo.SetPro(buffController.roleBase.Data.property, float.Parse(data.listDatas[i]["hpR"].ToString()), float.Parse(data.listDatas[i]["atkR"].ToString()), float.Parse(data.listDatas[i]["defWR"].ToString()), float.Parse(data.listDatas[i]["defMR"].ToString()), false);
                }

                fightRoleVo.startAi = true;
                if (data.listDatas[i].Keys.Contains("appear"))
                {
                    fightRoleVo.isAppear = true;
                    fightRoleVo.appearState = data.listDatas[i]["appear"].ToString();
                }

                AppearVo appearVo = new AppearVo();
                appearVo.isFirst = false;
                appearVo.isCall = true;
                appearVo.creatorPos = creatorPos;
                appearVo.armPos = armPos;
                appearVo.creatorPace = buffController.roleBase.Face;
                Vector3 pos = AppearManager.AppearPos(fightRoleVo, appearVo, 0);

                // The summon is added with the summoner's m_tag.
                RoleBase roleBase = BaseISingleton<InGameManager>.I.AddCommonRole(fightRoleVo, buffController.roleBase.m_tag, true, pos, false, false);
                if(roleBase.canInitPos)
                {
                    roleBase.initCallPos();
                }
                roles.Add(roleBase);
                // The summon's lifetime buff is a clone of the summoning buff's base data with
                // type 999 and state -1. The state of -1 gets it past AddBuff's refusal of state-0
                // buffs on an invincible role.
                Base_skill_buff baseSkillBuff = CloneObject.Clone(data.userSkillBuff.BaseSkillBuff) as Base_skill_buff;
                baseSkillBuff.type = 999;
                baseSkillBuff.state = -1;
                User_skill_buff user_skill_buff = new User_skill_buff(data.userSkillBuff.lv, data.userSkillBuff.bid);
                user_skill_buff.BaseSkillBuff = baseSkillBuff;
               // The result is cast to TimeHandleBuffData, so type 999 must select a buff whose
               // entries are of that class. Its removeBuff callback is set to kill the summon
               // through HpZero and DeathAction.
               var timeHandleBuffData = roleBase.m_buffController.AddBuff(data.eid, data.owner, user_skill_buff, null, null) as TimeHandleBuffData;
                timeHandleBuffData.removeBuff = ()=> {
                    roleBase.HpZero(true);
                    roleBase.DeathAction(true);
                };
            }
        }

        private void CleanRoles(int hash)
        {

            // Only roles that are not already dying are killed; afterwards the whole list is
            // emptied, dead or alive.
            for (int i = 0, length = dicRoles[hash].Count; i < length; i++)
            {
                if (!dicRoles[hash][i].IsInDie)
                {
                    dicRoles[hash][i].HpZero(true);
                    dicRoles[hash][i].DeathAction(true);
                }
            }
            dicRoles[hash].Clear();
        }

        private void CleanRolesAll()
        {
            // Enumerating is fine here because CleanRoles only empties the lists and never changes
            // the dictionary's keys.
            foreach (KeyValuePair<int, List<RoleBase>> kv in dicRoles)
            {
                CleanRoles(kv.Key);
            }
        }

        private void JudgeClean(BaseBuffData data)
        {
            CallBuffData callData = data as CallBuffData;
            // callMax 0 means no cap: the old batch is killed before a new one spawns, so one
            // batch lives at a time. With a cap, batches accumulate and IsCanSkill limits them.
            if (callData.callMax == 0)
            {
                CleanRoles(data.GetHashCode());
            }
        }

        public override void RemoveBuff()
        {
            // Summons are killed first, and then the base removal runs.
            CleanRolesAll();
            base.RemoveBuff();
        }

        public override void CreateEffect(BaseBuffData data)
        {
            // Spawning happens here, so every CreateEffect call, on the first add and on each
            // refresh, produces a new batch.
            AddRoles(data as CallBuffData);
            if (!string.IsNullOrEmpty(data.effPath))
            {
                string path = data.effPath;

                GameObject obj = LoadManager.GetBundleAsset<GameObject>("fight/eff", path);
                BaseISingleton<EffectManager>.I.RegisterAssetPool(path.GetHashCode(), obj);
                int hash = data.GetHashCode();
                List<RoleBase> roleList = dicRoles[hash];
                // Starts at the first role of the batch just added. With 5 tracked roles and 2
                // call entries this gives indices 3 and 4, so only the new summons get the effect.
                for (int i = roleList.Count - (data as CallBuffData).listDatas.Count,
                        length = roleList.Count; i < length; i++)
                {
                    Vector3 effectPos = roleList[i].m_transform.position;
                    // buffEffect, currentBuff and destroyEffect are overwritten on each pass, so
                    // after the loop they hold the last summon's values. Each effect follows its
                    // summon's transform.
                    buffEffect = BaseISingleton<EffectManager>.I.Create(path.GetHashCode(), effectPos, Quaternion.identity, 1f, true);
                    EffectController controller = buffEffect.GetComponent<EffectController>();
                    controller.SetTarget(roleList[i].m_transform, Vector3.zero);
                    controller.SetCheckLoop(true);
                    currentBuff = path;
                    destroyEffect = data.effPath2;
                }
            }
        }

        public override BaseBuffData AddBuff(int eid, Object owner, BaseBuff.BuffType type, User_skill_buff data, Property property, object obj)
        {
            // Nothing is summoned for a dead role.
            if (buffController.roleBase.IsDie)
            {
                return null;
            }
            // An entry matches on both eid and buff id; any other pair creates a new entry with
            // its own summon list.
            BaseBuffData targetData = buffs.Find(x => x.eid == eid && x.buffId == data.BaseSkillBuff.id);
            buffType = type;
            if (targetData == null)
            {
                BaseBuffData baseBuffData = CreateBuffData();
                baseBuffData.property = property;
                baseBuffData.buffType = type;
                CallBuffData callBuffData = baseBuffData as CallBuffData;
                callBuffData.userSkillBuff = data;
                InitBaseData(baseBuffData, eid, owner, data);

                // The first batch is spawned before the entry joins buffs.
                CreateEffect(callBuffData);

                //创建完添加到列表,方便计算
                buffs.Add(baseBuffData);
                return baseBuffData;
            }
            else
            {
                //添加完继续叠加显示
                targetData.property = property;
                // A refresh restarts the timer and reloads duration, data and owner. JudgeClean
                // reads callMax as it was last parsed, because ResolveData only runs after it.
                // With callMax 0, the old batch is killed before the new one is added under the
                // same hash.
                targetData.currentTime = 0;
                targetData.buffData = data.BaseSkillBuff.data;
                targetData.duration = data.Duration;
                targetData.owner = owner;
                CallBuffData callBuffData = targetData as CallBuffData;
                callBuffData.userSkillBuff = data;
                JudgeClean(targetData);
                targetData.ResolveData(this);
                CreateEffect(targetData);

                return targetData;
            }
        }

        public bool IsCanSkill(Base_skill_buff buff)
        {
            // Matches on buff id alone, unlike AddBuff, so when several entries share an id the
            // first one found decides.
            BaseBuff.BaseBuffData targetData = buffs.Find(x =>
                x.buffId == buff.id);
            if (targetData == null)
            {
                return true;
            }
            CallBuffData callData = targetData as CallBuffData;
            if (callData.callMax == 0)
            {
                return true;
            }

            int hash = callData.GetHashCode();
            // Prunes roles that are already dying, stepping back and shrinking length after each
            // removal. For example, callMax 3 with 3 tracked roles of which 1 is dying leaves 2,
            // so another summon is allowed.
            for (int i = 0, length = dicRoles[hash].Count; i < length; i++)
            {
                if (dicRoles[hash][i].IsInDie)
                {
                    dicRoles[hash].RemoveAt(i);
                    i--;
                    length--;
                }
            }
            return callData.callMax > dicRoles[hash].Count;
        }
    }
}
