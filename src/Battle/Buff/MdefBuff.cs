/*
 * Magic defense modifier. The percentage is added to MdefPercentage and the flat value to MdefAdd
 * whenever the shared ProcessData calls the hooks. The icon reflects the sign of the values.
 */
namespace Battle.Buff
{
    public class MdefBuffData : PropertyBuffData
    {
        public MdefBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MdefPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MdefAdd += addValue;
        }

        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // Example: percentage 0.1 picks Buff_Magic_defense. Both values zero or negative pick
            // the reduce icon.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Magic_defense";
            }
            else {
                buffIconPath = "Buff_Magic_defense_reduce"; 
            }
        }
    }

    public class MdefBuff : PropertyBuff
    {
        public MdefBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new MdefBuffData();
        }
    }
}
