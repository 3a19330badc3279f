/*
 * Builds one action of weight 10 whose changes run a Stay, timed by its RandomFloat(1.0f, 2),
 * followed by AttackCur. No ToNear or Wait comes before the AttackCur, so it runs whatever
 * role.curAtk already holds and hands over to ChangeAI when that is empty.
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
    public class PHaraohData : BaseCommon
    {
        public PHaraohData()
        {

        }

        public override AIVo AtkData()
        {
            AIVo ret = new AIVo();
            ret.data = new List<AIActionVo>();
            AIActionVo ad = new AIActionVo();
            ad.weight = 10;
            ad.list = new List<AIChangeVo>();
            AIChangeVo ac = new AIChangeVo();
            ac.type = AIChangeType.Stay;
            ac.data = new RandomFloat(1.0f, 2);
            ad.list.Add(ac);
            ret.data.Add(ad);
            ac = new AIChangeVo();
            ac.type = AIChangeType.AttackCur;
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }
    }


}
