/*
 * Crit damage modifier. The values are parsed through PropertyBuffData, but only the flat value
 * reaches the controller: it is added to CritHurtAdd whenever the shared ProcessData calls the
 * hook. The percentage hook is empty.
 */
namespace Battle.Buff
{
    public class CritHurtBuffData : PropertyBuffData
    {
        public CritHurtBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CritHurtAdd += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // Any positive value picks the gain icon. If both values are zero, the reduce icon is
            // chosen.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Crit_damage";
            }
            else {
                buffIconPath = "Buff_Crit_damage_reduce"; 
            }
        }
    }

    public class CritHurtBuff : PropertyBuff
    {
        public CritHurtBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new CritHurtBuffData();
        }
    }
}
