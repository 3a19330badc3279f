/*
 * Petrification. Application sets the freeze, no-force, stopped-animation and no-animation-change
 * flags. It also interrupts the role, drops its animation speed to 0.0001 and clears its forces,
 * with no immunity check. ProcessBuff sets the four flags again on each active tick. CreateEffect
 * shows nothing, and removal restores animation speed 1 unless isStopAnimation is still set.
 */
namespace Battle.Buff
{ 
    public class PetrifactionfBuffData : BaseFreezeBuffData
    {
        public PetrifactionfBuffData()
        {
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
            baseBuff.buffController.isCannotAddForce = true;
            baseBuff.buffController.isStopAnimation = true;
            baseBuff.buffController.isCannotChangeAnim = true;
      
                // These calls run even for an immune role, unlike in the freezing and dizziness
                // buffs.
                baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
                baseBuff.buffController.roleBase.SetAnimationSpeed(0.0001f);
                baseBuff.buffController.roleBase.StopAndRemoveAllForce();
 
        }
    }

  
    public class PetrifactionfBuff : BaseFreezeBuff
    {
        public PetrifactionfBuff()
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
        /// <summary>
        /// The body is empty, so no effect object is created for this buff.
        /// </summary>
        public override void CreateEffect(BaseBuffData data)
        { 
        }
        public override void RemoveBuff()
        {
            base.RemoveBuff();
            // The flag is read after base.RemoveBuff. If it is still set, the role stays at 0.0001
            // speed.
            if (!buffController.isStopAnimation)
            {
                buffController.roleBase.SetAnimationSpeed(1);
            }
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new PetrifactionfBuffData();
        }

    }
}
