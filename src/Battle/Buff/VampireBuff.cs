/*
 * A BaseBuff that uses plain BaseBuffData, so its ticking follows the base behaviour unchanged.
 */
namespace Battle.Buff
{
    /// <summary>
    /// 吸血
    /// </summary>
    public class VampireBuff : BaseBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new BaseBuffData();
        }
    }
}
