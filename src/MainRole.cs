/*
 * Drives the player-controlled role. While Data.controlRole is true, the role listens to the
 * virtual joystick: swipes switch roles or sprint, taps attack, and drags walk. A two-stage
 * long-press charge releases a shot skill. Tutorial hooks gate input and report goals to
 * FightTeachManager. A timer adds rage every 5 seconds, and AddExp shows an experience display
 * comparing pet values saved at InitData with the pet's current values.
 */
using UnityEngine;
using FluorineFx;
using FluorineFx.AMF3;
using ChangePlay;
using Effect;
using Battle;
using DarkTonic.MasterAudio;
using UniRx;

public class MainRole : Role
{
    /// <summary>
    /// True when this object was in FightChangeManage.listBeforeChange at init. It then skips the
    /// level snapshot and AddExp.
    /// </summary>
    bool IsExp = false;
    private bool isTeachMoveEnd = false;
    public float SLvExp = 0;
    public float SLvExpMax = 0;
    public int SLv = 0;
    public User_pet nextUser;

    /// <summary>
    /// Seconds of holding that separate charge stage 1 from stage 2. It is also stage 1's effect
    /// lifetime.
    /// </summary>
    const float TimeDis = 2f;
    bool IsLongPress = false;
    int LongPressStage = 0;
    bool IsLongHurt = false;

    [SerializeField]
    GameObject LongPress1;
    [SerializeField]
    GameObject LongShoot1;
    [SerializeField]
    GameObject LongPress2;

