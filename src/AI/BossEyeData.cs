/*
 * Builds this enemy's attack plan as four weighted actions, with weights 65, 15, 10 and 10 summing
 * to 100. The 65 action approaches with a default ToNearVo, then runs AttackCur on the skill
 * ToNear stored. The others are single steps. Forward has only its time set, and Back and Stay
 * each carry a RandomFloat(1.0f, 2) whose data value BaseCommon uses as the delay before
 * OnRandomTimeEnd. The inherited hurt reaction applies.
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
    public class BossEyeData : BaseCommon
    {
        public BossEyeData()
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
            ad.list.Add(ac);
            ac = new AIChangeVo();
            ac.type = AIChangeType.AttackCur;
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 15;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Forward;
            // BaseCommon.Forward dereferences this ForwardVo and its time, so both must be set;
            // face keeps the ForwardVo default.
            ForwardVo f = new ForwardVo();
            f.time = new RandomFloat(1.0f, 2);
            ac.data = f;
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 10;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Back;
            // In PvP, BaseCommon.Back ignores this value and draws a delay of 0.5 to 1 second
            // instead.
            ac.data = new RandomFloat(1.0f, 2);
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 10;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Stay;
            ac.data = new RandomFloat(1.0f, 2);
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

    }


}
