/*
 * Sleep. On application the data sets isFreeze and interrupts the role's skill and attack. The
 * effect sits at the top position.
 */
namespace Battle.Buff
{
    /// <summary>
    /// 击晕
    /// </summary>
    public class SleepingBuffData : BaseFreezeBuffData
    {
        public SleepingBuffData()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
            // There is no immunity check here, so an immune role is still interrupted, unlike with
            // dizziness.
            baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
        }
    }


    public class SleepingBuff : BaseFreezeBuff
    {
        public SleepingBuff()
        {
        }
         
        protected override TypyOfPosBuffEff typyOfPosBuffEff => TypyOfPosBuffEff.Top;

        protected override BaseBuffData CreateBuffData()
        {
            return new SleepingBuffData();
        } 

 

    }
}
