/*
 * Cleanses the fighter once per new entry: when the immediate trigger reaches it, every timed
 * state-0 entry in every buff component on the controller is removed. The component's own
 * RemoveBuff only destroys the component and skips the base effect teardown.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class BecuredBuffData : BaseBuff.BaseBuffData
    {
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            // Removes every instance with state 0 and a finite positive duration under 99999
            // across all buff types on this fighter.
            for (int i = 0; i < baseBuff.buffController.buffs.Count; i++)
            {
                for (int j = 0; j < baseBuff.buffController.buffs[i].buffs.Count; j++)
                {
                    if (baseBuff.buffController.buffs[i].buffs[j].state == 0 &&
                        baseBuff.buffController.buffs[i].buffs[j].duration > 0 && baseBuff.buffController.buffs[i].buffs[j].duration < 99999f)
                    {
                        baseBuff.buffController.buffs[i].buffs[j].RemoveBuffData(baseBuff);
                        // RemoveBuffData runs while the entry is still listed, and j-- keeps the
                        // entry shifted into slot j from being skipped.
                        baseBuff.buffController.buffs[i].buffs.RemoveAt(j);
                        j--;
                    }
                }
            }
        }
    }

    public class BecuredBuff : BaseBuff
    {
        public override void RemoveBuff()
        {
            Destroy(this);
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new BecuredBuffData();
        }
    }
}
