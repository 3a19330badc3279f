/*
 * Physical defense modifier. The percentage is added to PdefPercentage and the flat value to
 * PdefAdd whenever the shared ProcessData calls the hooks. The icon reflects the sign of the
 * values.
 */
namespace Battle.Buff
{
    public class PdefBuffData : PropertyBuffData
    {
        public PdefBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.PdefPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.PdefAdd += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // Example: add 30 picks Buff_Physical_defense. Both values zero or negative pick the
            // reduce icon.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Physical_defense";
            }
            else {
                buffIconPath = "Buff_Physical_defense_reduce"; 
            }
        }
    }

    public class PdefBuff : PropertyBuff
    {
        public PdefBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new PdefBuffData();
        }
    }
}
