/*
 * Holds the setup and live state of one fighting role: flags, stats, stat snapshots and a skill
 * table keyed by string. Callers fill it, apply stats with SetPro, and call EndSetting to apply
 * the JSON buff overrides to the skills' buff data. Clone produces a copy for spawning more roles.
 * The skill helpers answer lookup, cooldown and usability questions against the same skills
 * dictionary that isSkillForStart scans.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FightRoleVo
{
    public int eid;
    public string nameInfo;
    public string name;
    public string assetBundle;
    public bool controlRole;
    public bool mainRole;
    public float delay;
    public string spineSkin = "default";
    public string roleType = string.Empty;
    public int num = 1;
    public float speedX = 2.5f;
    public float viewDis = -1;
    public float focusDis = 9999;
    public string type = "Role";
    public float hp = 1;
    /// <summary>
    /// 血量
    /// </summary>
    public float maxHp = 1;
    public int hpNum = 1;
    public int career = 1;
    public bool IsBoss;
    public float hitRecover;
    public float hitRecoverT = 0.1f;
    public float hitRecoverMax;
    public bool hpTopBar;
    public float massDeviation;
    public int posId;
    public Vector3 posOffsets;
    public bool startAi = true;
    public AIAtkType ai = AIAtkType.Common;
    public AIIdleType aiIdle = AIIdleType.Stand;
    public bool leader = false;
    public bool isCall = false;
    public bool isBackUp = false;

    public Property property;
    public Property propertyAftFight;
    public Property propertyOrg;
    public int tilte;
    public float size;
    public float physical;
    public User_pet userPet;

    public int awardsId;
    public string awards;
    [NonSerialized]
    public FightChange change;
    [NonSerialized]
    public Vector3 RP = new Vector3(float.PositiveInfinity, 0);
    public string appearState = string.Empty;
    public bool isZoomAppear = false;
    public bool isAppear = false;
    /// <summary>
    /// Keyed by string name. GetSkill instead searches the values by their numeric id.
    /// </summary>
    public Dictionary<string, SkillData> skills = new Dictionary<string, SkillData>();
    /// <summary>
    /// 被动技能
    /// </summary>
    public List<User_skill> skillsPassive;
    /// <summary>
    /// 坐骑
    /// </summary>
    public int ride;
    public List<int> unUseSkills;
    /// <summary>
    /// buff变化
    /// </summary>
    public string buffChange;
    public float atkR = 1;
    public bool isForwardInSrart = true;
    public bool zoomInFirstWave = true;
    public bool canLockInCamera = true;
    public string cameraLimit;
    public float[] limitBorder;
    public bool dieDisappear = true;
    public bool isInitBeforeWarning = false;
    public bool cameraAnimator = false;
    public int part = 0;
    public int partWave = 0;
    public LayerM.LayerVo layerVo;
    public ChangePro changePro;
    public float disForWild;
    public float hurtHp;
    public float atkMax;
    /// <summary>
    /// 全飞翔场速度增加倍率
    /// </summary>
    public float trapbuffspeed;
    public FightRoleVo()
    {
    }

    /// <summary>
    /// 复制
    /// </summary>
    /// <returns></returns>
    public FightRoleVo Clone(bool total = false)
    {
        // Fields that are not assigned below keep the constructor defaults in the copy. For
        // example, spineSkin is "default" and speedX is 2.5.
        FightRoleVo fr = new FightRoleVo();
        fr.eid = eid;
        fr.nameInfo = nameInfo;
        fr.name = name;
        fr.assetBundle = assetBundle;
        fr.controlRole = controlRole;
        fr.mainRole = mainRole;
        fr.delay = delay;
        fr.num = num;
        fr.speedX = speedX;
        fr.viewDis = viewDis;
        fr.focusDis = focusDis;
        fr.type = type;
        fr.hp = hp;
        fr.maxHp = maxHp;
        fr.hpNum = hpNum;
        fr.career = career;
        fr.IsBoss = IsBoss;
        fr.hitRecover = hitRecover;
        fr.hitRecoverT = hitRecoverT;
        fr.massDeviation = massDeviation;
        fr.posId = posId;
        fr.posOffsets = posOffsets;
        fr.startAi = startAi;
        fr.ai = ai;
        fr.aiIdle = aiIdle;
        fr.leader = leader;
        fr.isCall = isCall;
        fr.tilte = tilte;
        fr.size = size;
        fr.physical = physical;
        fr.awardsId = awardsId;
        fr.awards = awards;
        fr.RP = RP;
        fr.isZoomAppear = isZoomAppear;
        fr.isAppear = isAppear;
        fr.appearState = appearState;
        fr.atkR = atkR;
        fr.isForwardInSrart = isForwardInSrart;
        fr.buffChange = buffChange;
        fr.zoomInFirstWave = zoomInFirstWave;
        fr.canLockInCamera = canLockInCamera;
        fr.cameraLimit = cameraLimit;
        fr.limitBorder = limitBorder;
        fr.isInitBeforeWarning = isInitBeforeWarning;
        fr.cameraAnimator = cameraAnimator;
        fr.part = part;
        fr.partWave = partWave;
        fr.disForWild = disForWild;
        fr.hpTopBar = hpTopBar;
        // With total set, the copy gets the same Property, pet, change, skill dictionary and skill
        // lists, so changes through either role show in both. Without total, these are left at
        // their defaults: a new empty skills dictionary and null for the rest.
        if (total)
        {
            fr.property = property;
            fr.userPet = userPet;
            fr.change = change;
            fr.skills = skills;
            fr.skillsPassive = skillsPassive;
            fr.unUseSkills = unUseSkills;
        }
        return fr;
    }

    public SkillData GetSkill(int id)
    {
        // Linear scan that returns the first skill whose id matches, in dictionary enumeration
        // order. It returns null when none match.
        foreach (KeyValuePair<string, SkillData> dict in skills)
        {
            if (dict.Value.id == id) return dict.Value;
        }
        return null;
    }

    public void UseSkill(string id)
    {
        if (skills.ContainsKey(id))
        {
            skills[id].UseSkill();
        }
    }

    /// <summary>
    /// 获取冷却
    /// </summary>
    public float GetCd(string id)
    {
        if (skills.ContainsKey(id))
        {
            return skills[id].cd;
        }
        // An unknown id reads as cooldown 0, and GetCdMax below gives 1. A cd/cdMax ratio for it
        // is therefore 0/1 = 0.
        return 0;
    }

    public float GetCdMax(string id)
    {
        if (skills.ContainsKey(id))
        {
            return skills[id].cdMax;
        }
        return 1;
    }

    /// <summary>
    /// 是否能使用技能
    /// </summary>
    public bool IsCanUseSkill(string id)
    {
        if (skills.ContainsKey(id))
        {
            // The block list is checked against the skill's bs.id, not against the dictionary key.
            // A null list blocks nothing.
            if (unUseSkills == null || !unUseSkills.Contains(skills[id].bs.id))
            {
                return skills[id].cd <= 0;
            }
        }
        return false;
    }

    /// <summary>
    /// Cached result. Once the getter finds it false, later reads return false without scanning
    /// again.
    /// </summary>
    bool _isSkillForStart = true;
    public bool isSkillForStart
    {
        get
        {
            if (!_isSkillForStart) return false;
            foreach (KeyValuePair<string, SkillData> dict in skills)
            {
                // Each entry overwrites the flag, and the loop stops at the first unused skill
                // with priority above 0. The result is true if any such skill exists. For example,
                // skills {A: used, B: unused with priority 2} give false, then true, then break.
                // An empty dictionary leaves the previous value, initially true.
                _isSkillForStart = !dict.Value.isUsed && dict.Value.bs.priority > 0;
                if (_isSkillForStart)
                {
                    break;
                }
            }
            return _isSkillForStart;
        }
    }

    public void SetPro(Property keep, float hpR = 1, float atkR = 1, float defWR = 1, float defMR = 1, bool beforeFight = true)
    {
        if (keep == null) return;
        // Works on a copy so the passed Property is not scaled in place. With keep.hp 1000 and hpR
        // 1.5, property.hp becomes 1500.
        property = keep.Copy();
        property.hp *= hpR;
        property.attack *= atkR;
        property.pDef *= defWR;
        property.mDef *= defMR;
        // propertyOrg is the scaled snapshot taken before the GameInfo step. propertyAftFight is
        // taken after it, and hp and maxHp use property.hp as it stands at that point.
        propertyOrg = property.Copy();
        if (beforeFight)
        {
            GameInfo.SetRoleDataBeforeFight(this);
        }
        propertyAftFight = property.Copy();
        hp = maxHp = property.hp;
    }

	void CheckData()
    {
        if(buffChange != null)
        {
            // buffChange is parsed as a JSON array whose entries carry "id" and "data". Each entry
            // rewrites only the first buff whose bid equals the id, searching skill by skill.
            // Entries that match nothing are ignored.
            LitJson.JsonData temp = LitJson.JsonMapper.ToObject(buffChange);
            for(int i = 0; i < temp.Count; i++)
            {
                foreach(KeyValuePair<string, SkillData> dict in skills)
                {
                    bool isSuccess = false;
                    for(int j = 0; j < dict.Value.us.UserSkillBuffs.Count; j++)
                    {
                        User_skill_buff u = dict.Value.us.UserSkillBuffs[j];
                        if(int.Parse(temp[i]["id"].ToString()) == u.bid)
                        {
                            u.ReSetData(temp[i]["data"].ToJson());
                            isSuccess = true;
                            break;
                        }
                    }
                    if (isSuccess) break;
                }
            }
        }
    }

    public void EndSetting()
    {
        // Buff overrides are applied before ResetRolePro runs.
        CheckData();
        ResetRolePro();
    }

    public void ResetRolePro()
    {
    }
}
