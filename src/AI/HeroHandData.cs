/*
 * Builds a single action of weight 100 that never moves toward the target. Wait picks a normal
 * attack with canSkill false and completes only when FlagAttack already holds, and AttackCur then
 * runs it. timeWait keeps its WaitVo default, and BaseCommon queues ChangeAI only when that value
 * is non-zero.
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
    public class HeroHandData : BaseCommon
    {
        public HeroHandData()
        {
        }

        public override AIVo AtkData()
        {
            AIVo ret = new AIVo();
            ret.data = new List<AIActionVo>();

            AIActionVo ad = new AIActionVo();
            ad.weight = 100;
            ad.list = new List<AIChangeVo>();
            AIChangeVo ac = new AIChangeVo();
            ac.type = AIChangeType.Wait;
            WaitVo wt = new WaitVo();
            wt.canSkill = false;
            ac.data = wt;
            ad.list.Add(ac);
            ac = new AIChangeVo();
            ac.type = AIChangeType.AttackCur;
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }
    }


}
