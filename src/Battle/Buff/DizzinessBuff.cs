/*
 * Dizzy freeze. On application the data sets the controller's isFreeze flag. Unless the role is
 * immune, it also interrupts the role's current skill and attack. The buff skips its visual effect
 * for immune roles and places it at the top.
 */
namespace Battle.Buff
{
    public class DizzinessBuffData : BaseFreezeBuffData
    {
        public DizzinessBuffData()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            // isFreeze is set even when the role is immune. Immunity only skips the interruption
            // here and the effect in CreateEffect.
            baseBuff.buffController.isFreeze = true;
            //任何一个buff控制器发生， 就尝试打断对方
            if (!baseBuff.buffController.roleBase.realImmune)
            {
                baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
            }
        }
    }


    public class DizzinessBuff : BaseFreezeBuff
    {
        public DizzinessBuff()
        {
        }
        public override void CreateEffect(BaseBuffData data)
        {

            if (buffController.roleBase.realImmune)
            {
                return;
            }

 

            base.CreateEffect( data);
        }


        protected override TypyOfPosBuffEff typyOfPosBuffEff => TypyOfPosBuffEff.Top;

        protected override BaseBuffData CreateBuffData()
        {
            return new DizzinessBuffData();
        }

    }


}
