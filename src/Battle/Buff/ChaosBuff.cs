/*
 * Chaos status. On every tick that the base ProcessBuff reports the buff as active, the buff sets
 * the controller's isChaos flag again, and its effect is placed at the top position.
 */
namespace Battle.Buff
{
    public class ChaosBuff : BaseBuff
    {
        public ChaosBuff()
        {
        }

        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime)) {
                buffController.isChaos = true;
                return true;
            }
            return false;
        }
        protected override TypyOfPosBuffEff typyOfPosBuffEff => TypyOfPosBuffEff.Top;

        protected override BaseBuffData CreateBuffData()
        {
            return new ChaosBuffData();
        }

    }
}
