/*
 * Builds a single action of weight 100: an approach, then AttackCur. sprintRate 1 makes the ToNear
 * roll always pass, since Range(0, 10000) never reaches 10000. The role therefore sprints whenever
 * it has Rush, no teaching step is active and the gap exceeds sprintDis plus the skill's
 * distanceAtk.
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
    public class HeroData : BaseCommon
    {
        public HeroData()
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
            ac.type = AIChangeType.ToNear;
            ToNearVo tn = new ToNearVo();
            tn.sprintRate = 1;
            ac.data = tn;
            ad.list.Add(ac);
            ac = new AIChangeVo();
            ac.type = AIChangeType.AttackCur;
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

    }


}
