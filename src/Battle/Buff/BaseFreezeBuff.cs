/*
 * Freezes the fighter. The entry sets buffController.isFreeze on the immediate trigger, and
 * ProcessBuff sets it again every tick while any entry remains. Nothing here clears the flag; once
 * the entries run out, this class just stops setting it.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class BaseFreezeBuffData : BaseBuff.BaseBuffData
    {
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
        }
    }

    public class BaseFreezeBuff : BaseBuff
    {
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isFreeze = true;
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new BaseFreezeBuffData();
        }
    }
}
