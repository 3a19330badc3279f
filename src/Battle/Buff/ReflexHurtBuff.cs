/*
 * Reflected damage modifier. The percentage is added to ReflexHurtPercentage and the flat value to
 * ReflexHurtAdd whenever the shared ProcessData calls the hooks. This class chooses no icon path.
 */
namespace Battle.Buff
{
    public class ReflexHurtBuffData : PropertyBuffData
    {
        public ReflexHurtBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.ReflexHurtPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.ReflexHurtAdd += addValue;
        }
    }

    public class ReflexHurtBuff : PropertyBuff
    {
        public ReflexHurtBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new ReflexHurtBuffData();
        }
    }
}
