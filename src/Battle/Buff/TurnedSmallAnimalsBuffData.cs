/*
 * On every processing tick, raises the buff controller's isChangeAnimal flag. It then defers to
 * the base data for timing and for the return value.
 */
namespace Battle.Buff
{
    /// <summary>
    /// 变小动物：期间不能放技能
    /// </summary>
    public class TurnedSmallAnimalsBuffData : BaseBuff.BaseBuffData
    {
        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isChangeAnimal = true;
            return base.ProcessData(baseBuff, deltaTime);
        }
    }
}
