/*
 * Physical attack modifier. The percentage is added to PATKPercentage and the flat value to
 * PATKAdd whenever the shared ProcessData calls the hooks. The icon is chosen by the sign of the
 * values.
 */
namespace Battle.Buff
{
    public class PATKBuffData : PropertyBuffData
    {
        public PATKBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.PATKPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.PATKAdd += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // Example: add 15 picks Buff_Physical, and percentage -0.1 picks the reduce icon. Both
            // values zero also gives the reduce icon.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Physical";
            }
            else
            {
                buffIconPath = "Buff_Physical_reduce";
            }
        }
    }

    public class PATKBuff : PropertyBuff
    {
        public PATKBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new PATKBuffData();
        }
    }
}
