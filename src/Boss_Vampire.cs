/*
 * Vampire boss on MainRole that picks attacks at random, turns back at the camera borders and runs
 * a clone phase around Skill2. OnChangeAction casts Skill2 when GameInfo.IsBloodSub is set,
 * raising the static Vampire flag and setting VampireNum to 2. FixedUpdate then watches these
 * statics through Skill2End; once VampireNum is 0, it plays Skill2_Up and brings the boss back
 * after 2 s. Vampire and VampireNum are static, so all instances share them.
 */
using UnityEngine;
using System.Collections;

public class Boss_Vampire : MainRole 
{
    /// <summary>
    /// 瞬间吸血分身
    /// </summary>
    public static bool Vampire = false;
    /// <summary>
    /// Clones left in the current Skill2 phase; Skill2End ends the phase when this is 0.
    /// </summary>
    public static int VampireNum = 0;

    /// <summary>
    /// 是否在x边界上
    /// </summary>
    bool IsXBorder = false;
    /// <summary>
    /// 第二个技能是否结束
    /// </summary>
    bool IsSkill2End = false;
    /// <summary>
    /// Counts FixedUpdate steps between WhiteBody(0) calls in Skill2End.
    /// </summary>
    float time = 0;
    /// <summary>
    /// Roll thresholds: a roll up to 0.3 gives a normal attack, above 0.3 up to 0.4 gives Skill3,
    /// and anything higher gives Skill1.
    /// </summary>
    float skill1pro = 0.3f;//技能1概率
    float skill3pro = 0.1f;//技能3概率
    /// <summary>
    /// Facing used by a forced Forward move after a border hit.
    /// </summary>
    string ForwardFace = string.Empty;

    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        // Clears the blood-sub trigger, sets its counter to 10 and zeroes the clone count for a
        // fresh fight.
        GameInfo.IsBloodSub = false;
        GameInfo.BloodSubNum = 10;
		VampireNum = 0;
    }

    protected override void BeforeAppearAction()
    {
        // Replaces the base pre-appear action with Valid(true).
        Valid(true);
    }

    public override void ResetAI ()
    {
        // With no attack AI and no idle AI, the handlers are detached. Otherwise the Vampire AI
        // type is set and each handler is assigned with =, replacing anything attached before.
        if (AI == AIAtkType.None && AIIdle ==AIIdleType.None) {
            aiManager.onChangeStatus -= OnChangeAction;
            aiManager.isAttacking -= IsAttacking;
            aiManager.onChangeArm -= OnChangeArm;
        }
        else {
            aiManager.SetData (AIAtkType.Vampire, AIIdle);
            aiManager.onChangeStatus = OnChangeAction;
            aiManager.isAttacking = IsAttacking;
            aiManager.onChangeArm = OnChangeArm;
        }
    }

    protected override void OnChangeAction(AIChangeVo vo)
    {
        // No new action while dead, dying, hurt, frozen, stealthed, stunned, out of control, in
        // the start animation or held back by the leader.
        if (IsDie || IsInDie || IsHurt || realIsFreeze || IsStealth)
        {
            return;
        }
        if (!GetStateType(RoleStateType.Control) || isInStartAnimation) { return; }
        if (allStunTime > 0)
        {
            return;
        }
        if (leader != null && !leader.BefortAction())
        {
            return;
        }
        // The blood-sub trigger overrides the AI's choice: Skill2 is cast, the trigger is cleared
        // and the clone phase starts with 2 clones.
        if (GameInfo.IsBloodSub)
        {
            ClickButtonSkill("Skill2");
            GameInfo.IsBloodSub = false;
            Vampire = true;
			VampireNum = 2;
            return;
        }
        curAiCvo = vo;
        if (curAiCvo == null)
        {
            return;
        }
        string atkstate = string.Empty;
        isRepeatAi = false;
        disNeedBack = 0;
        CancelAIInvoke();
        if (curAiCvo.type != AIChangeType.AttackCur)
        {
            isToComb = false;
        }
        // After a Back or Forward move, a boss at or past a camera border is sent Forward away
        // from it, whatever the AI asked. The check runs once and then clears the flag.
        if (IsXBorder)
        {
            if (cameraManager.leftXBorder >= transform.position.x)
            {
                curAiCvo.type = AIChangeType.Forward;
                 ForwardFace = "right";
            }
            if (cameraManager.rightXBorder <= transform.position.x)
            {
                curAiCvo.type = AIChangeType.Forward;
                ForwardFace = "left";
            }
            IsXBorder = false;
        }
        switch (curAiCvo.type)
        {
            case AIChangeType.AttackCur:
                // 攻击
                atkstate = curAtk.state;
                if (atkstate != string.Empty)
                {
                    FaceArm();
                    // With skill1pro 0.3 and skill3pro 0.1, a roll of 0.2 picks normal attack 0 or
                    // 1, 0.35 picks Skill3 and 0.6 picks Skill1.
                    RandomFloat random = new RandomFloat(0, 0.8f);
                    if (random.data <= skill1pro)
                    {
                        // Integer Range excludes 2, so the index is 0 or 1.
                        int atkrandom = UnityEngine.Random.Range(0, 2);
                        atkstate = atkState[atkrandom];
                        if (GameInfo.IsAttack(atkstate))
                        {
                            ControllerNormalAttack(atkrandom);
                        }
                    } else if (random.data > skill1pro && random.data <= skill1pro + skill3pro)
                    {
                        UseSkill("Skill3");
                    } 
                    else 
                    {
                        UseSkill("Skill1");
                    }
                }
                else
                {
                    // An empty attack state asks the AI for another action.
                    ChangeAI();
                }
                break;
            case AIChangeType.Back:
                RandomFloat _rf = vo.data as RandomFloat;
                Back();
                // Marks that a move happened, so the next action checks the borders.
                IsXBorder = true;
                if (_rf != null)
                {
                    // Without a RandomFloat payload, no end timer is set.
                    Invoke("OnRandomTimeEnd", _rf.data);
                }
                break;
            case AIChangeType.Stay:
                _rf = vo.data as RandomFloat;
                Stay();
                if (_rf != null)
                {
                    Invoke("OnRandomTimeEnd", _rf.data);
                }
                break;
            case AIChangeType.Forward:
                ForwardVo forward = vo.data as ForwardVo;
                // A missing ForwardVo, as in the forced border move, gets a 1 to 2 s duration and
                // the facing saved at the border.
                if (forward == null)
                {
                    forward = new ForwardVo();
                    forward.time = new RandomFloat(1, 2);
                    SetFace(ForwardFace);
                }
                else
                {
                    // A face of -1 turns left and 1 turns right; any other value keeps the current
                    // facing.
                    if(forward.face == -1)
                    {
                        SetFace("left");
                    }
                    else if(forward.face == 1)
                    {
                        SetFace("right");
                    }
                }
                Forward();
                IsXBorder = true;
                Invoke("OnRandomTimeEnd", forward.time.data);
                break;
            default:
                break;
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Runs the clone-phase check every physics step.
        Skill2End();
    }
    /// <summary>
    /// 技能2动画播放向上结束 如果瞬移分身消失并且是第二次技能
    /// </summary>
    void Skill2End()
    {
        if (Vampire)
        {
            // Once no clones remain, the boss flashes, plays Skill2_Up and starts its 2 s return.
            // Clearing Vampire keeps this from repeating.
            if(VampireNum == 0)
            {
                WhiteBody(1f);
                SetStatusNow("Skill2_Up", 0f);
                StartCoroutine("Skill2_Up_End");
                Vampire = false;
                IsSkill2End = false;
            }
            // While clones remain after Skill2 has ended, WhiteBody(0) is reapplied every 10
            // steps.
            if (IsSkill2End && VampireNum > 0)
            {
                time++;
                if (time >= 10)
                {
                    WhiteBody(0f);
                    time = 0;
                }
            }
        }        
    }

    IEnumerator Skill2_Up_End()
    {
        // After 2 s the boss resumes its AI timer and becomes visible again.
        yield return new WaitForSeconds(2f);
        OnRandomTimeEnd();
        SetHideAndAppear(true);
        StopCoroutine("Skill2_Up_End");
    }

    protected override void OnRandomTimeEnd()
    {
        base.OnRandomTimeEnd();
    }

    public override void AttackEnd()
    {
        // Ending Skill2 hides the boss and starts the clone wait that Skill2End watches.
        if (curretStuts == "Skill2")
        {
            WhiteBody(0f);
            SetHideAndAppear(false);
            IsSkill2End = true;
            time = 0;
        }
        base.AttackEnd();
    }

    /// <summary>
    /// 使用一个主技能
    /// </summary>
    void UseSkill(string stutus)
    {
        // Names that are not skills are ignored. A skill that cannot be used, or is blocked by the
        // shared cooldown, makes the boss ask the AI for another action.
        if (GameInfo.IsSkill(stutus))
        {
            if (GetCanSkill(stutus))
            {
                if (PublicCdManager.IsValid() && PublicCdManager.I.IsCanUseSkill(this) == false)
                {
					ChangeAI();
                    return;
                }
                ClickButtonSkill(stutus);
            }
            else
            {
                ChangeAI();
            }
            return;
        }
    }

    /// <summary>
    /// Empty override, so the base version does nothing for this boss.
    /// </summary>
    protected override void SetStatusNowWithSpine()
    {

    }
}
