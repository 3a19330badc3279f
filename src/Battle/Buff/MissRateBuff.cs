/*
 * Miss rate modifier. Only the percentage is added to the controller's MissRate, and the
 * flat-value hook is empty. The icon is Buff_Crit or Buff_Crit_reduce depending on the sign of the
 * values.
 */
namespace Battle.Buff
{
    public class MissRateBuffData : PropertyBuffData
    {
        public MissRateBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MissRate += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
        }

        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // A positive flat value also picks the gain icon, even though the flat value changes
            // nothing here.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Crit";
            }
            else {
                buffIconPath = "Buff_Crit_reduce"; 
            }
        }
    }

    public class MissRateBuff : PropertyBuff
    {
        public MissRateBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new MissRateBuffData();
        }
    }
}
