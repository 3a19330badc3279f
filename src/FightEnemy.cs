/*
 * Builds one monster or pet spawn entry for a fight wave from a JSON object. The constructor tests
 * each key with IDictionary.Contains, and most fields keep their default when the key is absent.
 * It also queries the database through Singleton.Instance.DBH for the model resource name and AI
 * keys, and builds FightChange, ChangePro and WaveTipVo objects from sub-values. Several steps
 * depend on earlier ones: urlSwf needs eid, isEnemy and phase, and the hpTopBar and appearTip
 * defaults need boss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 战斗出现怪物Vo数据对象
/// </summary>
public class FightEnemy
{
    /*数据库id*/
    public int eid;
    /*如果是怪物true，宠物false*/
    public bool isEnemy = true;
    /*宠物阶级，如果isEnemy为false，可选择宠物阶级*/
    public int phase = 1;
    /*打怪AI方式*/
    public AIAtkType ai = AIAtkType.Common;
    /*空闲AI方式*/
    public AIIdleType aiIdle = AIIdleType.Stand;

    /*模型资源名字*/
    public string urlSwf;
    /*延时第几个怪物出现*/
    public float delay;
    /*怪物坐标偏移*/
    public Vector3 posOffsets;
    /*是否保留血量或者战斗（不会删除）*/
    public bool keepPro;
    /*保护怪物不被删除*/
    public bool boss;
    /*boss顶部条*/
    public bool hpTopBar;
    /*浮动文字信息*/
    public WaveTipVo appearTip;
    /*怪物攻击变化*/
    public FightChange change;
    /*怪物不使用的技能列表*/
    public List<int> unUseSkills;
    /*初始化战场buff修改*/
    public string buffChange;
    /*战胜场景巡航时摄像机限制范围*/
    public string cameraLimit;
    /*初始化战场之前，让怪物先站位，顺便出现警告*/
    public bool isInitBeforeWarning;
    /*镜头动画是否参与*/
    public bool cameraAnimator;
    /*战场图片分段*/
    public int part;
    /*战场layer层，0层怪物在马克笔图片前面，1在后面*/
    public int partWave;
    /*血量属性修改*/
    public ChangePro changePro;
    /*X,Z限制的边界*/
    public float[] limitBorder;

    /*怪物数量*/
    public int num = 1;
    /*怪物体型*/
    public float size = 1f;
    /*自由移动范围随机数*/
    public float disForWild = 46f;
    /*自由移动状态下，最新开始默认是左侧运动*/
    public bool isForwardInSrart = true;
    /*是否死亡后消失(是否在战场上)*/
    public bool dieDisappear = true;
    /*站位顺序*/
    public int pos = 2;
    /*最大质量影响阈值*/
    public float massLowerlimit = -0.1f;
    public float massUpperLimit = 0.1f;
    public int skillLv = 1;
    /// <summary>
    /// Float factors, each 1 by default and overwritten by its same-named JSON key.
    /// </summary>
    public float hpR = 1f;
    public float atkR = 1f;
    public float defWR = 1f;
    public float defMR = 1f;
    public float recR = 1f;
    /// <summary>
    /// x is positive infinity until a three-part RP value replaces the whole vector.
    /// </summary>
    public Vector3 RP = new Vector3(float.PositiveInfinity, 0);
    public int hpNum = 1;
    /// <summary>
    /// Stays -1 when the JSON has no awards key; the constructor also resets it to -1 explicitly.
    /// </summary>
    public int awards = -1;
    public FightEnemy(JsonData d, int _partWave = 0)
    {
        partWave = _partWave;
        // JsonData is used through IDictionary so Contains can test for a key before indexing.
        IDictionary idt = d;
        // If eid is missing it stays 0, and the lookups below query id=0.
        if (idt.Contains("eid"))
            eid = (int)d["eid"];

        // Boolean flags arrive as integers: 1 means true and any other number false.
        if (idt.Contains("isEnemy"))
            isEnemy = (int)d["isEnemy"] == 1 ? true : false;

        if (idt.Contains("phase"))
            phase = (int)d["phase"];

        // urlSwf is resolved here, so eid, isEnemy and phase must already be read. A pet gets the
        // phase appended, so a base urlSwf of abc with phase 2 gives abc_2.
        if (isEnemy)
        {
            urlSwf = Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + eid, string.Empty).urlSwf;
        }
        else
        {
            urlSwf = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + eid, string.Empty).urlSwf + "_" + phase;
        }

        if (idt.Contains("ai"))
        {
            // The JSON ai value is a base_ai row id; that row's key must be an AIAtkType member
            // name, or Enum.Parse throws.
            var key = Singleton.Instance.DBH.SelectFirstDB<Base_ai>("base_ai", "id=" + d["ai"], string.Empty).key;
            ai = (AIAtkType)System.Enum.Parse(typeof(AIAtkType), key);
        }
        else
        {
            // Without an ai key, monsters use Common while pets take the ai id from their own
            // base_pet row.
            if (isEnemy) ai = AIAtkType.Common;
            else
            {
                var bp = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + eid, string.Empty);
                var key = Singleton.Instance.DBH.SelectFirstDB<Base_ai>("base_ai", "id=" + bp.ai, string.Empty).key;
                ai = (AIAtkType)System.Enum.Parse(typeof(AIAtkType), key);
            }
        }

        if (idt.Contains("aiIdle"))
        {
            var key = Singleton.Instance.DBH.SelectFirstDB<Base_ai>("base_ai", "id=" + d["aiIdle"], string.Empty).key;
            aiIdle = (AIIdleType)System.Enum.Parse(typeof(AIIdleType), key);
        }
        else aiIdle = AIIdleType.Stand;

        if (idt.Contains("keepPro"))
            keepPro = (int)d["keepPro"] == 1 ? true : false;

        if (idt.Contains("num"))
            num = (int)d["num"];

        if (idt.Contains("delay"))
            delay = float.Parse(d["delay"].ToString());

        if (idt.Contains("pos"))
            pos = (int)d["pos"];

        if (idt.Contains("size"))
            size = float.Parse(d["size"].ToString());

        if (idt.Contains("skillLv"))
            skillLv = (int)d["skillLv"];

        if (idt.Contains("hpR"))
            hpR = float.Parse(d["hpR"].ToString());

        if (idt.Contains("atkR"))
            atkR = float.Parse(d["atkR"].ToString());

        if (idt.Contains("defWR"))
            defWR = float.Parse(d["defWR"].ToString());

        if (idt.Contains("defMR"))
            defMR = float.Parse(d["defMR"].ToString());

        if (idt.Contains("recR"))
            recR = float.Parse(d["recR"].ToString());

        if (idt.Contains("boss"))
            boss = (int)d["boss"] == 1 ? true : false;

        if (idt.Contains("hpTopBar"))
            hpTopBar = (int)d["hpTopBar"] == 1 ? true : false;
        else if (boss) hpTopBar = true;

        if (idt.Contains("hpNum"))
            hpNum = (int)d["hpNum"];
        else hpNum = 1;

        if (idt.Contains("awards"))
            awards = (int)d["awards"];
        else awards = -1;

        if (idt.Contains("RP"))
        {
            var t = d["RP"].ToString().ToArray(',', true, true);
            // Replaced only when exactly three components are given; other counts keep the
            // default.
            if (t.Length == 3) RP = new Vector3(float.Parse(t[0]), float.Parse(t[1]), float.Parse(t[2]));
        }

        if (idt.Contains("posOffsets"))
        {
            var t = d["posOffsets"].ToString().ToArray(',', true, true);
            // Missing y and z default to 0, so 1.5 gives (1.5, 0, 0).
            posOffsets = new Vector3(float.Parse(t[0]), t.Length > 1 ? float.Parse(t[1]) : 0, t.Length > 2 ? float.Parse(t[2]) : 0);
        }

        // The JSON keys here are massUpLimit and massLowLimit, which differ from the field names.
        // Values are parsed as float.
        if (idt.Contains("massUpLimit"))
            massUpperLimit = float.Parse(d["massUpLimit"].ToString());

        if (idt.Contains("massLowLimit"))
            massLowerlimit = float.Parse(d["massLowLimit"].ToString());

        // FightChange here, and ChangePro below, are built from their own sub-values.
        if (idt.Contains("change"))
            change = new FightChange(d["change"]);

        if (boss)//设置默认BOSS提示语
            appearTip = FightWaveTip.Json2Vo(WaveTipType.Warning);
        // Runs after the boss default, so an explicit appearTip replaces the Warning tip.
        if (idt.Contains("appearTip"))
            appearTip = FightWaveTip.Json2Vo(d["appearTip"].ToString());

        if (idt.Contains("isForwardInSrart"))
            isForwardInSrart = (int)d["isForwardInSrart"] == 1 ? true : false;

        if (idt.Contains("unUseSkills"))
        {
            // unUseSkills stays null when the key is absent, not an empty list.
            unUseSkills = new List<int>();
            string[] s = d["unUseSkills"].ToString().ToArray(',', true, true);
            for (int i = 0, j = s.Length; i < j; i++)
            {
                unUseSkills.Add(int.Parse(s[i]));
            }
        }

        if (idt.Contains("buffChange"))
            buffChange = d["buffChange"].ToJson();

        if (idt.Contains("cameraLimit"))
            cameraLimit = d["cameraLimit"].ToJson();

        if (idt.Contains("limitBorder"))
        {
            var t = d["limitBorder"].ToString().ToArray(',', true, true);
            // limitBorder is set only for exactly two values and otherwise stays null.
            if (t.Length == 2) limitBorder = new float[] { float.Parse(t[0]), float.Parse(t[1]) };
        }

        if (idt.Contains("isInitBeforeWarning"))
            isInitBeforeWarning = (int)d["isInitBeforeWarning"] == 1 ? true : false;

        if (idt.Contains("cameraAnimator"))
            cameraAnimator = (int)d["cameraAnimator"] == 1 ? true : false;

        if (idt.Contains("changePro"))
            changePro = new ChangePro(d["changePro"]);

        if (idt.Contains("disForWild"))
            disForWild = float.Parse(d["disForWild"].ToString());

        // dieDisappear defaults to true, so only an explicit value other than 1 turns it off.
        if (idt.Contains("dieDisappear"))
            dieDisappear = (int)d["dieDisappear"] == 1 ? true : false;
    }
}
