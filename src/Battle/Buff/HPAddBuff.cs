/*
 * Heal over time. The data reads three values from its JSON: a percentage, a flat value under "d"
 * and an interval under "t". Each time currentTime has moved at least one interval past the last
 * heal, the role is healed by its property hp times the percentage. For durations of zero or less,
 * the buff's CreateEffect plays a one-shot effect. For longer durations it keeps one looping
 * effect and replaces it only when the effect path changes.
 */
using UnityEngine;
using LitJson;

using Effect;
namespace Battle.Buff
{
    public class HPAddBuffData : PropertyBuffData
    {
        /// <summary>
        /// Time of the last heal, in the same units as currentTime. ResolveData resets it to 0.
        /// </summary>
        protected float lastTime = 0f;
        protected float interval = 1f;

        public HPAddBuffData()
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
            // The check runs after base.ProcessData, against currentTime as it is at that point.
            // lastTime jumps to currentTime rather than to lastTime + interval, so overshoot is
            // dropped. Example: with interval 1 and steps of 0.4, heals land at 1.2 and 2.4.
            if (currentTime - lastTime >= interval)
            {
                lastTime = currentTime;
                Property property = baseBuff.buffController.GetPro(baseBuff.buffController.roleBase.Data.property,baseBuff.buffController.roleBase.Data.career);
                // The heal is based on the hp from GetPro, not on current hp. Example: hp 1000
                // with percentage 0.05 heals 50. The parsed "d" value plays no part in the heal.
                float r = property.hp * percentageValue;
                baseBuff.buffController.roleBase.AddHp(r);
            }
            return bl;
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
        }
    }

    public class HPAddBuff : BaseBuff
    {
        public HPAddBuff()
        {
        }


        public override void CreateEffect(BaseBuffData data)
        {
            bool bl = false;
            //持续特效 或一次性
            HPAddBuffData d = data as HPAddBuffData;
            // A duration of zero or less marks the effect as one-shot.
            if (d.duration > 0)
            {
            }
            else
            {
                //单次特效
                bl = true;
            }



            bool bl2 = false;
            if (!bl)
            {
                if (buffEffect == null)
                {
                    bl2 = true;
                }
                else
                if (!string.IsNullOrEmpty(currentBuff) && data.effPath != currentBuff)
                {
                    bl2 = true;
                    EffectController ec = buffEffect.GetComponent<EffectController>();
                    if (ec != null)
                        ec.SetLifeTime(-1);
                }

            }


            if (bl2 || bl)
            {
                if (!string.IsNullOrEmpty(data.effPath))
                {

                    string fxName = data.effPath;
                    GameObject buffPrefab = LoadManager.GetBundleAsset<GameObject>("fight/eff", fxName);
                    // The asset pool is keyed by the hash of the effect path, so the same path
                    // reuses one pool.
                    EffectManager.I.RegisterAssetPool(fxName.GetHashCode(), buffPrefab);
                    Vector3 pos = buffController.roleBase.m_transform.position;
                    GameObject obj = EffectManager.I.Create(fxName.GetHashCode(), pos, Quaternion.identity, 1, true);
                    EffectController ec = obj.GetComponent<EffectController>();
                    ec.SetTarget(buffController.roleBase.m_transform, Vector3.zero);
                    // Only persistent effects are stored in buffEffect and currentBuff. A one-shot
                    // effect therefore never blocks or replaces a later looping one.
                    if (!bl)
                    {
                        ec.SetCheckLoop(true);

                        currentBuff = fxName;
                        destroyEffect = data.effPath2;
                        buffEffect = obj;
                    }





                }
            }



        }

        protected override BaseBuffData CreateBuffData()
        {
            return new HPAddBuffData();
        }
    }


}
