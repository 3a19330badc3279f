/*
 * Builds a single action of weight 65: ToNear with no data, for which BaseCommon creates a default
 * ToNearVo, followed by AttackCur on the skill ToNear stored in role.curAtk.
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
    public class Forward : BaseCommon
    {
        public Forward()
        {
        }

        public override AIVo AtkData()
        {
            AIVo ret = new AIVo();
            ret.data = new List<AIActionVo>();

            AIActionVo ad = new AIActionVo();
            ad.weight = 65;
            ad.list = new List<AIChangeVo>();
            AIChangeVo ac = new AIChangeVo();
            ac.type = AIChangeType.ToNear;

            // No data is attached, so sprintRate, canSkill and the step-back rate all come from
            // the ToNearVo defaults.
            ad.list.Add(ac);
            ac = new AIChangeVo();
            ac.type = AIChangeType.AttackCur;
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

    }


}
