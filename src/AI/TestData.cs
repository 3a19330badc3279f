/*
 * Builds the same four-action plan as CommonData, with weights 65, 13, 7 and 15, and two
 * differences. ToNear gets no data, so BaseCommon's default ToNearVo decides canSkill. Back uses
 * RandomFloat(1.0f, 2) instead of RandomFloat(0.5f, 1.0f). The Sprint action needs the Rush status
 * and no active teaching step; otherwise BaseCommon.Sprint asks ChangeAI for the next step.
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
    public class TestData : BaseCommon
    {
        public TestData()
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
            ad.weight = 13;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Back;
            ac.data = new RandomFloat(1.0f, 2);
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 7;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Sprint;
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

    }


}
