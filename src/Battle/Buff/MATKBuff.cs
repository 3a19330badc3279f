/*
 * Magic attack modifier. The percentage is added to MATKPercentage and the flat value to MATKAdd
 * whenever the shared ProcessData calls the hooks. The icon shows a gain or a reduction by the
 * sign of the values.
 */
namespace Battle.Buff
{
    public class MATKBuffData : PropertyBuffData
    {
        public MATKBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MATKPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MATKAdd += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // Example: add 20 picks Buff_Magic, and percentage -0.2 picks the reduce icon. Both
            // values zero also gives the reduce icon.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Magic";
            }
            else {
                buffIconPath = "Buff_Magic_reduce"; 
            }
        }
    }

    public class MATKBuff : PropertyBuff
    {
        public MATKBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new MATKBuffData();
        }
    }
}
