/*
 * Chaos entry that resolves its data exactly as the base class does.
 */
namespace Battle.Buff
{
    public class ChaosBuffData : BaseBuff.BaseBuffData
    {
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
    }
}
