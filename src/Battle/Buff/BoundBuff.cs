/*
 * Binds the fighter in place by adding the no-force and no-animation-change flags on top of
 * freeze. The immediate trigger sets all three flags and, unless the role has realImmune, breaks
 * its current skill or attack and clears applied forces. ProcessBuff sets the flags again every
 * tick while entries remain.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class BoundBuffData : BaseFreezeBuffData
    {
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
            baseBuff.buffController.isCannotAddForce = true;
            baseBuff.buffController.isCannotChangeAnim = true;
            if (!baseBuff.buffController.roleBase.realImmune)
            {
                baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
                baseBuff.buffController.roleBase.StopAndRemoveAllForce();
            }
        }
    }

    public class BoundBuff : BaseFreezeBuff
    {
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isFreeze = true;
                buffController.isCannotAddForce = true;
                buffController.isCannotChangeAnim = true;
                return true;
            }
            return false;
        }

        public override void CreateEffect(BaseBuffData data)
        {
            // Roles with realImmune still get the flags but no visual, and currentBuff and
            // destroyEffect stay unset for them.
            if (buffController.roleBase.realImmune)
            {
                return;
            }
            base.CreateEffect(data);
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new BoundBuffData();
        }
    }
}
