/*
 * Burning entry that reads its numbers from the JSON in buffData. Once per interval of its own
 * elapsed time, it calls HpWithoutStatus on the buffed role with a percentage, a flat amount and
 * its owner as a RoleBase.
 */
using LitJson;

namespace Battle.Buff
{
    public class BurningBuffData : BaseBuff.BaseBuffData
    {
        public float percentageValue = 0;
        public float addValue = 0;

        protected float lastTime = 0;
        protected float interval = 1;

        public override void ResolveData(BaseBuff buff)
        {
            JsonData data = JsonMapper.ToObject(buffData);
            if (data.Keys.Contains(percentageKey))
            {
                // The flat amount comes from "d" and the interval from "t"; each key that is
                // absent leaves its field at 0, 0 or 1 respectively.
                percentageValue = float.Parse(data[percentageKey].ToString());
            }

            if (data.Keys.Contains("d"))
            {
                addValue = float.Parse(data["d"].ToString());
            }

            if (data.Keys.Contains("t"))
            {
                interval = float.Parse(data["t"].ToString());
            }
            // Restarts the tick schedule from time 0 each time the data is resolved.
            lastTime = 0;
            useImmediately = false;
            buff.CreateEffect(this);
        }

        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            bool b = base.ProcessData(baseBuff, deltaTime);
            // Uses currentTime as updated by the base call. With interval 1, ticks land when
            // currentTime reaches 1, 2, 3 and so on. At most one tick happens per call: a jump
            // from 0 to 2.5 gives a single tick and sets lastTime to 2.5, so the next tick comes
            // at 3.5.
            if (currentTime - lastTime >= interval)
            {
                lastTime = currentTime;
                baseBuff.buffController.roleBase.HpWithoutStatus(percentageValue, addValue, owner as RoleBase, true);
            }
            return b;
        }
    }
}
