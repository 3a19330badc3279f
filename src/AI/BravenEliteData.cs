/*
 * Builds the elite attack plan with weights 70, 10, 5 and 15: an approach with a 10% sprint roll
 * followed by AttackCur, a standalone Sprint, a short Back and a longer Stay. It also replaces the
 * default hurt reaction with three actions that BaseCommon dispatches through CaseType.
 */
#region U3DAPI
using UnityEngine;
using Object = UnityEngine.Object;
#endregion

#region UnitySystemAPI
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#endregion
#region ES2API
#endregion
#region DOTweenAPI
#endregion
#region LIVE2D
#endregion
namespace AI
{
    public class BravenEliteData : BaseCommon
    {
        public BravenEliteData()
        {
        }

        public override AIVo AtkData()
        {
            AIVo ret = new AIVo();
            ret.data = new List<AIActionVo>();

            AIActionVo ad = new AIActionVo();
            ad.weight = 70;
            ad.list = new List<AIChangeVo>();
            AIChangeVo ac = new AIChangeVo();
            ac.type = AIChangeType.ToNear;
            ToNearVo tnv = new ToNearVo();
            tnv.sprintRate = 0.1f;
            ac.data = tnv;
            ad.list.Add(ac);
            ac = new AIChangeVo();
            ac.type = AIChangeType.AttackCur;
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 10;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            // BaseCommon.Sprint turns this into ChangeAI when the role lacks Rush or a teaching
            // step is active.
            ac.type = AIChangeType.Sprint;
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 5;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Back;
            ac.data = new RandomFloat(0.5f, 1.0f);
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 15;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Stay;
            ac.data = new RandomFloat(1.0f, 2);
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

        /// <summary>
        /// Hurt reaction: a Sprint and a counter Attack, each of weight 20 and tagged with
        /// statusJudge, plus a ChangeAtkAction of weight 0, for a total weight of 40.
        /// BaseCommon.Sprint checks Rush again itself, and BaseCommon.Attack swaps the
        /// AttackCounter string for a random atkState entry.
        /// </summary>
        public override AIVo HurtUpData()
        {
            AIVo ret = new AIVo();
            ret.data = new List<AIActionVo>();

            AIActionVo ad = new AIActionVo();
            ad.weight = 20;
            ad.statusJudge = "Rush";
            ad.list = new List<AIChangeVo>();
            AIChangeVo ac = new AIChangeVo();
            ac.type = AIChangeType.Sprint;
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 20;
            ad.statusJudge = "AttackCounter";
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Attack;
            ac.data = "AttackCounter";
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 0;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.ChangeAtkAction;
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

    }


}
