/*
 * Extends the CommonData pattern: an approach without skills, Back, Sprint and Stay with weights
 * 65, 13, 7 and 15. It adds three movement actions, MoveDown, MoveUp and Squat, each of weight 15
 * and each carrying its own RandomFloat(1, 3). All seven weights sum to 145. Back here uses
 * RandomFloat(1.0f, 2) rather than CommonData's RandomFloat(0.5f, 1.0f).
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
    public class DragonData : BaseCommon
    {
        public DragonData()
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
            ToNearVo tn = new ToNearVo();
            tn.canSkill = false;
            ac.data = tn;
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

            ad = new AIActionVo();
            ad.weight = 15;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            // BaseCommon.CaseType has no case for MoveDown, MoveUp or Squat, and this class does
            // not override CaseType.
            ac.type = AIChangeType.MoveDown;
            var moveDown = new RandomFloat(1, 3);
            ac.data = moveDown;
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 15;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.MoveUp;
            var moveUp = new RandomFloat(1, 3);
            ac.data = moveUp;
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 15;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Squat;
            var squat = new RandomFloat(1, 3);
            ac.data = squat;
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

    }


}
