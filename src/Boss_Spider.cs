/*
 * The boss itself is parked at a fixed point and attacks by dropping members of its smallSpider
 * array next to a random enemy. AI change events carry a skill name, SetStutus picks an idle small
 * spider from the slots that skill owns, and Skill and OnDownStart place that spider and start its
 * drop. numAppear counts the spiders currently down and is capped by maxAppear, which rises as HP
 * falls. OnUpEnd lowers the count when a spider returns, and HoldOnAir schedules the next
 * JudgeAndNext once none are down, with JudgeFault as a delayed retry. GetHit ignores hits on the
 * boss body, and HpZero ends the fight by killing every small spider and calling the scene's Win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using Effect;
using LayerM;
using UnityEngine;

public class Boss_Spider : RoleBase
{
    #region 基础属性
    /// <summary>
    /// 无形态的停顿时间
    /// </summary>
    private const float TIME_HOLD_AIR = 1f;
    /// <summary>
    /// 无形态的停顿时间的随机范围
    /// </summary>
    private const float TIME_HOLD_AIR_RANGE = 0.5f;
    /// <summary>
    /// 释放下一行动的时间
    /// </summary>
    private const float TIME_NEXT = 1f;
    /// <summary>
    /// 释放下一行动的时间的随机范围
    /// </summary>
    private const float TIME_NEXT_RANGE = 0.5f;
    /// <summary>
    /// 暴血1阈值
    /// </summary>
    private const float HP_CRAZY = 0.7f;
    /// <summary>
    /// 暴血2阈值
    /// </summary>
    private const float HP_CRAZY2 = 0.3f;
    /// <summary>
    /// 向上落下位移距离:跳砸
    /// </summary>
    private const float POS_DIS1 = 2f;
    /// <summary>
    /// 向上落下位移距离:二刀砸
    /// </summary>
    private const float POS_DIS2 = 3f;
    /// <summary>
    /// 向上落下位移距离:三刀爪
    /// </summary>
    private const float POS_DIS3 = 1f;
    
    #endregion

    #region 对象

    /// <summary>
    /// 小蜘蛛数组
    /// </summary>
    public Boss_Small_Spider[] smallSpider;

    /// <summary>
    /// Found in Awake; HpZero calls its Win when present, so a null here only skips the win call.
    /// </summary>
    private SceneFight3Boss scene;

    /// <summary>
    /// 活动小蜘蛛数量
    /// </summary>
    private int numAppear;

    /// <summary>
    /// Cap on small spiders down at once, chosen from the HP ratio: 2 above 70% of maxHp, 3 below
    /// 70%, 4 below 30%. With maxHp 1000, hp 650 gives 3 and hp 250 gives 4; with no Data yet it
    /// gives 2.
    /// </summary>
    private int maxAppear
    {
        get
        {
            if (Data == null)
            {
                return 2;
            }
            if (Data.hp < Data.maxHp * HP_CRAZY2)
            {
                return 4;
            }
            if (Data.hp < Data.maxHp * HP_CRAZY)
            {
                return 3;
            }

            return 2;
        }
    }


    /// <summary>
    /// True once HP drops below 70% of maxHp; false while Data is not set.
    /// </summary>
    public bool isCrazy
    {
        get
        {
            if (Data != null && Data.hp < Data.maxHp * HP_CRAZY)
            {
                return true;
            }

            return false;
        }
    }

    #endregion

    /// <summary>
    /// Awakes this instance.
    /// </summary>
    protected override void Awake()
    {
        // Base Awake is not called; the stage references are wired here, then the AI and the
        // target finder used by OnDownStart are set up.
        fight = Camera.main.GetComponent<FightEntrance>();
        scene = FindObjectOfType<SceneFight3Boss>();
        m_stageObject = this;
        m_gameObject = gameObject;
        m_transform = transform;
        InitAI();
        InitFindArm();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        // Fetches FightEntrance again; base Start is not called.
        fight = Camera.main.GetComponent<FightEntrance>();
    }

    /// <summary>
    /// Empty override, so the base per-step logic does not run for this boss.
    /// </summary>
    protected override void FixedUpdate()
    {
    }

    /// <summary>
    /// Lates the update.
    /// </summary>
    protected override void LateUpdate()
    {
    }

    /// <summary>
    /// Inits the data.
    /// </summary>
    /// <param name="roleVo">Role vo.</param>
    public override void InitData(FightRoleVo roleVo)
    {
        // Base InitData is not called; the flags below and numAppear are reset by hand, so a
        // reused boss starts with no spiders counted as down.
        m_transform.position = new Vector3(0,15,-35);
        if (LayerManager.valid)
        {
            LayerManager.I.SetLayer(roleVo, LayerData.RoleTop);
        }
        _data = roleVo;
        _data.zoomInFirstWave = false;
        _data.isAppear = false;
        _data.startAi = false;
        invincible_camera = false;
        numAppear = 0;
        // Registers the boss as an opponent; HpZero later removes the small spiders from the same
        // collection.
        GameInfo.OpponentStageObjects.AddRole(this);
        StartCoroutine(InitSmallSpider());
    }

    private IEnumerator InitSmallSpider()
    {
        // Waits one frame, then hands the boss's Data to each small spider.
        yield return null;
        for (int i = 0; i < smallSpider.Length; i++)
        {
            smallSpider[i].InitData(Data);
        }
    }

    /// <summary>
    /// Starts the selet.
    /// </summary>
    /// <param name="isOnlyAppear">If set to <c>true</c> is only appear.</param>
    public override void StartSelet(bool isOnlyAppear = true)
    {
        // Opening the AI and calling HoldOnAir starts the attack loop: with numAppear at 0, the
        // first JudgeAndNext fires after 1 to 1.5 s.
        base.StartSelet(isOnlyAppear);
        aiM.isOpen = true;
        HoldOnAir();
    }

#region 战斗方法
    /// <summary>
    /// 攻击检测
    /// </summary>
    /// <returns>The hit.</returns>
    /// <param name="fromAttack">From attack.</param>
    /// <param name="data">Data.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation.</param>
    public override Battle.GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        // Returns a fresh result without marking a hit, so attacks on the boss body do nothing;
        // SetUIBloodHurt and RedBody below are likewise empty.
        Battle.GetHitResult getHitResult = new Battle.GetHitResult();
        return getHitResult;
    }

    public override void SetUIBloodHurt(float hurt = 0, GameInfo.HurtType type = GameInfo.HurtType.Ordinary, bool boomRecover = false)
    {
    }

    public override IEnumerator RedBody(int attackId = 0)
    {
        yield break;
    }
    
    protected override void OnChangeAction(AIChangeVo vo)
    {
        // Actions are ignored unless the boss has control and is past its start animation.
        if (!GetStateType(RoleStateType.Control) || isInStartAnimation)
        {
            return;
        }
        curAiCvo = vo;
        string value = string.Empty;
        if (curAiCvo == null)
        {
            return;
        }
        // Only Attack is handled: a string payload names the skill for SetStutus, and any other
        // payload just asks the AI for a new action.
        switch (curAiCvo.type)
        {
        case AIChangeType.Attack:
            if(vo.data.GetType() == typeof(string))
            {
                value = vo.data as string;
            }                
            if (value != string.Empty)
            {
                SetStutus(value);
            }
            else
            {
                ChangeAI();
            }
            break;
        }


    }

    public override void SetStutus(string _curent, float time = 0)
    {
        // Each skill owns two slots of smallSpider: Skill3 uses 0 and 1, Skill2 and Skill4 use 2
        // and 3, and Skill1 uses 4 and 5. Slots are tried in order and only an Idle spider
        // qualifies. Skill2 with spider 2 busy and spider 3 Idle launches spider 3. If neither is
        // Idle, or the array is too short to reach the slot, nothing launches for that request.
        bool lStoped = false;
        for (int i = 0; i < smallSpider.Length; i++)
        {
            lStoped = false;
            if (smallSpider[i].curretStuts == "Idle")
            {
                if (_curent == "Skill3")
                {
                    if (i == 0 || i == 1)
                    {
                        lStoped = true;
                    }
                }
                if (_curent == "Skill2")
                {
                    if (i == 2 || i == 3)
                    {
                        lStoped = true;
                    }
                }
                if (_curent == "Skill4")
                {
                    if (i == 2 || i == 3)
                    {
                        lStoped = true;
                    }
                }
                if (_curent == "Skill1")
                {
                    if (i == 4 || i == 5)
                    {
                        lStoped = true;
                    }
                }
            }
            if (lStoped)
            {
                Skill(smallSpider[i], _curent);
                // Stops at the first launched spider, so one request drops at most one.
                break;
            }
        }
    }

    /// <summary>
    /// 技能使用
    /// </summary>
    /// <param name="r">Role</param>
    /// <param name="state">State</param>
    private void Skill(Boss_Small_Spider r, string state)
    {
        // Refuses once the cap is reached, so AI requests made while maxAppear spiders are down
        // are dropped.
        if (numAppear >= maxAppear)
        {
            return;
        }
        // A spider is going down, so the pending JudgeFault retry from HoldOnAir is no longer
        // needed.
        CancelInvoke("JudgeFault");
        numAppear++;
        // curAtk must be set before OnDownStart, which reads curAtk.bs.distanceAtk to place the
        // spider.
        curAtk = Data.skills[state];
        OnDownStart(r, state);
        // While below the cap, another JudgeAndNext is queued after 1 to 1.5 s so drops overlap.
        // With maxAppear 3, the count reaches 1 and 2 with a follow-up each time; at 3 nothing
        // more is queued until OnUpEnd.
        if (numAppear < maxAppear)
        {
            Invoke("JudgeAndNext", TIME_NEXT + UnityEngine.Random.Range(0f, TIME_NEXT_RANGE));
        }
    }
    
    public override void HpZero(bool force = false)
    {
        if (IsDie == false)
        {
            // Runs once, because IsDie is set below and later calls do nothing. force ends the
            // fight whatever hp says.
            if (_data.hp <= 0 || force)
            {
                for (int i = 0, icount = smallSpider.Length; i < icount; ++i)
                {
                    // Idle spiders are moved to a random x between the camera borders before their
                    // death plays; the others die where they are.
                    if (smallSpider[i].curretStuts == "Idle")
                    {
                        var pos = smallSpider[i].m_transform.position;
                        pos.x = UnityEngine.Random.Range(cameraManager.leftXBorder, cameraManager.rightXBorder);
                        smallSpider[i].m_transform.position = pos;
                    }
                    smallSpider[i].PlayDied();
                    // Each small spider also leaves the opponent list.
                    GameInfo.OpponentStageObjects.Remove(smallSpider[i]);
                }

                _data.hp = 0;
                IsDie = true;
                fight.JudgeDeath(this);
                if (scene != null)
                {
                    scene.Win();
                }
            }
        }
    }
    

    // 单个下落开始
    private void OnDownStart(Boss_Small_Spider r, string state)
    {
        // kx is the random spread around the landing point: 2 for Skill1 and Skill4, 3 for Skill2,
        // 1 for Skill3, and 0 for any other name.
        float kx = 0;
        switch (state)
        {
            case "Skill1":
                kx = POS_DIS1;
                break;
            case "Skill2":
                kx = POS_DIS2;
                break;
            case "Skill3":
                kx = POS_DIS3;
                break;
            case "Skill4":
                kx = POS_DIS1;
                break;
        }
        // Integer Random.Range excludes its upper bound, so every index is valid, but the list
        // must hold at least one role.
        IAIRole targetrole = findAtkArm.listEnemySide.RoleList[UnityEngine.Random.Range(0, findAtkArm.listEnemySide.RoleList.Count)];

        // 目标锁定的位置
        Vector3 pos = targetrole.gameObject.transform.position;
        
        // 判断袭击方向
        int lookat = UnityEngine.Random.Range(0f, 1f) < 0.5f ? -1 : 1;
        // The side is random, and it flips when the chosen side would put the landing point past a
        // camera border.
        if (pos.x + lookat * curAtk.bs.distanceAtk < cameraManager.leftXBorder ||
            pos.x + lookat * curAtk.bs.distanceAtk > cameraManager.rightXBorder)
        {
            lookat *= -1;
        }

        // Landing x is the target's x, plus the attack distance on the chosen side, plus the
        // spread; an infinite distance counts as 0. Example: a target at x 5 with distanceAtk 3,
        // side -1 and the Skill1 spread of [-2, 2] gives an x from 0 to 4.
        float kk = pos.x + lookat * (float.IsPositiveInfinity(curAtk.bs.distanceAtk) ? 0 : curAtk.bs.distanceAtk) + UnityEngine.Random.Range(-kx, kx);
        // Only x comes from the target; y and z stay the spider's own until the grounding below.
        pos.Set(kk, r.m_transform.position.y, r.m_transform.position.z);
        r.m_transform.position = pos;
        // 落地归零
        pos = r.m_transform.localPosition;
        pos.y = 0;
        r.m_transform.localPosition = pos;
        // 设置朝向
        r.SetFace(lookat == -1 ? "right" : "left");
        // 单个下落攻击开始
        r.OnDownStart(state);
    }

    /// <summary>
    /// 单个下落攻击结束时的回调
    /// </summary>
    public void OnUpEnd()
    {
        // Called when a small spider finishes its attack. The count drops first so HoldOnAir can
        // see when none are left.
        numAppear--;
        HoldOnAir();
    }

    /// <summary>
    /// 保持无形态的一段时间
    /// </summary>
    private void HoldOnAir()
    {
        // The pause lasts 1 to 1.5 s.
        float ktime = TIME_HOLD_AIR + UnityEngine.Random.Range(0, TIME_HOLD_AIR_RANGE);
        // The loop restarts here only when no spider is down; otherwise the JudgeAndNext queued by
        // Skill, or a later OnUpEnd, drives it.
        if (numAppear == 0)
        {
            Invoke("JudgeAndNext", ktime);
            // Cancelling first keeps a single JudgeFault pending. It fires 3 s after the scheduled
            // JudgeAndNext unless a spider has gone down by then.
            CancelInvoke("JudgeFault");
            Invoke("JudgeFault", ktime + 3f);
        }
    }

    /// <summary>
    /// 容错机制
    /// </summary>
    public void JudgeFault()
    {
        // Logs an error and forces another attempt.
        Debug.LogError("蜘蛛boss触发容错处理");
        JudgeAndNext();
    }

    /// <summary>
    /// 发动一个新的技能
    /// </summary>
    public void JudgeAndNext()
    {
        // Guards against a late retry exceeding the cap.
        if (numAppear < maxAppear)
        {
            ChangeAI();
        }
    }

    public override void ChangeAI()
    {
        // Without an AI manager, no new action is requested and the loop stalls.
        if (aiManager != null)
        {
            aiManager.Change();
        }
    }

#endregion
    
    /// <summary>
    /// The boss cannot be selected or frozen and always counts as steel-bodied.
    /// </summary>
    public override bool canSelected
    {
        get { return false; }
    }
    public override bool realIsFreeze
    {
        get { return false; }
    }
    public override bool realSteelBody
    {
        get { return true; }
    }
}
