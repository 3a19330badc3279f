/*
 * Models one owned skill. The identity fields come from a constructor or from JSON, and every
 * gameplay figure is derived lazily from the Base_skill row that skillid selects and from lv. Each
 * derived getter fills a private cache on first read, marked by null, -1 or an empty string, and
 * returns the cache afterwards. UpdateData resets all of these markers so the next read recomputes
 * from the current lv. Info reads Atk, Atk2, CD, UserSkillBuffs and the Property getters to fill
 * placeholders in the base skill text, so reading Info computes all of those it uses.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using LitJson;
using SimpleSQL;
 
[System.Serializable]
public class User_skill
{
    /// <summary>
    /// Cached base record, loaded by BSkill on first access and never cleared by UpdateData, so
    /// changing skillid afterwards does not reload it.
    /// </summary>
    private Base_skill bSkill = null;
    private Property property = null;
    private Property property2 = null;
    private Property percentProperty = null;
    private Property percentProperty2 = null;
    private List<User_skill_buff> uSkillBuffs = null;

    /// <summary>
    /// -1 marks atk, atk2 and cd as not yet computed; info uses the empty string for the same
    /// purpose.
    /// </summary>
    private float atk = -1f;
    private float atk2 = -1f;
    private int cd = -1;
    private string info = string.Empty;

    public User_skill()
    {
    }

    /// <summary>
    /// 等级 = -1 为默认玩家的技能等级，读配置
    /// </summary>
    /// <param name="lv">等级</param>
    /// <param name="pid">玩家id</param>
    /// <param name="skillid">技能id</param>
    /// <param name="equip">装备</param>
    public User_skill(int lv, int pid, int skillid, int equip = 0)
    {
        this.pid = pid;
        this.skillid = skillid;
        this.equip = equip;
        // skillid is assigned before this line because BSkill queries by it. An lv of -1 is
        // replaced by a config value: index 0 of SKILL_LV_DATA when the base skill's roleType is
        // 0, and index 1 for any other roleType. Any other lv is kept as given.
        this.lv = lv == -1 ? BSkill.roleType == 0 ? DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 0) : DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1) : lv;
    }

    /// <summary>
    /// Only id, uid, skillid and lv are read from the JSON; pid and equip stay 0.
    /// </summary>
    public User_skill(JsonData json)
    {
        SetData(json);
    }

    [PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public int pid { get; set; }
    public int skillid { get; set; }
    public int lv { get; set; }
    public int equip { get; set; }

    //OutPut
    public int roleType { get; set; }

    public Base_skill BSkill
    {
        get
        {
            if (bSkill == null)
            {
                // The condition is built by concatenating skillid, and the first matching row of
                // base_skill is kept.
                bSkill = Singleton.Instance.DBH.SelectFirstDB<Base_skill>("base_skill", "`id` = " + skillid, string.Empty);
            }
            return bSkill;
        }
    }
    //基础属性
    public Property Property
    {
        get
        {
            if (property == null)
            {
                // The second constructor argument picks flat values here and percent values in
                // PercentProperty; GetLvProperty then scales the result to lv.
                Property bProperty = new Property(BSkill, false);
                property = GetLvProperty(bProperty, BSkill.roleType);
            }
            return property;
        }
    }
    public Property Property2
    {
        get
        {
            if (property2 == null)
            {
                Property bProperty2 = new Property();
                // Property2 and PercentProperty2 both parse BSkill.property2 and differ only in
                // the suffix argument passed to InitValueFromJson.
                bProperty2.InitValueFromJson(BSkill.property2, string.Empty);
                property2 = GetLvProperty(bProperty2, BSkill.roleType);
            }
            return property2;
        }
    }

    //百分比属性
    public Property PercentProperty
    {
        get
        {
            if (percentProperty == null)
            {
                Property bProperty = new Property(BSkill, true);
                percentProperty = GetLvProperty(bProperty, BSkill.roleType);
            }
            return percentProperty;
        }
    }
    public Property PercentProperty2
    {
        get
        {
            if (percentProperty2 == null)
            {
                Property bProperty2 = new Property();
                bProperty2.InitValueFromJson(BSkill.property2, "%");
                percentProperty2 = GetLvProperty(bProperty2, BSkill.roleType);
            }
            return percentProperty2;
        }
    }

    /// <summary>
    /// 获取等级属性
    /// </summary>
    /// <param name="bProperty">基础属性</param>
    /// <param name="roleType">英雄类型</param>
    /// <returns></returns>
    private Property GetLvProperty(Property bProperty, int roleType)
    {
        // All four Property getters route through here, so they share the same scaling by lv and
        // roleType.
        return Formula.Formula_PRO(bProperty, lv, roleType);
    }
    /// <summary>
    /// 效果 : 攻击力
    /// </summary>
    public float Atk
    {
        get
        {
            if (atk == -1f)
            {
                float _atk = BSkill.atk;
                float _atkUp = BSkill.atkUp;
                // A base atk of 0 gives 0 without calling Formula_ATK, whatever atkUp is.
                if (_atk == 0)
                {
                    atk = 0;
                }
                else 
                {
                    atk = Formula.Formula_ATK(_atk, _atkUp, lv);
                }
            }
            return atk;
        }
    }
    /// <summary>
    /// 效果 : 额外攻击力
    /// </summary>
    public float Atk2
    {
        get
        {
            if (atk2 == -1f)
            {
                float _atk2 = BSkill.atk2;
                // A base atk2 of 0 gives 0; otherwise the scaling also takes roleType, which Atk
                // does not.
                if (_atk2 == 0)
                {
                    atk2 = 0;
                }
                else 
                {
                    atk2 = Formula.Formula_ATK2(_atk2, lv, BSkill.roleType);
                }
            }
            return atk2;
        }
    }
    /// <summary>
    /// 效果 : 技能CD
    /// </summary>
    public int CD
    {
        get
        {
            if (cd == -1)
            {
                // Unlike Atk and Atk2, there is no zero shortcut; the base cd always goes through
                // Formula_CD.
                cd = Formula.Formula_CD(BSkill.cd, lv);
            }
            return cd;
        }
    }
    /// <summary>
    /// 技能 - 效果buff集合
    /// </summary>
    public List<User_skill_buff> UserSkillBuffs
    {
        get
        {
            if (uSkillBuffs == null)
            {
                uSkillBuffs = new List<User_skill_buff>();
                // A null or empty buffIds leaves an empty list rather than null, so callers can
                // iterate the result without a check.
                if (!string.IsNullOrEmpty(BSkill.buffIds))
                {
                    string[] buffArr = BSkill.buffIds.ToArray(',', true);
                    for (int i = 0; i < buffArr.Length; i++)
                    {
                        // Each buff is created at this skill's lv, and later lv changes reach it
                        // only after UpdateData.
                        User_skill_buff uSkillBuff = new User_skill_buff(lv, int.Parse(buffArr[i]));
                        uSkillBuffs.Add(uSkillBuff);
                    }
                }
            }
            return uSkillBuffs;
        }
    }
    public string Info
    {
        get
        {
            if (string.IsNullOrEmpty(info))
            {
                // N2 formats with two decimals, so a CD of 5 shows as 5.00 and an Atk of 0.25 as
                // 25.00%.
                string n2 = "N2";
                info = BSkill.info;
                // Each placeholder is replaced by its value wrapped in a Unity rich-text color
                // tag. Atk is multiplied by 100 and shown as a percentage, while Atk2 is shown as
                // is.
                info = info.Replace("#s_atk#", "<color=#70ff69>" + (Atk * 100f).ToString(n2) + "%</color>");
                info = info.Replace("#s_atk2#", "<color=#70ff69>" + (Atk2).ToString(n2) + "</color>");
                info = info.Replace("#s_cd#", "<color=#70ff69>" + CD.ToString(n2) + Language.Get(150) + "</color>");

                List<User_skill_buff> U_Buffs = UserSkillBuffs;
                foreach (User_skill_buff uBuff in U_Buffs)
                {
                    // Buff placeholders carry the buff id, so #b_12_dur# matches only the buff
                    // whose bid is 12.
                    info = info.Replace("#b_" + uBuff.bid + "_dur#", "<color=#70ff69>" + (uBuff.Duration).ToString(n2) + Language.Get(150) + "</color>");
                    info = info.Replace("#b_" + uBuff.bid + "_prob#", "<color=#70ff69>" + (uBuff.Probability * 100f).ToString(n2) + "%</color>");
                    // index numbers the entries of Values in enumeration order starting at 1, so
                    // the first entry fills #b_12_v1# and the second fills #b_12_v2#. A key
                    // containing % is multiplied by 100 and shown with a percent sign.
                    int index = 1;
                    foreach (string key in uBuff.Values.Keys)
                    {
                        if (key.Contains("%"))
                        {
                            info = info.Replace("#b_" + uBuff.bid + "_v" + index++ + "#", "<color=#70ff69>" + (uBuff.Values[key] * 100f).ToString(n2) + "%</color>");
                        }
                        else
                        {
                            info = info.Replace("#b_" + uBuff.bid + "_v" + index++ + "#", "<color=#70ff69>" + uBuff.Values[key].ToString(n2) + "</color>");
                        }
                    }
                }

                if (!string.IsNullOrEmpty(BSkill.property))
                {
                    JsonData jProperty = JsonMapper.ToObject(BSkill.property);
                    foreach (string key in jProperty.Keys)
                    {
                        // Keys come from the raw JSON in BSkill.property. A key containing %, such
                        // as k%, has the % removed, is looked up in PercentProperty and is shown
                        // times 100. Any other key is looked up directly in Property.
                        info = info.Replace("#p1_" + key + "#", "<color=#70ff69>" + (key.Contains("%") ? (PercentProperty.GetValue(key.Replace("%", string.Empty)) * 100f).ToString(n2) + "%" : Property.GetValue(key).ToString(n2)) + "</color>");
                    }
                }
                if (!string.IsNullOrEmpty(BSkill.property2))
                {
                    JsonData jProperty2 = JsonMapper.ToObject(BSkill.property2);
                    foreach (string key in jProperty2.Keys)
                    {
                        // This repeats the same substitution for property2 with the #p2_ prefix,
                        // reading Property2 and PercentProperty2.
                        info = info.Replace("#p2_" + key + "#", "<color=#70ff69>" + (key.Contains("%") ? (PercentProperty2.GetValue(key.Replace("%", string.Empty)) * 100f).ToString(n2) + "%" : Property2.GetValue(key).ToString(n2)) + " </color>");
                    }
                }
            }

            return info.ToString();
        }
    }
    /// <summary>
    /// id, skillid and lv are cast directly from the JSON values, while uid goes through int.Parse
    /// of its string form. Derived caches are not reset here, so call UpdateData after changing lv
    /// on an existing object.
    /// </summary>
    public void SetData(JsonData json)
    {
        id = (int)json["id"];
        uid = int.Parse(json["uid"].ToString());
        skillid = (int)json["skillid"];
        lv = (int)json["lv"];
    }
    public User_skill Copy()
    {
        // Only pid, skillid, lv and equip are carried over; id, uid and every cache start fresh.
        // An lv of -1 is resolved from config using this source object's base skill, the same way
        // as in the four-argument constructor.
        return new User_skill()
        {
            pid = pid,
            skillid = skillid,
            lv = lv == -1 ? BSkill.roleType == 0 ? DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 0) : DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1) : lv,
            equip = equip,
        };
    }
    /// <summary>
    /// Clears every cached derived value so that it is recomputed from the current lv. bSkill is
    /// kept.
    /// </summary>
    public void UpdateData()
    {
        property = null;
        property2 = null;
        percentProperty = null;
        percentProperty2 = null;
        uSkillBuffs = null;
        info = string.Empty;
        cd = -1;
        atk = -1f;
        atk2 = -1f;
    }
}
