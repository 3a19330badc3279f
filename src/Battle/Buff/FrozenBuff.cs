/*
 * Freezing. Application sets four controller flags: freeze, no added force, stopped animation and
 * no animation change. For a non-immune role it also interrupts the role, drops its animation
 * speed to 0.0001 and clears its forces. While active, ProcessBuff sets the same four flags again
 * on each tick that the base reports true. Removal restores animation speed only when the
 * stopped-animation flag is no longer set.
 */
namespace Battle.Buff
{
    public class FrozenBuffData : BaseFreezeBuffData
    {
        public FrozenBuffData()
        {
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
            // The flags are set even for an immune role. Only the role-side calls below depend on
            // immunity.
            baseBuff.buffController.isCannotAddForce = true;
            baseBuff.buffController.isStopAnimation = true;
            baseBuff.buffController.isCannotChangeAnim = true;
            //任何一个buff控制器发生， 就尝试打断对方
            if (!baseBuff.buffController.roleBase.realImmune)
            {
                baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
                baseBuff.buffController.roleBase.SetAnimationSpeed(0.0001f);
                baseBuff.buffController.roleBase.StopAndRemoveAllForce();
            }
        }
    }


    public class FrozenBuff : BaseFreezeBuff
    {
        //冰冻
        public FrozenBuff()
        {
        }

        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isFreeze = true;
                buffController.isCannotAddForce = true;
                buffController.isStopAnimation = true;
                buffController.isCannotChangeAnim = true;
                return true;
            }
            return false;
        }
        public override void CreateEffect(BaseBuffData data)
        {

            if (buffController.roleBase.realImmune)
            {
                return;
            }

            base.CreateEffect(data);
        }
        public override void RemoveBuff()
        {
            base.RemoveBuff();
            // isStopAnimation is read after base.RemoveBuff. If it is still true, the animation
            // stays at 0.0001 instead of going back to 1.
            if (!buffController.isStopAnimation)
            {
                buffController.roleBase.SetAnimationSpeed(1);
            }
        }
        protected override BaseBuffData CreateBuffData()
        {
            return new FrozenBuffData();
        }

    }
}
