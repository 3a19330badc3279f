/*
 * Turns one AI step description into actions on a RoleBase. CaseType reads an AIChangeVo's type
 * and routes it to a private handler that moves, waits, turns or attacks through the role's own
 * methods. AtkData and HurtUpData supply the weighted action lists, which subclasses override for
 * each enemy. ToNear and Wait pick the next skill with ChooseSkill and store it in role.curAtk,
 * and may set role.isToComb. AttackCur, which the lists place after them, reads both values back,
 * so it depends on one of them having run first. Most handlers that cannot act hand over to
 * role.ChangeAI, and timed steps end through OnRandomTimeEnd scheduled on the role.
 */
#region U3DAPI
using UnityEngine;
using Object = UnityEngine.Object;
#endregion

#region UnitySystemAPI
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;

#endregion
#region ES2API
#endregion
#region DOTweenAPI
#endregion
#region LIVE2D
#endregion
namespace AI
{
    public class BaseCommon : IAIData
    {
        /// <summary>
        /// Result of ChooseSkill. sd is the chosen skill, or null when nothing could be picked.
        /// canRideSkill tells the caller to call role.PlayRideSkill once FlagAttack holds.
        /// </summary>
        private class ChooseSkillVo
        {
            public SkillData sd;
            public bool canRideSkill;
        }

        public BaseCommon()
        {
        }

        /// <summary>
        /// Returns null here; every derived class in these files overrides it with its own list of
        /// weighted actions.
        /// </summary>
        public virtual AIVo AtkData()
        {
            return null;
        }

