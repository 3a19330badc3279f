/*
 * Crit rate modifier. Only the parsed percentage is added to the controller's CritRatePercentage,
 * and the flat-value hook is empty. The icon shows a gain or a reduction depending on the sign of
 * the values.
 */
namespace Battle.Buff
{
    public class CritRateBuffData : PropertyBuffData
    {
        public CritRateBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CritRatePercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // Example: percentage -0.1 with add 0 picks Buff_Crit_reduce. If both values are zero,
            // the reduce icon is chosen too.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Crit";
            }
            else {
                buffIconPath = "Buff_Crit_reduce"; 
            }
        }
    }

    public class CritRateBuff : PropertyBuff
    {
        public CritRateBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new CritRateBuffData();
        }
    }
}
