/*
 * Builds an attack plan made only of direct skill presses: four single-step Attack actions naming
 * Skill1 to Skill4, with weights 40, 25, 20 and 15 summing to 100. BaseCommon.Attack checks
 * GetCanSkill and the shared cooldown for each name and calls ChangeAI when the skill cannot be
 * used. No ToNear runs first, so this plan never sets role.curAtk.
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
    public class BossSpiderData : BaseCommon
    {
        public BossSpiderData()
        {
        }

        public override AIVo AtkData()
        {
            AIVo ret = new AIVo();
            ret.data = new List<AIActionVo>();

            AIActionVo ad = new AIActionVo();
            ad.weight = 40;
            ad.list = new List<AIChangeVo>();
            AIChangeVo ac = new AIChangeVo();
            ac.type = AIChangeType.Attack;
            // Passed as a string, so BaseCommon.Attack skips the weighted List<RandomStatus> path
            // and uses the name as is.
            ac.data = "Skill1";
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 25;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Attack;
            ac.data = "Skill2";
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 20;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Attack;
            ac.data = "Skill3";
            ad.list.Add(ac);
            ret.data.Add(ad);

            ad = new AIActionVo();
            ad.weight = 15;
            ad.list = new List<AIChangeVo>();
            ac = new AIChangeVo();
            ac.type = AIChangeType.Attack;
            ac.data = "Skill4";
            ad.list.Add(ac);
            ret.data.Add(ad);
            return ret;
        }

    }


}
