/*
 * Steel body. On each tick that the base ProcessBuff reports true, the buff sets the controller's
 * isSteelBody flag. The data only defers to the base ResolveData.
 */
namespace Battle.Buff
{
    public class SteelBodyBuffData : BaseBuff.BaseBuffData
    {
        public SteelBodyBuffData()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
    }

    public class SteelBodyBuff : BaseBuff
    {
        public SteelBodyBuff()
        {
        }

        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isSteelBody = true;
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new SteelBodyBuffData();
        }

    }
}
