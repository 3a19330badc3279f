/*
 * Returns an action list with no entries instead of the base class's null, so callers get an AIVo
 * that holds nothing to pick; the default hurt reaction still applies.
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
    public class NoneData : BaseCommon
    {
        public NoneData()
        {
        }

        public override AIVo AtkData()
        {
            return new AIVo() { data = new List<AIActionVo>() };
        }
    }


}
