/*
 * Represents one buff attached to a skill at a given lv, derived from the Base_skill_buff record
 * for bid. Duration, Probability, Values and SkillLvMax each compute once and are cached, with -1
 * or null meaning not yet computed. ReSetData swaps the base data string and clears only Values
 * and SkillLvMax, so Duration and Probability keep their earlier results.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using SimpleJSON;

[System.Serializable]
public class User_skill_buff
{
    private Base_skill_buff bSkillBuff = null;
    private Dictionary<string, float> values = null;

    private float duration = -1f;
    private float probability = -1f;
    private int skillLvMax = -1;

    public User_skill_buff(int lv, int bid)
    {
        this.lv = lv;
        this.bid = bid;
    }

    public int lv { get; set; }
    public int bid { get; set; }

    public Base_skill_buff BaseSkillBuff
    {
        get
        {
            if (bSkillBuff == null)
            {
                bSkillBuff = Singleton.Instance.DBH.GetBaseData<Base_skill_buff>(bid);
            }
            return bSkillBuff;
        }
        // Assigning the base record directly skips the lookup by bid in the getter.
        set
        {
            bSkillBuff = value;
        }
    }

    /// <summary>
    /// 持续时间
    /// </summary>
    public float Duration
    {
        get
        {
            if (duration == -1f)
            {
                // A base time of -1 gives PositiveInfinity, 0 gives 0, and any other time scales
                // with lv. Example with t 0.5, o 1, time 4, lv 5 and SkillLvMax 10: 5/10 × 4 × 0.5
                // + 4 × 1 = 5, which is then raised to min_d if min_d is larger.
                if (BaseSkillBuff.time == -1f)
                {
                    duration = float.PositiveInfinity;
                }
                else if (BaseSkillBuff.time != 0f)
                {
                    float t = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_BUFF_DURATION, 0);
                    float o = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_BUFF_DURATION, 1);
                    float min_d = DataPort.gameConfig.GetFloatValue(GameConfigName.SKILL_BUFF_AT_LEAST_TIME, 0);
                    // lv is cast to float so that lv / SkillLvMax is not truncated by integer
                    // division.
                    duration = Mathf.Max((float)lv / SkillLvMax * (BaseSkillBuff.time * t) + BaseSkillBuff.time * o, min_d);
                }
                else
                {
                    duration = 0;
                }
            }
            return duration;
        }
    }

    /// <summary>
    /// 概率
    /// </summary>
    public float Probability
    {
        get
        {
            if (probability == -1f)
            {
                // A ratio of exactly 1 bypasses the level formula and stays at 1.
                if (BaseSkillBuff.ratio == 1)
                {
                    probability = 1;
                }
                else
                {
                    probability = Formula.Formula_Skill_buff(BaseSkillBuff.ratio, lv);
                }
            }
            return probability;
        }
    }

    /// <summary>
    /// 数据
    /// </summary>
    public Dictionary<string, float> Values
    {
        get
        {
            if (values == null)
            {
                values = new Dictionary<string, float>();
                if (!string.IsNullOrEmpty(BaseSkillBuff.data))
                {
                    JsonData jdata = JsonMapper.ToObject(BaseSkillBuff.data);
                    //遍历词典
                    foreach (string type in jdata.Keys)
                    {
                        // Only the d and d% keys are kept and any other key is ignored, so Values
                        // holds at most two entries.
                        if (type.Equals("d") || type.Equals("d%"))
                        {
                            float value = float.Parse(jdata[type].ToString());
                            float lowerValue = value * 0.3f;
                            // The value grows geometrically from 30% of the configured value at lv
                            // 1 to the full value at lv SkillLvMax, by a factor of (1/0.3) raised
                            // to (lv-1)/(SkillLvMax-1). With value 10 and SkillLvMax 10, lv 1
                            // gives 3 and lv 10 gives 10.
                            lowerValue = lowerValue * Mathf.Pow(Mathf.Pow(value / lowerValue, 1f / (SkillLvMax - 1)), (lv - 1));
                            values[type] = lowerValue;
                        }
                    }
                }
            }
            return values;
        }
    }

    /// <summary>
    /// 技能最高等级
    /// </summary>
    private int SkillLvMax
    {
        get
        {
            if (skillLvMax == -1)
            {
                int hero = DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 0);
                // roleType 0 takes index 0 of SKILL_LV_DATA and any other roleType takes index 1,
                // the same choice User_skill makes for a default lv.
                skillLvMax = BaseSkillBuff.roleType == 0 ? hero : DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1);
            }
            return skillLvMax;
        }
    }

    public void ReSetData(string _data)
    {
        skillLvMax = -1;
        values = null;
        // This line loads BaseSkillBuff first if it is not yet cached, then writes the new data
        // into that record object.
        BaseSkillBuff.data = _data;
    }
}
