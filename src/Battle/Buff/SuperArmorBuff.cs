/*
 * Super armor. On each tick that the base ProcessBuff reports the buff active, the buff sets the
 * controller's isSuperArmor flag. The data only defers to the base ResolveData.
 */
namespace Battle.Buff
{
    // 霸体效果
    public class SuperArmorBuffData : BaseBuff.BaseBuffData
    {
        public SuperArmorBuffData()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
    }

    public class SuperArmorBuff : BaseBuff
    {
        public SuperArmorBuff()
        {
        }

        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isSuperArmor = true;
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new SuperArmorBuffData();
        }

    }
}
