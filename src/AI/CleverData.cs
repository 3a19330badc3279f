/*
 * Builds a three-action plan with weights 85, 5 and 10: an approach followed by AttackCur, a short
 * Back and a short Stay, both of the latter with RandomFloat(0.5f, 1.0f). The approach sets
 * backToMaxAtkDisRate to 0.2. Once FlagAttack holds and the skill has a finite distanceAtk, ToNear
 * therefore steps back to the skill's distance in about 20% of cases, and always when toDistance
 * is 1.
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
    public class CleverData : BaseCommon
    {
        public CleverData()
        {
        }

        public override AIVo AtkData()
        {
            AIVo ret = new AIVo();
            ret.data = new List<AIActionVo>();

            AIActionVo ad = new AIActionVo();
            ad.weight = 85;
            ad.list = new List<AIChangeVo>();
            AIChangeVo ac = new AIChangeVo();
            ac.type = AIChangeType.ToNear;
            ToNearVo tn = new ToNearVo();
            tn.backToMaxAtkDisRate = 0.2f;
            ac.data = tn;
            ad.list.Add(ac);
            ac = new AIChangeVo();
            ac.type = AIChangeType.AttackCur;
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
            ad.weight = 10;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Stay;
            ac.data = new RandomFloat(0.5f, 1.0f);
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

    }


}
