/*
 * Paralysis. The data reads a percentage, a flat "d" value and an interval "t" from its JSON. On
 * each interval it interrupts the role's skill and attack, puts the role into the "Hit1" status
 * and adds 0.2 to stunTime2. In this class the parsed percentage and flat values are stored but
 * never used.
 */
using  LitJson;
using UnityEngine;

namespace Battle.Buff
{
    public class ParalysisBuffData : BaseBuff.BaseBuffData
    {

        protected float lastTime = 0f;
        public float percentageValue = 0;
        public float addValue = 0;
        protected float interval = 1f;

        public ParalysisBuffData()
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
            // lastTime jumps to currentTime, so with interval 1 and steps of 0.4 the jolts land at
            // 1.2 and 2.4.
            if (currentTime - lastTime >= interval)
            {
                lastTime = currentTime;

                baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
                baseBuff.buffController.roleBase.SetStutus("Hit1",0);
                // stunTime2 grows by 0.2 per tick instead of being set. Ticks therefore stack onto
                // any stun time still pending, so two close ticks add 0.4.
                baseBuff.buffController.roleBase.stunTime2 += 0.2f;
            }
            return bl;
        }
    }



    public class ParalysisBuffBuff  : BaseBuff
    {
        public ParalysisBuffBuff()
        {
        }


        protected override BaseBuffData CreateBuffData()
        {
            return new ParalysisBuffData();
        }
    }

}
