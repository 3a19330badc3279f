/*
 * Burning buff component whose entries are BurningBuffData.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class BurningBuff : BaseBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new BurningBuffData();
        }
    }
}
