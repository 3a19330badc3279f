/*
 * Invincibility. On every tick that the base ProcessBuff reports true, the buff sets the
 * controller's isInvincible flag. Its Awake raises order to 100. The data only defers to the base
 * ResolveData.
 */
namespace Battle.Buff
{
    // 无敌
    public class InvincibleBuffData : BaseBuff.BaseBuffData
    {
        public InvincibleBuffData()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
    }

    public class InvincibleBuff : BaseBuff
    {
        public InvincibleBuff()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            // The value is assigned after base.Awake, so it overrides whatever order the base set.
            order = 100;
        }
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isInvincible = true;
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new InvincibleBuffData();
        }

    }
}
