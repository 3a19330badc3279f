/*
 * Poison. The data reads three values from its JSON: a percentage, a flat "d" value and an
 * interval "t" (default 1). Each interval it passes both values to the role's HpWithoutStatus,
 * with the owner as the source. The buff's ProcessBuff only forwards the base result.
 */
using  LitJson;
using UnityEngine;

namespace Battle.Buff
{
    public class PoisoningBuffData : BaseBuff.BaseBuffData
    {

        protected float lastTime = 0f;
        public float percentageValue = 0;
        public float addValue = 0;
        protected float interval = 1f; 

        public PoisoningBuffData()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            JsonData js = JsonMapper.ToObject(buffData);
            if (js.Keys.Contains(percentageKey))
            {
                percentageValue = float.Parse(js[percentageKey].ToString());
            }

            if (js.Keys.Contains("d"))
            {
                addValue = float.Parse(js["d"].ToString());
            }

            if (js.Keys.Contains("t"))
            {
                interval = float.Parse(js["t"].ToString());
            }
            lastTime = 0;
            useImmediately = false;
            buff.CreateEffect(this);
        }

        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            bool bl = base.ProcessData(baseBuff, deltaTime);
            // lastTime takes currentTime rather than lastTime + interval. Example: with interval 1
            // and steps of 0.4, ticks land at 1.2 and 2.4.
            if (currentTime - lastTime >= interval)
            {
                lastTime = currentTime;
                // An invincible role skips the damage. lastTime has already advanced, though, so
                // the skipped tick is not made up later.
                if (!baseBuff.buffController.roleBase.realInvincible)
                {
                    // owner as RoleBase is null when the owner is not a RoleBase.
                    baseBuff.buffController.roleBase.HpWithoutStatus(percentageValue, addValue, owner as RoleBase, true);
                }
            }
            return bl;
        }
    }



    public class PoisoningBuff  : BaseBuff
    {
        public PoisoningBuff()
        {
        }


        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {  
                return true;
            }
            return false;
        }




        protected override BaseBuffData CreateBuffData()
        {
            return new PoisoningBuffData();
        }

    }

}
