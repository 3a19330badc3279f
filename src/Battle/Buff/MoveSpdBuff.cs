/*
 * Movement speed modifier. Only the parsed percentage is added to the controller's MoveSpd
 * whenever the shared ProcessData calls the hooks. The flat value is ignored, and this class sets
 * no icon path.
 */
namespace Battle.Buff
{
    public class MoveSpdBuffData : PropertyBuffData
    {
        public MoveSpdBuffData()
        {
        }

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MoveSpd += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
        }
    }

    public class MoveSpdBuff : PropertyBuff
    {
        public MoveSpdBuff()
        {
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new MoveSpdBuffData();
        }
    }
}
