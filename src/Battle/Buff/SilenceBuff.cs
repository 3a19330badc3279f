/*
 * Silence. The data sets the controller's isSilence flag on every ProcessData call and does
 * nothing on application. The buff shows its effect at the top.
 */
namespace Battle.Buff
{
    /// <summary>
    /// 沉默
    /// </summary>
    public class SilenceBuffData : BaseBuff.BaseBuffData
    {
        public SilenceBuffData()
        {
        }

        public override bool  ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            // The flag is set before base.ProcessData runs, so it is raised even on a call where
            // the base returns false.
            baseBuff.buffController.isSilence = true;
            return base.ProcessData(baseBuff,deltaTime);
        }

        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
        }
    }


    public class SilenceBuff : BaseBuff
    {
        public SilenceBuff()
        {
        }
         
        protected override TypyOfPosBuffEff typyOfPosBuffEff => TypyOfPosBuffEff.Top;

        protected override BaseBuffData CreateBuffData()
        {
            return new SilenceBuffData();
        }





    }
}
