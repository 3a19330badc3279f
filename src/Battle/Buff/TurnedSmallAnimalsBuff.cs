/*
 * A BaseBuff whose data object is TurnedSmallAnimalsBuffData, which sets the animal flag on each
 * tick.
 */
namespace Battle.Buff
{
    public class TurnedSmallAnimalsBuff : BaseBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new TurnedSmallAnimalsBuffData();
        }
    }
}
