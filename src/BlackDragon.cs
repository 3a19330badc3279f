/*
 * Drives a scripted boss through aiManager callbacks: each OnChangeAction picks one action, trying
 * in turn an armed Skill3 roll, an armed third-attack roll, the two-step attack-then-Skill1
 * sequence queued by the physics-step watcher, a Skill2 requested through GameInfo.IsBloodSub, and
 * otherwise a cycle of two first normal attacks then Skill1. Casts arm the rolls that the next
 * decision consumes, and every wait ends in OnRandomTimeEnd, which reports back to aiManager.
 */
using UnityEngine;
using Battle;

public class BlackDragon : RoleBase
{
    /// <summary>
    /// Rising chance for the third normal attack: each miss adds att3Add, and a hit resets it to
    /// att3init. Random.Range(0, 100) is the int overload (0–99) tested with &lt;=, so 25 gives
    /// 26%, then 51%, then 76%, and 100 always hits.
    /// </summary>
    protected float att3pro = 25;
    protected float att3Add = 25;
    protected float att3init = 25;
    /// <summary>
    /// Same scheme for Skill3, armed after skill casts.
    /// </summary>
    protected float ski3pro = 25;
    protected float ski3Add = 25;
    protected float ski3init = 25;

    bool IsChange = false;    //是否是转身了
    bool isSetCamera = false; //是否是设置相机范围了
    private float attackCd = 3;//技能释放cd
    /// <summary>
    /// Random ranges in seconds: row 0 is the 0.5–1 wait before another first normal attack, row 1
    /// the 0.2–5 wait before the staged sequence is queued.
    /// </summary>
    private float[,] attackCdArray = new float[,] { { 0.5f, 1 }, { 0.2f, 5 } };
    private float att1Cd = 0;
    /// <summary>
    /// First normal attacks since the last Skill1; at 2 the next Attack1 decision casts Skill1
    /// instead.
    /// </summary>
    int Attack1_Once = 0;
    /// <summary>
    /// Fixed at init 2 units left of the spawn x; any self-side role at or past it drives the
    /// staged-sequence timer.
    /// </summary>
    float mouthposition;//技能一范围
    float skill2Time = 2;//技能2的cd时间
    /// <summary>
    /// Staged sequence step: 0 watching, 1 queued by UesAttack2 (normal attack 1 next), 2 (Skill1
    /// next), then back to 0.
    /// </summary>
    private int IsSkillTime = 0;//T台释放技能时间
    [SerializeField] GameObject txinit;//技能借力特效
    float hxdtime = 2.6f;//回血cd
    bool IsCanAttack3 = false;//普通攻击3
    bool IsCanSkill3 = false;//波状攻击

    public BlackDragon()
    {

    }

    public override bool realSteelBody
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Active AI is run as the Pharaoh type; the handlers are assigned with =, so they replace any
    /// other subscribers instead of stacking.
    /// </summary>
    public override void ResetAI()
    {
        if (AI == AIAtkType.Non && AIIdle == AIIdleType.Stay)
        {
            aiManager.onChangeStatus -= OnChangeAction;
            aiManager.isAttacking -= IsAttacking;
        }
        else
        {
            aiManager.SetData(AIAtkType.Pharaoh, AIIdle);
            aiManager.onChangeStatus = OnChangeAction;
            aiManager.isAttacking = IsAttacking;
        }
    }

    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        attackCd = GetCdMax("Attack1");
        mouthposition = transform.position.x - 2;
        dtime = 0;
        hitEffectChange = true;//美术要求特效左右反转

