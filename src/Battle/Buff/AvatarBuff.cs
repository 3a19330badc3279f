/*
 * Spawns weakened copies of the buffed fighter while an avatar buff is applied. AddBuff first
 * kills any copies from an earlier application, then creates or refreshes the entry. CreateEffect
 * calls AddRoles, which clones the owner's data once per item in listDatas, scales the stats,
 * strips skills and spawns each copy; CreateEffect then attaches the buff effect to every copy.
 * Each copy gets its own timed buff whose removal callback kills it, so the copies do not depend
 * on this component to end.
 */
using Effect;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle.Buff
{
    public class AvatarBuff : BaseBuff
    {
        /// <summary>
        /// Holds the copies from the latest AddRoles call. It is null until the first call and is
        /// replaced, not appended to, on each call, so CleanRoles reaches only the latest batch.
        /// </summary>
        public List<RoleBase> listRole;

        protected override BaseBuffData CreateBuffData()
        {
            return new AvatarBuffData();
        }

        void AddRoles(AvatarBuffData data)
        {
            listRole = new List<RoleBase>();
            FightRoleVo roleVo = null;
            // Declared outside the loop, so the random x offsets below accumulate: each copy is
            // placed relative to the previous copy's spot, not the owner's.
            Vector3 point = buffController.roleBase.m_transform.position;
            for (int i = 0, max = data.listDatas.Count; i < max; i++) {
                roleVo = CloneObject.Clone(buffController.roleBase.Data, true) as FightRoleVo;
                // Each listDatas item scales the clone's stats by its own ratios, e.g. attack 200
                // with atkR 0.5 gives 100.
                roleVo.property.attack *= data.listDatas[i].atkR;
                roleVo.property.pDef *= data.listDatas[i].defWR;
                roleVo.property.mDef *= data.listDatas[i].defMR;
                roleVo.property.hp *= data.listDatas[i].hpR;
                // Current and max HP both take the scaled value, so the copy starts at full
                // health: property hp 1000 with hpR 0.3 gives hp and maxHp of 300, however wounded
                // the owner is.
                roleVo.hp = roleVo.maxHp = roleVo.property.hp;
                // 防止僵尸打僵尸死不了
                List<string> keys = new List<string>();
                // Keys are gathered first and removed in a second loop so the collection is not
                // changed while foreach is enumerating it.
                foreach (KeyValuePair<string, SkillData> item in roleVo.skills)
                {
                    if (GameInfo.IsSkill(item.Key)
                        || item.Key == "Aoyi" || item.Key == "Mount")
                    {
                        keys.Add(item.Key);
                    }
                }
                foreach (string item in keys)
                {
                    roleVo.skills.Remove(item);
                }
                // Copies are never leaders, carry no awards and always run AI; an owner whose AI
                // is None gives a copy with Common so it still acts.
                roleVo.leader = false;
                roleVo.awards = null;
                roleVo.startAi = true;
                if (roleVo.ai == AIAtkType.None)
                {
                    roleVo.ai = AIAtkType.Common;
                }

                // Random.Range with a float argument returns a float in [-1, 1], so each step
                // moves the point by up to one unit either way.
                point.x += UnityEngine.Random.Range(-1, 1.0f);
                // Spawned with the owner's m_tag at the shifted point.
                var role = InGameManager.I.AddCommonRole(roleVo, buffController.roleBase.m_tag, true, point, false, false);

                AppearVo appear = new AppearVo();
                appear.armPos = appear.creatorPos = point;
                appear.creatorPace = buffController.roleBase.Face;
                appear.isCall = true;
                appear.isFirst = false;
                // The loop index i is passed with appear settings that mark the role as called
                // rather than first-spawned and face it the same way as the owner.
                AppearManager.AppearPos(role.Data, appear, i);

                listRole.Add(role);
                // 添加被召唤者自身的buff
                Base_skill_buff skillBuff = CloneObject.Clone(data.userSkillBuff.BaseSkillBuff) as Base_skill_buff;
                // The timer buff for the copy is built from the avatar buff's own skill buff but
                // retyped as TimeHandleBuff, and its state of -1 is not the 0 that BecuredBuffData
                // purges.
                skillBuff.type = (int)BuffType.TimeHandleBuff;
                skillBuff.state = -1;
                User_skill_buff defBuff = new User_skill_buff(data.userSkillBuff.lv, data.userSkillBuff.bid);
                defBuff.BaseSkillBuff = skillBuff;
                var innerBuffData = role.m_buffController.AddBuff(data.eid, data.owner, defBuff, null, null) as TimeHandleBuffData;
                // When the copy's timer buff removes itself, the copy is killed, which ties the
                // copy's life to that buff.
                innerBuffData.removeBuff = () =>
                {
                    role.HpZero(true);
                    role.DeathAction(true);
                };
            }
        }

        void CleanRoles()
        {
            // Null before the first application, when there is nothing to kill.
            if (listRole == null)
                return ;
            for (int i = 0, max = listRole.Count; i < max; i++)
            {
                listRole[i].HpZero(true);
                listRole[i].DeathAction(true);
            }
        }

        public override void RemoveBuff()
        {
            base.RemoveBuff();
        }

        public override void CreateEffect(BaseBuffData data)
        {
            // Clones are spawned even when effPath is empty; only the visual effects depend on it.
            AddRoles(data as AvatarBuffData);
            if (!string.IsNullOrEmpty(data.effPath))
            {
                string effPath = data.effPath;
                var buff = LoadManager.GetBundleAsset<GameObject>("fight/eff", effPath);
                EffectManager.I.RegisterAssetPool(effPath.GetHashCode(), buff);
                // Unlike the base version, this creates an effect for every copy without checking
                // for an existing one, each with zero offset from its copy; buffEffect ends up
                // holding the last one created.
                for (int i = 0, max = listRole.Count; i < max; i++)
                {
                    var pos = listRole[i].m_transform.position;
                    buffEffect = EffectManager.I.Create(effPath.GetHashCode(), pos, Quaternion.identity, 1.0f, true);
                    var effController = buffEffect.GetComponent<EffectController>();
                    effController.SetTarget(listRole[i].m_transform, Vector3.zero);
                    effController.SetCheckLoop(true);

                    currentBuff = effPath;
                    destroyEffect = data.effPath2;
                }
            }
        }

        public override BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property, object obj)
        {
            // Runs before the IsDie check, so copies from an earlier application die even when the
            // new application is rejected.
            CleanRoles();
            if (buffController.roleBase.IsDie)
                return null;
            BaseBuffData buffData = buffs.Find((x) => x.eid == eid && x.buffId == data.BaseSkillBuff.id);
            buffType = type;
            if (buffData == null)
            {
                buffData = CreateBuffData();
                buffData.property = property;
                buffData.buffType = type;
                AvatarBuffData avatarData = buffData as AvatarBuffData;
                // Set before InitBaseData, whose ResolveData call may reach CreateEffect, so the
                // user skill buff is already in place.
                avatarData.userSkillBuff = data;
                InitBaseData(buffData, eid, owner, data);
                buffs.Add(buffData);
                return buffData;
            }
            // Refresh path: the timer restarts and the new config replaces the old, then
            // ResolveData runs again.
            buffData.property = property;
            buffData.currentTime = 0;
            buffData.buffData = data.BaseSkillBuff.data;
            buffData.duration = data.Duration;
            buffData.owner = owner;
            AvatarBuffData avatarBuffData = buffData as AvatarBuffData;
            avatarBuffData.userSkillBuff = data;
            buffData.ResolveData(this);
            return buffData;
        }
    }
}
