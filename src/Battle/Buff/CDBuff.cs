/*
 * Cooldown buff component whose entries are CDBuffData.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class CDBuff : PropertyBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new CDBuffData();
        }
    }
}
