/*
 * Builds a two-action plan. Weight 85 approaches and then runs AttackCur, and weight 15 stays in
 * place for the RandomFloat(0.5f, 1.0f) data value. The approach sets sprintRate to 0.1, so the
 * ToNear sprint roll passes for 1000 of 10000 values, a 10% chance, when the role has Rush and is
 * far enough away.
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
    public class BravenData : BaseCommon
    {
        public BravenData()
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
            ToNearVo tnv = new ToNearVo();
            tnv.sprintRate = 0.1f;
            ac.data = tnv;
            ad.list.Add(ac);
            ac = new AIChangeVo();
            ac.type = AIChangeType.AttackCur;
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 15;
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
