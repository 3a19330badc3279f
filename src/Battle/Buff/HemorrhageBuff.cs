/*
 * Bleeding. The data reads three values from its JSON: a percentage, a flat value under "d" and an
 * interval under "t" (default 1). Each time currentTime passes lastTime by at least the interval,
 * both values go to the role's HpWithoutStatus, with the owner named as the source.
 */
using  LitJson;
using UnityEngine;

namespace Battle.Buff
{
    public class HemorrhageBuffData : BaseBuff.BaseBuffData
    {

        protected float lastTime = 0f;
        public float percentageValue = 0;
        public float addValue = 0;
        protected float interval = 1f;

        public HemorrhageBuffData()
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
            bool bl = base.ProcessData(baseBuff,deltaTime);
            // lastTime is set to currentTime, not advanced by the interval. Example: with interval
            // 1 and steps of 0.4, ticks fall at 1.2 and 2.4.
            if (currentTime - lastTime >= interval)
            {
                lastTime = currentTime;
                // owner as RoleBase yields null when the owner is any other kind of object.
                baseBuff.buffController.roleBase.HpWithoutStatus(percentageValue, addValue, owner as RoleBase, true);
            }
            return bl;
        }
    }



    public class HemorrhageBuff  : BaseBuff
    {
        public HemorrhageBuff()
        {
        }


        protected override BaseBuffData CreateBuffData()
        {
            return new HemorrhageBuffData();
        }
    }

}
