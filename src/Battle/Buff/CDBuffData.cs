/*
 * Cooldown entry that adds its percentage to CDPercentage and its flat value to CDAdd on the
 * controller, and has the role recompute skill cooldowns after immediate processing.
 */
namespace Battle.Buff
{
    public class CDBuffData:PropertyBuffData
    {
        /// <summary>
        /// Using += lets several cooldown entries combine, and ResetInfo zeroes the totals in each
        /// FixedUpdate.
        /// </summary>
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CDPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CDAdd += addValue;
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            base.ImmediatelyProcessData(baseBuff, deltaTime);
            //冷却时间降低，要重新处理技能CD
            baseBuff.buffController.roleBase.ChangeSkillMaxCd();
        }
    }
}
