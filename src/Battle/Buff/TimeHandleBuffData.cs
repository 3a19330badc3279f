/*
 * Callback-driven buff data. Callers assign processBuff and removeBuff, which run on each
 * ProcessData call and once on removal. ResolveData reads no JSON and only asks the buff to create
 * its effect.
 */
using UnityEngine;
using LitJson;
using System;

namespace Battle.Buff
{
    public class TimeHandleBuffData : BaseBuff.BaseBuffData
    {

        public Action<float> processBuff = null;
        public Action removeBuff = null;

        public TimeHandleBuffData()
        {
        }

        public override void ResolveData(BaseBuff  buff)
        { 
            buff.CreateEffect(this); 
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {

        }

        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            if (processBuff != null)
            {
                // The callback runs before base.ProcessData, and it receives the raw deltaTime.
                processBuff(deltaTime);
            }
            return base.ProcessData(baseBuff, deltaTime);
        }

        public override void RemoveBuffData(BaseBuff buff)
        {
            if (removeBuff!=null)
            {
                removeBuff();
            }
            // Both callbacks are cleared before the base removal runs. A second RemoveBuffData
            // call therefore does not run removeBuff again.
            processBuff = null;
            removeBuff = null;
            base.RemoveBuffData(buff);
        }

	}
}
