/*
 * Shared base for stat modifiers. PropertyBuffData parses a percentage and a flat "d" value from
 * the buff's JSON. On each active ProcessData it hands each nonzero value to a subclass hook,
 * which adds it into a controller total. On the first immediate pass it also shows one icon per
 * icon path, reusing the icon of another entry of the same buff that has that path.
 */
using  LitJson;
using UnityEngine;

namespace Battle.Buff
{
    //属性加成 类
    public  class  PropertyBuffData : BaseBuff.BaseBuffData
    {
        public float percentageValue = 0;
        public float addValue = 0;

        public PropertyBuffData()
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

            // For buff id 3000131 with a positive duration, the flat value is replaced by the
            // negated duration, whatever "d" held. Example: duration 5 gives addValue -5.
            if (duration > 0 && buffId == 3000131)
            {
                //洗血汤 ， 需要自动修改数值
                addValue = -duration;
            }


            useImmediately = false;
            buff.CreateEffect(this);
        }

        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            // A negative deltaTime once currentTime is past 0 returns true without calling the
            // base or the hooks. Such a pass adds nothing to the controller.
            if (deltaTime < 0 && currentTime > 0)
            {
                return true;
            }
            if (base.ProcessData(baseBuff, deltaTime))
            {
                // The hooks add with +=, so each call stacks onto whatever total the controller
                // holds at that moment. A zero value skips its hook.
                if (percentageValue != 0f)
                {
                    ProcessPercentageValue(baseBuff,deltaTime);
                }

                if (addValue != 0)
                {
                    ProcessAddValue(baseBuff, deltaTime);
                }
                // Only a negative deltaTime at currentTime 0 runs ImmediatelyProcessData, and it
                // runs after the hooks.
                if (deltaTime < 0 && currentTime == 0)
                {
                    ImmediatelyProcessData(baseBuff,deltaTime);
                }
                return true;
            }
            return false;
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        { 
            base.ImmediatelyProcessData(baseBuff,deltaTime);
            if (!string.IsNullOrEmpty(buffIconPath))
            {
                BaseBuff.BaseBuffData target = GetShowBuffUIData(baseBuff, buffIconPath);
                // If there is no match, a new icon is instantiated from the "fight/eff" bundle and
                // added to the role. Otherwise the matching entry's icon object is shared.
                if (target == null)
                {
                    //在添加buffIcon
                    GameObject obj = LoadManager.GetBundleAsset<GameObject>("fight/eff", buffIconPath);
                    buffIcon = MonoBehaviour.Instantiate(obj);
                    baseBuff.buffController.roleBase.AddBuffIcon(buffIcon);
                }
                else {
                    buffIcon = target.buffIcon;
                }
            }



        }
        /// <summary>
        /// Returns the first entry, in list order, that is either another entry with the same icon
        /// path or this entry once it already holds an icon. Returns null when neither is found.
        /// </summary>
        public BaseBuff.BaseBuffData GetShowBuffUIData(BaseBuff baseBuff,string buffIconPath)
        {
           for (int i = 0; i < baseBuff.buffs.Count; i++)
            {
                if (baseBuff.buffs[i] != this)
                {
                    if (baseBuff.buffs[i].buffIconPath == buffIconPath)
                    {
                        return baseBuff.buffs[i];
                    }
                }
                else if (buffIcon)
                {
                    return baseBuff.buffs[i];
                }
            }



            return null;
        }

        protected virtual void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {

        }


        protected virtual void ProcessAddValue(BaseBuff buff, float delTatime)
        {

        }

    }
    public  class  PropertyBuff : BaseBuff
    {
        public PropertyBuff()
        {
        }


        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {

                //属性加成
 
                return true;
            }
            return false;
        }




        protected override BaseBuffData CreateBuffData()
        {
            return new ATKBuffData();
        }
    }
}
