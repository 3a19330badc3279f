/*
 * Builds the AI tables for this enemy type. AtkData returns weighted action entries for its attack
 * behaviour: approach then attack, walk forward, back off, or stand still. HurtUpData returns the
 * entries used when it is hurt: a counter attack gated by a status check, or a switch of attack
 * action. Each AIActionVo pairs a weight with an ordered list of AIChangeVo steps, and the type of
 * each step's data object depends on the step type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AI
{
    /// <summary>
    /// 吸血鬼 的AI配置
    /// </summary>
    public class VampireData : BaseCommon
    {
		public VampireData():base()
		{

		}
        /// <summary>
        /// Four entries with weights 80, 10, 10 and 0, summing to 100; the first is the only one
        /// with two steps, moving close before attacking the current target.
        /// </summary>
        public override AIVo AtkData()
        {
            AIVo atkVo = new AIVo();
            atkVo.data = new List<AIActionVo>();

            AIActionVo avo = new AIActionVo();
            avo.weight = 80;
            avo.list = new List<AIChangeVo>();
            AIChangeVo cvo = new AIChangeVo();
            cvo.type = AIChangeType.ToNear;
            ToNearVo nvo = new ToNearVo();
            nvo.sprintRate = 0.1f;
            cvo.data = nvo;
            avo.list.Add(cvo);
            // A fresh AIChangeVo is needed for each step; reusing the previous instance would
            // overwrite the ToNear step that is already in the list.
            cvo = new AIChangeVo();
            cvo.type = AIChangeType.AttackCur;
            avo.list.Add(cvo);
            atkVo.data.Add(avo);

            avo = new AIActionVo();
            avo.weight = 10;
            avo.list = new List<AIChangeVo>();
            cvo = new AIChangeVo();
            cvo.type = AIChangeType.Forward;
            ForwardVo fvo = new ForwardVo();
            // Forward wraps its duration range in a ForwardVo, while Back and Stay below store the
            // RandomFloat directly in data, so whatever reads a step must cast data according to
            // its type.
            fvo.time = new RandomFloat(1, 2);
            cvo.data = fvo;
            avo.list.Add(cvo);
            atkVo.data.Add(avo);

            avo = new AIActionVo();
            avo.weight = 10;
            avo.list = new List<AIChangeVo>();
            cvo = new AIChangeVo();
            cvo.type = AIChangeType.Back;
            cvo.data = new RandomFloat(1, 2);
            avo.list.Add(cvo);
            atkVo.data.Add(avo);
            
            avo = new AIActionVo();
            avo.weight = 0;
            avo.list = new List<AIChangeVo>();
            cvo = new AIChangeVo();
            cvo.type = AIChangeType.Stay;
            cvo.data = new RandomFloat(1, 2);
            avo.list.Add(cvo);
            atkVo.data.Add(avo);
            
            return atkVo;
        }

        /// <summary>
        /// The first entry carries statusJudge "AttackCounter" and its Attack step names the same
        /// string as data; the second entry's ChangeAtkAction step carries no data at all.
        /// </summary>
        public override AIVo HurtUpData()
        {
            AIVo vo = new AIVo();
            vo.data = new List<AIActionVo>();

            AIActionVo avo = new AIActionVo();
            avo.weight = 20;
            avo.statusJudge = "AttackCounter";
            avo.list = new List<AIChangeVo>();
            AIChangeVo cvo = new AIChangeVo();
            cvo.type = AIChangeType.Attack;
            cvo.data = "AttackCounter";
            avo.list.Add(cvo);
            vo.data.Add(avo);

            avo = new AIActionVo();
            avo.weight = 0;
            avo.list = new List<AIChangeVo>();
            cvo = new AIChangeVo();
            cvo.type = AIChangeType.ChangeAtkAction;
            avo.list.Add(cvo);
            vo.data.Add(avo);

            return vo;
        }
    }
}
