/*
 * Defense modifier. Each time the shared ProcessData calls the hooks, the percentage is added to
 * DefPercentage and the flat value to DefAdd. The icon is chosen by the sign of the two values.
 */
namespace Battle.Buff
{
    public class DefBuffData : PropertyBuffData
    {
        public DefBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.DefPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.DefAdd += addValue;
        }

        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // The icon path is picked after base.ResolveData has parsed the values, so it reflects
            // the new numbers. Both values zero gives the reduce icon.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Defense";
            }
            else {
                buffIconPath = "Buff_Defense_reduce"; 
            }
        }
    }

    public class DefBuff : PropertyBuff
    {
        public DefBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new DefBuffData();
        }
    }
}