        GameInfo.IsBloodSub = false;//血量
        GameInfo.BloodSubNum = 2;
    }

    protected override void OnChangeAction(AIChangeVo vo)
    {
        if (IsDie || IsInDie || IsHurt || realIsFreeze || IsChange)
            return;
        if (!GetStateType(RoleStateType.Control) || isInStartAnimation)
            return;
        if (allStunTime > 0 || vo == null)
            return;
        if (leader != null && !leader.BefortAction())
            return;

        curAiCvo = vo;
        string stateName = string.Empty;
        isRepeatAi = false;
        disNeedBack = 0f;
        CancelAIInvoke();

        // The first decision only sets the shared blood-bar scale to 15 and retries after 1 s; no
        // action is taken on that call.
        if (!isSetCamera)
        {
            GameInfo.SetAllBloodlocalScale(15);
            isSetCamera = true;
            Invoke("OnRandomTimeEnd", 1f);
            return;
        }

        if(Skill3())//波状技能
            return;

        if(Attack3())//普攻3技能
            return;

        if (IsSkillTime == 1)
        {
            ControllerNormalAttack(1);//带cd的普通攻击
            IsCanAttack3 = true;
            IsSkillTime = 2;
            return;
        }
        else if (IsSkillTime == 2)
        {
            ClickButtonSkill("Skill1");//技能2
            IsCanSkill3 = true;
            IsSkillTime = 0;
            return;
        }

        switch (curAiCvo.type)
        {
            case AIChangeType.Stay:
                Stay();
                Invoke("OnRandomTimeEnd", hxdtime);
                break;
            case AIChangeType.AttackCur://攻击
                stateName = curAtk.state;
                if (stateName != string.Empty)
                {
                    // A pending IsBloodSub request overrides the Attack1 cycle: Skill2 fires once
                    // and the flag is cleared.
                    if (GameInfo.IsBloodSub)
                    {
                        ClickButtonSkill("Skill2");//技能4
                        IsCanSkill3 = true;
                        GameInfo.IsBloodSub = false;
                        break;
                    }
                    switch (stateName)
                    {
                        case "Attack1":
                            // Example: attack (count 1), attack (count 2), then Skill1 and a reset
                            // to 0; each attack also needs att1Cd <= 0.
                            if (Attack1_Once == 2)
                            {
                                ClickButtonSkill("Skill1");//技能2
                                IsCanSkill3 = true;
                                Attack1_Once = 0;
                            }
                            else if (att1Cd <= 0)
                            {
                                ControllerNormalAttack(0);//普通攻击1
                                att1Cd = RandTime(0);
                                IsCanAttack3 = true;
                                Attack1_Once++;
                            }
                            else
                            {
                                // Cooling down: Stay sets hxdtime to 20.6 before it is read, and
                                // schedules Attack1Cd after att1Cd (at most 1 s), which clears the
                                // cooldown and calls OnRandomTimeEnd, cancelling the longer wait.
                                Stay();
                                Invoke("OnRandomTimeEnd", hxdtime);
                            }
                            break;
                        case "Attack2":
                            break;
                    }
                }
                else
                {
                    ChangeAI();
                }
                break;
        }
    }

    //请求一个技能
    protected override void OnRandomTimeEnd()
    {
        // CancelInvoke drops any still-pending call to this method, so a wait already ended by
        // Attack1Cd does not complete a second time.
        aiManager.OnCompleteChange(curAiCvo);
        CancelInvoke("OnRandomTimeEnd");
    }

    void Attack1Cd()
    {
        att1Cd = 0;
        OnRandomTimeEnd();
    }

    //站立
    public override void Stay()
    {
        SetStutus("Idle", 0f);
        hxdtime = 20.6f;//回血cd
        Invoke("Attack1Cd", att1Cd);
    }

    float RandTime(int i)
    {
        return Random.Range(attackCdArray[i, 0], attackCdArray[i, 1]);
    }

    //检测AI
    public override void ChangeAI()
    {
        if (!IsDie)
        {
            // An active boss outside the camera limits is sent forward before any repeat or new
            // decision.
            if (!cameraManager.IsLimitInCamera2(m_transform) && AI != AIAtkType.Non)
            {
                aiManager.SetSingleAI(AIChangeType.Forward);
                return;
            }
            if (isRepeatAi)
            {
                OnChangeAction(curAiCvo);
            }
            else
            {
                if (aiManager != null)
                {
                    aiManager.Change();
                }
            }
        }
    }

    public override void SetFace(string face = "right")
    {
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        UesAttack2();
    }

    //技能2的释放cd时间
    protected void UesAttack2()
    {
        // Runs only while no sequence is staged. The first role past the line starts the timer and
        // draws a 0.2–5 s wait; once that wait elapses, step 1 is queued. The start time is kept
        // once set, even if roles move back.
        if (GameInfo.SelfSideStageObjects.All.Count > 0 && IsSkillTime==0)
        {
            foreach (RoleBase role in GameInfo.SelfSideStageObjects.All)
            {
                if (role.transform.position.x >= mouthposition)
                {
                    if (dtime == 0)
                    {
                        dtime = Time.fixedTime;
                        skill2Time = RandTime(1);
                    }
                    if ((Time.fixedTime - dtime) >= skill2Time)
                    {
                        IsSkillTime = 1;
                        dtime = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 技能三的释放几率--攻击
    /// </summary>
    bool Attack3()
    {
        if (IsCanAttack3)
        {
            IsCanAttack3 = false;
            float ran = Random.Range(0, 100);
            if (ran <= att3pro)
            {
                ControllerNormalAttack(2);//带cd的普通攻击
                att3pro = att3init;
                return true;
            }
            else
            {
                att3pro += att3Add;
            }
        }
        return false;
    }

    bool Skill3()
    {
        if (IsCanSkill3)
        {
            IsCanSkill3 = false;
            float ran = Random.Range(0, 100);
            if (ran <= ski3pro)
            {
                ClickButtonSkill("Skill3");
                ski3pro = ski3init;
                return true;
            }
            else
            {
                ski3pro += ski3Add;
            }
        }
        return false;
    }

    public override bool CanSetStutus(string _curent)
    {
        return true;
    }
}
