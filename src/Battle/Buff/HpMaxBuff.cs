/*
 * Max HP modifier. After the shared JSON parse, the data adds its percentage to HPMaxPercentage
 * and its flat value to HPMaxAdd. It picks the life or the life-reduce icon by the sign of those
 * values.
 */
namespace Battle.Buff
{
    public class HpMaxBuffData : PropertyBuffData
    {
        public HpMaxBuffData()
        {
        }

        /// <summary>
        /// This only forwards to PropertyBuffData, which shares an existing icon or creates a new
        /// one.
        /// </summary>
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            base.ImmediatelyProcessData(baseBuff,deltaTime);
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.HPMaxPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.HPMaxAdd += addValue;
        }

        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            // Any positive value picks Buff_Life. If both values are zero, the reduce icon is
            // chosen.
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Life";
            }
            else {
                buffIconPath = "Buff_Life_reduce";
            }
           }
    }

    public class HpMaxBuff : PropertyBuff
    {
        public HpMaxBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new HpMaxBuffData();
        }
    }
}