    [SerializeField]
    GameObject LongShoot2;
    protected EffectController LongPressStor1;
    protected EffectController LongPressStor2;
    PlaySoundResult _longPress1Sound;
    PlaySoundResult _longPress2Sound;
    string sprintFace = string.Empty;
    bool isCanSprint = true;
    /// <summary>
    /// Tracks whether the joystick handlers are currently attached, so CheckControl adds or removes
    /// them only on a real change.
    /// </summary>
    bool _isSetControl = false;
    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        // Reacts when controlRole flips. Update also calls CheckControl, and the _isSetControl
        // comparison keeps either path from attaching handlers twice.
        this.Data.ObserveEveryValueChanged(x => x.controlRole).Subscribe(x => {
            CheckControl();
        }).AddTo(gameObject);
        // First call after 5 seconds, then every 5 seconds.
        InvokeRepeating("RageTime", 5, 5);
        IsExp = FightChangeManage.listBeforeChange.ContainsKey((gameObject.GetHashCode()));
        // Snapshots the pet's level and experience before the fight. AddExp later passes these as
        // the starting values.
        if (!IsExp && Data.userPet != null && !GameInfo.fightSType.isDemo)
        {
            SLv = Data.userPet.lv;
            SLvExp = Data.userPet.LvExp;
            SLvExpMax = Data.userPet.LvExpMax;
        }
    }

    bool canControl
    {
        // False when UI control is off, and during tutorial Fight1011 until its step 2.
        get { return GameInfo.canUIControl && (!FightTeachManager.isTeach || FightTeachManager.I.id != FightTeachId.Fight1011 || FightTeachManager.I.curStep >= 2); }
    }

    void SkillLauncher_OnCharge(float obj)
    {
        if (!canControl) return;
    }
    void SkillLauncher_OnChargeUp(float obj)
    {
        if (!canControl) return;
    }
    void SkillLauncher_OnChargeDown(float obj)
    {
        if (!canControl) return;
        if (!GetStateType(RoleStateType.Control)) return;
    }
    void SkillLauncher_OnControlTouchUp(HedgehogTeam.EasyTouch.Gesture obj)
    {
        // Runs before the canControl check, so a pending tutorial move success is cancelled even
        // while input is blocked.
        OnTouchUpForTeach();
        if (!canControl) return;
        // While airborne, releasing the touch stops walking input but does not change the
        // animation state.
        if (!isInGround)
        {
            WalkDir = 0;
            IsWalkRun = false;
            IsHitEnmey = false;
        }
        if (!GetStateType(RoleStateType.Control) || allStunTime > 0)
        {
            if (allStunTime > 0)
            {
                WalkDir = 0;
                IsWalkRun = false;
                IsHitEnmey = false;
            }
            return;
        }
        // Only a role that was walking returns to Idle and has its sprint reset. WalkDir is
        // cleared either way.
        if (FlagClickDrag())
        {
            if (WalkDir != 0)
            {
                SetStutus("Idle", 0);
                sprintZero();
                IsWalkRun = false;
                IsHitEnmey = false;
            }
            WalkDir = 0;
        }
    }
    //步行
    void OnMoveForTeach()
    {
        if (!FightTeachManager.isTeach) return;
        if (FightTeachManager.I.id != FightTeachId.Fight1011) return;
        if (FightTeachManager.I.curStep != 2) return;
        // While the move step waits to succeed, sprinting is disabled. SuccessMoveForTeach turns
        // it back on 0.5 s later.
        if (FightTeachManager.isTeach) isCanSprint = false;
        // The short delay lets a touch up in between cancel it through OnTouchUpForTeach.
        BaseISingleton<DelayActionManager>.I.DelayAction(SuccessMoveForTeach, 0.01f);
    }

    void SuccessMoveForTeach()
    {
        isTeachMoveEnd = true;
        FightTeachManager.OnTarget(FightTeachType.Successmove);
        BaseISingleton<DelayActionManager>.I.DelayAction(CanSprint, 0.5f);
    }

    void CanSprint()
    {
        isCanSprint = true;
    }

    void OnTouchUpForTeach()
    {
        if (isTeachMoveEnd) return;
        BaseISingleton<DelayActionManager>.I.RemoveDelayAction(SuccessMoveForTeach);
    }
    void SkillLauncher_OnControlSwiftMove(HedgehogTeam.EasyTouch.Gesture arg1, Vector3 arg2)
    {
        if (!canControl) return;
        AiHoldOn();
        if (!GetStateType(RoleStateType.Control)) return;
        // Swipes are ignored during step 2 of tutorial 2.
        if (DataPort.user.data != null && DataPort.user.data.teachID == 2 && FightTeachManager.IsValid() && FightTeachManager.I.curStep == 2) return;
        if (FlagClickDrag() && !IsLongPress)
        {
            BaseISingleton<DelayActionManager>.I.RemoveDelayAction(Teach_Successmove);
            // A vertical swipe wins ties. For example, (3, -5) calls Change(true), and (4, 1)
            // sprints right. A (0, 0) swipe enters this branch and does nothing.
            if (Mathf.Abs(arg2.y) >= Mathf.Abs(arg2.x))
            {
                if (arg2.y > 0)
                {
                    BaseISingleton<FightChangePlay>.I.Change(false);
                }
                else if (arg2.y < 0)
                {
                    BaseISingleton<FightChangePlay>.I.Change(true);
                }
            }
            else if (isCanSprint)
            {
                // In this branch |x| > |y|, so x is never 0 and one sprint direction always runs.
                if (arg2.x > 0)
                {
                    Sprint("right");
                }
                else if (arg2.x < 0)
                {
                    Sprint("left");
                }
                // Clears the facing that walking recorded, so the next walk records a fresh one.
                sprintFace = string.Empty;
                FightTeachManager.OnTarget(FightTeachType.Sprint);
            }
        }
    }

    void SkillLauncher_OnControlTap(HedgehogTeam.EasyTouch.Gesture obj)
    {
        if (!canControl) return;
        // A tap during the wait between fights is consumed there and does nothing else.
        if (OnClickInWaitToNextFight()) return;
        AiHoldOn();
        if (!GetStateType(RoleStateType.Control)) return;
        if (FlagClickDrag())
        {
            // Attacks are skipped during step 2 of tutorial 2.
            if (DataPort.user.data == null || DataPort.user.data.teachID != 2 || FightTeachManager.I.curStep != 2)
            {
                FightTeachManager.OnTarget(FightTeachType.Atk);
                // A tap while sprinting chains into the sprint follow-up instead of a normal
                // attack.
                if (IsSprint)
                {
                    SprintConnect();
                }
                else
                {
					ClickNormalAttack (2.0f);
                }
            }
        }
    }
    void SkillLauncher_OnControlMove(HedgehogTeam.EasyTouch.Gesture arg1, Vector3 arg2, bool arg3)
    {
        if (!canControl) return;
        AiHoldOn();
        if (!GetStateType(RoleStateType.Control)) return;
        if (FlagClickDrag() && !IsLongPress)
        {
            // Walking starts only when the role is not attacking, sprinting, hurt or casting.
            // While it is busy, any horizontal drag calls CancelRecord instead.
            if (!IsAttackAniIng && !IsSprint && !IsHurt && !IsSkill)
            {
                if (Mathf.Abs(arg2.y) < Mathf.Abs(arg2.x))
                {
                    // Records the facing at the start of a walk. The swipe sprint clears it.
                    if(sprintFace == string.Empty) sprintFace = Face;
                    Walk(arg2.x);
                    OnMoveForTeach();
                }
            }
            else
            {
                if (arg2.x != 0)
                {
                    CancelRecord();
                }
            }
        }
    }

    void Teach_Successmove()
    {
        FightTeachManager.OnTarget(FightTeachType.Successmove);
    }
    //长按蓄力
    public void LongPress(float time)
    {
        if (m_buffController.isChangeAnimal) return;
        // After stage 2, or during an attack animation, calls with time of 0.5 or more are
        // ignored. Only a short time gets through.
        if (LongPressStage >= 2 || IsAttackAniIng)
        {
            if (time >= 0.5f) return;
        }
        // Trace: time 0.1 at stage 0 starts Reserve1 and moves to stage 1. Time 2.3 at stage 1
        // starts Reserve2 and moves to stage 2.
        if (time <= TimeDis)
        {
            if (LongPressStage == 0)
            {
                this.SetStutus("Attack_Reserve1", 0);
                string LongStr = "LongPress1";
                // The pool key is the hash of the effect name, so each stage reuses one pool.
                EffectManager.I.RegisterAssetPool(LongStr.GetHashCode(), LongPress1);
                LongPressStor1 = EffManagers.Create2dEffect(LongStr.GetHashCode(), transform, true);
                LongPressStor1.SetLifeTime(TimeDis);
                LongPressStage = 1;
                _longPress1Sound = InGameSoundManager.I.PlaySound(transform.GetMasterAudioKeySound("xl1"));
                // Stage 1's sound is set to loop, so it plays until released or interrupted.
                if (_longPress1Sound != null) _longPress1Sound.ActingVariation.VarAudio.loop = true;
            }
            if (!IsLongPress)
            {
                IsLongPress = true;
            }
        }
        else if (LongPressStage == 1)
        {
            this.SetStutus("Attack_Reserve2", 0);
            string LongStr = "LongPress2";
            EffectManager.I.RegisterAssetPool(LongStr.GetHashCode(), LongPress2);
            LongPressStor2 = EffManagers.Create2dEffect(LongStr.GetHashCode(), transform, true);
            LongPressStor2.SetCheckLoop(true);
            LongPressStage = 2;
            _longPress2Sound = InGameSoundManager.I.PlaySound(transform.GetMasterAudioKeySound("xl2"));
        }
    }
    void HoldForSkill(string skill)
    {
        if(_data.skills.ContainsKey(skill))
        {
            onSkill(skill, _data);
        }
    }
    //长按释放
    public void LongPressRelease()
    {
        // Release acts only while the current status string is a reserve state, so a charge
        // interrupted into another state releases nothing.
        if (curretStuts == "Attack_Reserve1" || curretStuts == "Attack_Reserve2")
        {
            if (IsLongPress && LongPressStage >= 1)
            {
                if (_longPress1Sound != null)
                {
                    _longPress1Sound.ActingVariation.Stop(false);
                    _longPress1Sound = null;
                }
                if (_longPress2Sound != null)
                {
                    _longPress2Sound.ActingVariation.Stop(false);
                    _longPress2Sound = null;
                }
                // Stage 1 fires Attack_Shoot and stage 2 fires Attack_Shoot1. HoldForSkill casts
                // only if the role's skills contain that key.
                if (LongPressStage == 1)
                {
                    this.SetStutus("Attack_Shoot", 0);
                    EffectManager.I.DestroyEffect(LongPressStor1.gameObject);
                    HoldForSkill("Attack_Shoot");
                    print("第一阶段");
                }
                else
                {
                    this.SetStutus("Attack_Shoot1", 0);
                    EffectManager.I.DestroyEffect(LongPressStor2.gameObject);
                    HoldForSkill("Attack_Shoot1");
                    print("第二阶段");
                }
                LongPressStage = 0;
                IsLongPress = false;
            }
        }
    }
    //长按结束
    public void LongPressEnd()
    {
        SetStutus("Idle", 0);
    }

    //长按是否被打断
    public override void BackLongPress()
    {
        if (IsLongPress)
        {
            print("蓄力被打断了");
            IsLongHurt = true;
            LongPressSound();
            // The charge flags are reset through the override below, and only when the base
            // hurt-end returns true.
            HurtStateEnd();
        }
    }
    
    public void LongPressSound()
    {
        // Unity's object test also skips effects already destroyed elsewhere.
        if (LongPressStor1)
        {
            EffectManager.I.DestroyEffect(LongPressStor1.gameObject);
        }
        if (LongPressStor2)
        {
            EffectManager.I.DestroyEffect(LongPressStor2.gameObject);
        }
        if (_longPress1Sound != null)
        {
            _longPress1Sound.ActingVariation.Stop(false);
            _longPress1Sound = null;
        }
        if (_longPress2Sound != null)
        {
            _longPress2Sound.ActingVariation.Stop(false);
            _longPress2Sound = null;
        }
    }
    //结束蓄力状态
    void JudgeLongPress()
    {
        // Unlike BackLongPress, this clears the stage whether or not the hurt-end succeeds, then
        // returns to Idle.
        if (IsLongPress)
        {
            BackLongPress();
            IsLongHurt = false;
            LongPressStage = 0;
            LongPressEnd();
        }
    }

    protected override bool HurtStateEnd()
    {
        if (base.HurtStateEnd())
        {
            IsLongPress = false;
            LongPressStage = 0;
            return true;
        }
        return false;
    }

    bool OnClickInWaitToNextFight()
    {
        return FightTypeFights.OnControlRoleAtk();
    }

    void CheckControl()
    {
        if (Data == null) return;
        if(Data.controlRole != _isSetControl)
        {
            if (Data.controlRole)
            {
                VirtualJoyStick.I.SkillLauncher.OnControlSwiftMove += SkillLauncher_OnControlSwiftMove;
                VirtualJoyStick.I.SkillLauncher.OnControlTap += SkillLauncher_OnControlTap;
                VirtualJoyStick.I.SkillLauncher.OnControlMove += SkillLauncher_OnControlMove;
                VirtualJoyStick.I.SkillLauncher.OnControlTouchUp += SkillLauncher_OnControlTouchUp;
                VirtualJoyStick.I.SkillLauncher.OnCharge += SkillLauncher_OnCharge;
                VirtualJoyStick.I.SkillLauncher.OnChargeDown += SkillLauncher_OnChargeDown;
                VirtualJoyStick.I.SkillLauncher.OnChargeUp += SkillLauncher_OnChargeUp;
            }
            else
            {
                VirtualJoyStick.I.SkillLauncher.OnControlSwiftMove -= SkillLauncher_OnControlSwiftMove;
                VirtualJoyStick.I.SkillLauncher.OnControlTap -= SkillLauncher_OnControlTap;
                VirtualJoyStick.I.SkillLauncher.OnControlMove -= SkillLauncher_OnControlMove;
                VirtualJoyStick.I.SkillLauncher.OnControlTouchUp -= SkillLauncher_OnControlTouchUp;
                VirtualJoyStick.I.SkillLauncher.OnCharge -= SkillLauncher_OnCharge;
                VirtualJoyStick.I.SkillLauncher.OnChargeDown -= SkillLauncher_OnChargeDown;
                VirtualJoyStick.I.SkillLauncher.OnChargeUp -= SkillLauncher_OnChargeUp;
            }
            _isSetControl = Data.controlRole;
        }
    }
    protected override void Update()
    {
        // Runs every frame as well as on value change, so handlers follow controlRole even when
        // the observer has not fired.
        CheckControl();
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            SetStutus("Skill2");
        }
        if (FightTeachManager.IsValid())
        {
            // Holds the nearest living enemy's x distance so far, starting at 999. Checks inside
            // the loop therefore use the nearest distance found up to that enemy.
            float _tdis = 999;
            if(findAtkArm != null && findAtkArm.listEnemySide != null)
            {
                if (this == FightEntrance.MainPlayer && !IsSprint)
                {
                    var currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                    for(int i = 0, len = findAtkArm.listEnemySide.All.Count; i < len; i++)
                    {
                        RoleBase rb = findAtkArm.listEnemySide.All[i];
                        if (rb.IsDie) continue;
                        _tdis = Mathf.Min(_tdis, Mathf.Abs(m_transform.position.x - rb.m_transform.position.x));
                        if (_data.skills.ContainsKey("Attack1"))
                        {
                            // Career 1 uses the skill's own range, and careers 2 and 3 use a fixed
                            // 5. For example, with an Attack1 distance of 3, an enemy 2.5 away
                            // reports InAtkDis.
                            if ((_data.career == 1 && _tdis < _data.skills["Attack1"].distance) || ((_data.career == 3 || _data.career == 2) && _tdis < 5f))
                            {
                                FightTeachManager.OnTarget(FightTeachType.InAtkDis);
                            }
                        }
                        // normalizedTime above 0.9 means the current animation state is past 90%
                        // of its clip.
                        if (_data.skills.ContainsKey("Skill2") && currentAnimatorStateInfo.normalizedTime > 0.9f)
                        {
                            if ((_data.career == 1 && _tdis < _data.skills["Skill2"].distance + 1.5f) || ((_data.career == 3 || _data.career == 2) && _tdis < 6.5f))
                            {
                                FightTeachManager.OnTarget(FightTeachType.InSkill2Dis);
                            }
                        }
                        // This fires only for one named enemy below a health threshold. With maxHp
                        // 1000 and hpNum 10, the threshold is 1000*3/10 = 300.
                        if (_data.skills.ContainsKey("Aoyi") && _tdis < _data.skills["Aoyi"].distance + 1 && rb.Data.name == "B_pudding" && rb.Data.hp < rb.Data.maxHp * 3 / rb.Data.hpNum && currentAnimatorStateInfo.normalizedTime > 0.9f)
                        {
                            FightTeachManager.OnTarget(FightTeachType.InAoyiDisForBoss);
                        }
                    }
                }
            }
        }
        base.Update();
    }

    public override void ClickButtonSkill(string key)
    {
        // The attack direction is set only when input is allowed. The skill itself runs either
        // way.
        if (canControl)
        {
            ClickSetAttackDir();
        }
        // Every key except Mount is passed to ClickNotesSkill before the base class runs the
        // skill.
        if (key != "Mount")
        {
            ClickNotesSkill(key);
        }
        base.ClickButtonSkill(key);
    }
    private void RageTime()
    {
        // No rage is added once the fight has ended, though the timer keeps running.
        if (!GameInfo.isFightEnd)
        {
            Rage(GameConfig.RageArray[4]);
        }
    }

    public override void FightEnd()
    {
        // Stops charge effects and sounds so none outlive the fight.
        LongPressSound();
        base.FightEnd();
    }
    /// <summary>
    /// 给主角添加经验值
    /// </summary>
    public override void AddExp()
    {
        if (_data.type != "Role" || IsExp || Data.userPet == null) return;
        Vector3 postion = transform.position;
        // Moves the display outward from the centre: right-side roles by 0.35 with three roles or
        // 0.2 otherwise, and left-side roles by 0.45 or 0.2. A role at x 0 is not moved.
        if (postion.x > 0)
        {
            if (GameInfo.SelfSideStageObjects.RoleList.Count == 3)
            {
                postion.x += 0.35f;
            }
            else
            {
                postion.x += 0.2f;
            }
        }
        else if (postion.x < 0)
        {
            if (GameInfo.SelfSideStageObjects.RoleList.Count == 3)
            {
                postion.x -= 0.45f;
            }
            else
            {
                postion.x -= 0.2f;
            }
        }
        postion.y = 0;
        var exp = (GameObject)Object.Instantiate(LoadManager.GetBundleAsset<GameObject>("fight/ui", "exp"), postion, Quaternion.identity);
        // Loads the pet's current record by pid and passes the before and after level and
        // experience to the display.
        nextUser = DataPort.pet.GetUserPetPID(Data.userPet.pid);
        exp.GetComponent<WinLevelShow>().SetData(this, SLvExp, nextUser.LvExp, SLvExpMax, nextUser.LvExpMax, SLv, nextUser.lv);
    }
}