        /// <summary>
        /// Default hurt reaction: one action of weight 100 holding a single ChangeAtkAction change,
        /// which CaseType has no case for. BravenEliteData and CleverEliteData replace it.
        /// </summary>
        public virtual AIVo HurtUpData()
        {
            AIVo ret = new AIVo();
            ret.data = new List<AIActionVo>();
            AIActionVo ad = new AIActionVo();
            ad.weight = 100;
            ad.list = new List<AIChangeVo>();
            AIChangeVo ac = new AIChangeVo();
            ac.type = AIChangeType.ChangeAtkAction;
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

        /// <summary>
        /// Resolves the attack name from vo.data, which must be non-null because GetType is called
        /// on it. A string is used as is. A List&lt;RandomStatus&gt; is split into parallel key and
        /// weight lists, and the index GameData.GetIdWeight returns picks the key. The role then
        /// starts a normal attack or presses the skill button; when neither happens it asks
        /// role.ChangeAI for the next step.
        /// </summary>
        private void Attack(AIChangeVo vo, RoleBase role)
        {
            string attack = string.Empty;
            if (vo.data.GetType() == typeof(string))
            {
                attack = vo.data as string;
                // AttackCounter is replaced by the value Util.Random.GetRandom returns from
                // role.atkState, the same array ChooseSkill falls back on.
                if (attack == "AttackCounter")
                {
                    attack = Util.Random.GetRandom(role.atkState);
                }
            }
            else if (vo.data.GetType() == typeof(System.Collections.Generic.List<RandomStatus>))
            {
                var data = vo.data as System.Collections.Generic.List<RandomStatus>;
                System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<float> weights = new System.Collections.Generic.List<float>();
                for (int i = 0, iMax = data.Count; i < iMax; ++i)
                {
                    keys.Add(data[i].status);
                    weights.Add(data[i].weight);
                }
                // An empty status list leaves attack as the empty string, which is then passed to
                // GetCanSkill.
                if (weights.Count > 0)
                {
                    int index = GameData.GetIdWeight(weights);
                    attack = keys[index];
                }
            }

            // flag records whether an attack or skill actually started. It stays false for names
            // GetCanSkill refuses, names that are neither attacks nor skills, and skills blocked
            // by the shared cooldown.
            var flag = false;
            if (role.GetCanSkill(attack))
            {
                if (GameInfo.IsAttack(attack))
                {
                    // Attack1 to Attack4 map to controller types 0 to 3; any other name
                    // GameInfo.IsAttack accepts keeps type 0.
                    int type = 0;
                    switch (attack)
                    {
                        case "Attack1":
                            type = 0;
                            break;
                        case "Attack2":
                            type = 1;
                            break;
                        case "Attack3":
                            type = 2;
                            break;
                        case "Attack4":
                            type = 3;
                            break;
                    }
                    role.ControllerNormalAttack(type, 0);
                    flag = true;
                }
                else if (GameInfo.IsSkill(attack) || GameInfo.IsAtkInSkill(attack))
                {
                    if (role.GetCanSkill(attack))
                    {
                        // The shared cooldown gates the skill only when a PublicCdManager instance
                        // is valid; without one the skill button is pressed.
                        if (!BaseISingleton<PublicCdManager>.IsValid() || BaseISingleton<PublicCdManager>.I.IsCanUseSkill(role))
                        {
                            role.ClickButtonSkill(attack);
                            flag = true;
                        }
                    }
                }
            }
            if (!flag)
            {
                role.ChangeAI();
            }
        }

        /// <summary>
        /// Runs the skill that ToNear or Wait stored in role.curAtk. With no stored state it
        /// returns control to ChangeAI at once, before turning.
        /// </summary>
        private void AttackCur(AIChangeVo vo, RoleBase role)
        {
            string attack = string.Empty;
            if (role.curAtk == null || string.IsNullOrEmpty(role.curAtk.state))
            {
                role.ChangeAI();
                return;
            }
            attack = role.curAtk.state;
            // 朝向主角
            role.FaceArm();
            // isToComb, set to true by ChooseSkill's Attack1 fallback, takes precedence over the
            // stored state and starts the combo through ASetNormalAttack.
            if (role.isToComb)
            {
                role.ASetNormalAttack();
            }
            else if (GameInfo.IsAttack(attack))
            {
                // Same Attack1–Attack4 to 0–3 mapping as in Attack, but here no GetCanSkill check
                // comes before a normal attack.
                int type = 0;
                switch (attack)
                {
                    case "Attack1":
                        type = 0;
                        break;
                    case "Attack2":
                        type = 1;
                        break;
                    case "Attack3":
                        type = 2;
                        break;
                    case "Attack4":
                        type = 3;
                        break;
                }
                role.ControllerNormalAttack(type, 0);
            }
            else if (GameInfo.IsSkill(attack) || attack.Equals("Aoyi"))
            {
                // Aoyi is accepted even if GameInfo.IsSkill does not list it. A skill blocked by
                // GetCanSkill or the shared cooldown ends in ChangeAI instead of a button press.
                if (role.GetCanSkill(attack))
                {
                    if (!BaseISingleton<PublicCdManager>.IsValid() || BaseISingleton<PublicCdManager>.I.IsCanUseSkill(role))
                    {
                        role.ClickButtonSkill(attack);
                        return;
                    }
                }
                role.ChangeAI();
            }
            else
            {
                role.ChangeAI();
            }
        }

        /// <summary>
        /// Makes the role back off. When vo.data is a RandomFloat, it schedules OnRandomTimeEnd on
        /// the role to end the step; with other data or none, nothing is scheduled here.
        /// </summary>
        private void Back(AIChangeVo vo, RoleBase role)
        {
            var data = vo.data as RandomFloat;
            role.Back();
            if (data != null)
            {
                float time = 0;
                // In PvP the configured time is ignored and a delay is drawn between 0.5 and 1
                // second, both ends inclusive for the float Range.
                if (GameInfo.fightSType.isPvp)
                {
                    time = UnityEngine.Random.Range(0.5f, 1f);
                }
                else
                {
                    time = data.data;
                }
                role.Invoke("OnRandomTimeEnd", time);
            }
        }

        /// <summary>
        /// Same pattern as Back without the PvP override: the delay is always the RandomFloat's
        /// data value.
        /// </summary>
        private void Stay(AIChangeVo vo, RoleBase role)
        {
            var data = vo.data as RandomFloat;
            role.Stay();
            if (data != null)
            {
                role.Invoke("OnRandomTimeEnd", data.data);
            }
        }

        /// <summary>
        /// Chooses the next skill, stores it in role.curAtk and moves toward role.pAarm until
        /// FlagAttack reports true. Once it does, the role either steps back to the skill's
        /// distance or reports the step done through role.aiM.OnCompleteChange. Until then it may
        /// sprint when the gap is large. With no skill chosen it queues ChangeAI after 0.001
        /// seconds, and with no pAarm it does nothing further.
        /// </summary>
        private void ToNear(AIChangeVo vo, RoleBase role)
        {
            // A missing ToNearVo is replaced by a new one, so that type's field defaults apply.
            var data = vo.data as ToNearVo;
            if (data == null)
            {
                data = new ToNearVo();
            }
            var cv = this.ChooseSkill(data.atk, data.canSkill, role);
            role.curAtk = cv.sd;
            var flag = cv.canRideSkill;
            if (role.curAtk == null)
            {
                role.Invoke("ChangeAI", 0.001f);
            }
            else if (role.pAarm != null)
            {
                // Any queued ChangeAI is cancelled before the approach goes on, and
                // AtkValidTimeEnd is queued 4 seconds out.
                role.CancelInvoke("ChangeAI");
                role.Invoke("AtkValidTimeEnd", 4f);
                bool flagAttack = role.FlagAttack(role.pAarm);
                if (flagAttack)
                {
                    if (!float.IsPositiveInfinity(role.curAtk.bs.distanceAtk))
                    {
                        // The step-back runs only for skills with a finite distanceAtk. It then
                        // runs always when toDistance is 1, or else by chance: Range(0, 10000)
                        // returns 0 to 9999, so a backToMaxAtkDisRate of 0.2 passes for 2000 of
                        // the 10000 values, a 20% chance.
                        if (role.curAtk.bs.toDistance == 1 || (data.backToMaxAtkDisRate != 0 && UnityEngine.Random.Range(0, 10000) < data.backToMaxAtkDisRate * 10000))
                        {
                            role.xForNeedBack = role.m_transform.position.x;
                            var dis = Vector2.Distance(new Vector2(role.m_transform.position.x, 0), new Vector2(role.pAarm.transform.position.x, 0));
                            // disNeedBack is the distance still to cover, measured on x only.
                            // Example: a skill distance of 5, with the role at x 2 and the target
                            // at x 4, gives 5 - 2 = 3.
                            role.disNeedBack = role.curAtk.distance - dis;
                            role.xLast = -999999;
                            role.BackToAtk();
                            // Returning here skips PlayRideSkill and OnCompleteChange for this
                            // call.
                            return;
                        }
                    }
                    if (flag)
                    {
                        role.PlayRideSkill();
                    }
                    // Reports the current change, role.curAiCvo, as complete to role.aiM. In every
                    // action list built in these files, a ToNear is followed by AttackCur.
                    role.aiM.OnCompleteChange(role.curAiCvo);
                }
                else
                {
                    float dis = role.m_transform.position.x;
                    if (role.IsExistStatus("Rush"))
                    {
                        if (!TeachStepManage.IsTeach())
                        {
                            // Sprinting needs the Rush status, no active teaching step and a roll
                            // under sprintRate. A rate of 0.1 passes 1000 of 10000 values, while 1
                            // passes all of them.
                            if (UnityEngine.Random.Range(0, 10000) < data.sprintRate * 10000)
                            {
                                // The target must be farther away on x than sprintDis plus the
                                // skill's distanceAtk. For example, sprintDis 3 and distanceAtk 2
                                // need a gap above 5.
                                if (Mathf.Abs(role.pAarm.transform.position.x - dis) > role.sprintDis + role.curAtk.bs.distanceAtk)
                                {
                                    role.FaceArm();
                                    role.Sprint(role.Face);
                                    return;
                                }
                            }
                        }
                    }
                    // Whenever a sprint condition fails, the role falls back to a plain walk
                    // toward the target.
                    role.ToNear();
                }
            }
        }

        /// <summary>
        /// Like ToNear, but without moving. It picks and stores the skill, then completes the step
        /// only if FlagAttack already holds. Otherwise it queues ChangeAI after timeWait seconds,
        /// or schedules nothing when timeWait is 0, leaving the 4-second AtkValidTimeEnd to run.
        /// </summary>
        private void Wait(AIChangeVo vo, RoleBase role)
        {
            var data = vo.data as WaitVo;
            if (data == null)
            {
                data = new WaitVo();
            }
            var cv = this.ChooseSkill(data.atk, data.canSkill, role);
            role.curAtk = cv.sd;
            var flag = cv.canRideSkill;
            if (role.curAtk == null)
            {
                role.Invoke("ChangeAI", 0.001f);
            }
            else if (role.pAarm != null)
            {
                role.Invoke("AtkValidTimeEnd", 4f);
                role.CancelInvoke("ChangeAI");
                var flagAttack = role.FlagAttack(role.pAarm);
                if (flagAttack)
                {
                    if (flag)
                    {
                        role.PlayRideSkill();
                    }
                    role.aiM.OnCompleteChange(role.curAiCvo);
                }
                else
                {
                    if (data.timeWait != 0)
                    {
                        role.Invoke("ChangeAI", data.timeWait);
                    }
                }
            }
        }

        private void Combo(AIChangeVo vo, RoleBase role)
        {
            role.ASetNormalAttack();
        }

        /// <summary>
        /// Sprints in the current facing only when the role has the Rush status and no teaching
        /// step is active; every other case hands over to ChangeAI.
        /// </summary>
        private void Sprint(AIChangeVo vo, RoleBase role)
        {
            if (role.IsExistStatus("Rush"))
            {
                if (TeachStepManage.IsTeach())
                {
                    role.ChangeAI();
                }
                else
                {
                    role.SetStatusNow("Idle", 0);
                    role.Sprint(role.Face);
                }
            }
            else
            {
                role.ChangeAI();
            }
        }

        /// <summary>
        /// Any facing other than right, including unexpected values, becomes right.
        /// </summary>
        private void ChangeFace(AIChangeVo vo, RoleBase role)
        {
            if (role.Face == "right")
            {
                role.SetFace("left");
            }
            else
            {
                role.SetFace("right");
            }
            role.ChangeAI();
        }

        /// <summary>
        /// Walks forward for data.time.data seconds unless FlagAttack already holds, in which case
        /// ChangeAI is asked for the next step. vo.data must be a ForwardVo with time set, as both
        /// are dereferenced without a null check.
        /// </summary>
        private void Forward(AIChangeVo vo, RoleBase role)
        {
            if (role.FlagAttack(role.pAarm))
            {
                role.ChangeAI();
            }
            else
            {
                var data = vo.data as ForwardVo;
                // face -1 turns left and 1 turns right; any other value keeps the current facing.
                if (data.face == -1)
                {
                    role.SetFace("left");
                }
                else if (data.face == 1)
                {
                    role.SetFace("right");
                }
                role.Forward();
                role.Invoke("OnRandomTimeEnd", data.time.data);
            }
        }

        /// <summary>
        /// Entry point for one change: routes by vo.type to the handlers above. ChangeAtkAction,
        /// MoveDown, MoveUp and Squat have no case, so this method does nothing for them.
        /// </summary>
        public virtual void CaseType(AIChangeVo vo, RoleBase role)
        {
            switch (vo.type)
            {
                case AIChangeType.Attack:
                    this.Attack(vo, role);
                    break;
                case AIChangeType.AttackCur:
                    this.AttackCur(vo, role);
                    break;
                case AIChangeType.Back:
                    this.Back(vo, role);
                    break;
                case AIChangeType.Stay:
                    this.Stay(vo, role);
                    break;
                case AIChangeType.ToNear:
                    this.ToNear(vo, role);
                    break;
                case AIChangeType.Wait:
                    this.Wait(vo, role);
                    break;
                case AIChangeType.Combo:
                    this.Combo(vo, role);
                    break;
                case AIChangeType.Sprint:
                    this.Sprint(vo, role);
                    break;
                case AIChangeType.ChangeFace:
                    this.ChangeFace(vo, role);
                    break;
                case AIChangeType.Forward:
                    this.Forward(vo, role);
                    break;
            }
        }

        /// <summary>
        /// Picks the skill for the coming attack. A non-empty atk is looked up directly. Otherwise,
        /// when canSkill is set and the shared cooldown allows it, Aoyi wins if usable; failing
        /// that, the highest-priority usable skill is taken, with unused skills ahead of used ones.
        /// Without any skill it falls back to Attack1 or a random atkState entry. The skill scan
        /// never adds Mount and only flags it through canRideSkill.
        /// </summary>
        private ChooseSkillVo ChooseSkill(string atk, bool canSkill, RoleBase role)
        {
            ChooseSkillVo ret = new ChooseSkillVo();
            var flagCanUseSkill = true;
            // flagCanUseSkill stays true when no PublicCdManager instance is valid, so the
            // cooldown gate applies only when one exists.
            if (BaseISingleton<PublicCdManager>.IsValid())
            {
                flagCanUseSkill = BaseISingleton<PublicCdManager>.I.IsCanUseSkill(role);
            }
            ret.canRideSkill = false;
            if (string.IsNullOrEmpty(atk))
            {
                // canSkill false skips both Aoyi and the skill scan, leaving only the
                // normal-attack fallback below.
                if (canSkill && role.GetCanSkill("Aoyi") && flagCanUseSkill)
                {
                    ret.sd = role.Data.skills["Aoyi"];
                }
                else
                {
                    bool flag = false;
                    if (canSkill)
                    {
                        List<SkillData> canList = new List<SkillData>();
                        foreach (var item in role.Data.skills)
                        {
                            if (role.GetCanSkill(item.Key))
                            {
                                if (flagCanUseSkill)
                                {
                                    if (item.Key.Equals("Mount"))
                                    {
                                        ret.canRideSkill = true;
                                        continue;
                                    }
                                    if (GameInfo.IsSkill(item.Key))
                                    {
                                        canList.Add(role.Data.skills[item.Key]);
                                    }
                                }
                            }
                        }
                        //因为优先级相同时，可能优先放置其他技能，会出现战卡无法放置超杀，所以规定已经使用过的技能优先级靠后
                        canList.Sort(delegate (SkillData s1, SkillData s2)
                        {
                            // Unused skills sort before used ones, and within each group a higher
                            // bs.priority comes first. For unused A(3), unused B(3) and used C(5),
                            // the order is A, B, C.
                            if (s1.isUsed != s2.isUsed)
                            {
                                return (s1.isUsed == true) ? 1 : -1;
                            }
                            return s2.bs.priority.CompareTo(s1.bs.priority);
                        });
                        if (canList.Count > 0)
                        {
                            flag = true;
                            List<SkillData> tempL = new List<SkillData>();
                            // Only the leading run with the first item's priority is kept, and one
                            // entry is drawn from it at random. In the A, B, C example, A and B
                            // qualify and C does not.
                            int tempPriority = canList[0].bs.priority;
                            foreach (var item in canList)
                            {
                                if (item.bs.priority == tempPriority)
                                {
                                    tempL.Add(item);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            ret.sd = tempL[UnityEngine.Random.Range(0, tempL.Count)];
                        }
                    }
                    if (!flag)
                    {
                        // 随机使用Attack1
                        var random = UnityEngine.Random.Range(1, 1000);
                        // Range(1, 1000) yields 1 to 999, so this branch takes 50 of 999 outcomes,
                        // about 5%, and it also needs an Attack1 entry. It sets isToComb for
                        // AttackCur.
                        if (random <= 50 && role.Data.skills.ContainsKey("Attack1"))
                        {
                            role.isToComb = true;
                            ret.sd = role.Data.skills["Attack1"];
                        }
                        else
                        {
                            role.isToComb = false;
                            var index = 0;
                            // An empty atkState leaves sd null, and ToNear and Wait answer that by
                            // queuing ChangeAI.
                            if (role.atkState.Length > 0)
                            {
                                index = UnityEngine.Random.Range(0, role.atkState.Length);
                                ret.sd = role.Data.skills[role.atkState[index]];
                            }
                        }
                    }
                }
            }
            else
            {
                ret.sd = role.Data.skills[atk];
            }
            return ret;
        }
    }


}
