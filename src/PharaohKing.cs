/*
 * Runs a two-phase boss. Awake spawns a separate intro object with its animator and particles
 * frozen. During the appearance hold, KingInit waits for the camera, plays the intro until its
 * PharaohKing_init sets init, shows the boss skeleton, and later destroys the intro once remove is
 * set. OnChangeAction chooses between idling and attacking, drawing skills from Skill1/2/5
 * normally and from Skill3/4/6 once weak. Hurt starts the weak phase when HP falls to hpPro of
 * max, waiting for AttackEnd if an attack is playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class PharaohKing : RoleBase
{
    /// <summary>
    /// Static, so every instance shares it: ResetAI sets it true and ChangeWeak clears it.
    /// </summary>
    public static bool IsPharaoh = false;

    public override bool realSteelBody
    {
        get { return true; }
    }

    /// <summary>
    /// Set once the HP ratio reaches hpPro and never cleared in this class; it switches the skill
    /// set, the idle clip and the hit target.
    /// </summary>
    private bool IsWeak;
    /// <summary>
    /// True from ChangeWeak until ChangeTime; while it is set, OnChangeAction returns early and
    /// canSelected is false.
    /// </summary>
    private bool IsChange;
    /// <summary>
    /// False only until the first OnChangeAction that passes the guards, which runs the opening
    /// setup instead of an action.
    /// </summary>
    private bool isSetCamera;

    /// <summary>
    /// LHrut and RHrut are switched off and HHrut is moved down when the weak phase begins.
    /// </summary>
    [SerializeField]
    private GameObject LHrut;

    [SerializeField]
    private GameObject LHand;

    [SerializeField]
    private GameObject RHrut;

    [SerializeField]
    private GameObject Rhand;

    [SerializeField]
    private GameObject HHrut;

    /// <summary>
    /// True for 1.5 seconds after Skill2 is launched, through Skill2Hurt.
    /// </summary>
    public bool IsStealthHurt;

    private Animator anAnubis;

    /// <summary>
    /// Its init and remove flags are polled by KingInit to know when to show the boss and when to
    /// destroy the intro.
    /// </summary>
    private PharaohKing_init anubis;

    [SerializeField]
    private GameObject tx;

    private GameObject roleinit;

    private int u;

    /// <summary>
    /// Weak-phase threshold as a fraction of max HP, so 0.4 is 40 percent.
    /// </summary>
    private float hpPro = 0.4f;

    /// <summary>
    /// Delay before the next AI step after a Stay action; Stay() writes a random value here before
    /// it is read.
    /// </summary>
    private float hxdtime = 4.6f;

    protected override void Awake()
    {
        InitAubis();
        base.Awake();
    }

    /// <summary>
    /// Places the intro at (5.5, 1, 0) with x scale -1 so it is mirrored. It then freezes the
    /// intro's animator and stops and clears every particle system, inactive ones included, so
    /// nothing plays until KingInit starts it.
    /// </summary>
    private void InitAubis()
    {
        var sfsb = LoadManager.GetBundleAsset<GameObject>("fight/role", "b_kinginit");
        roleinit = Instantiate(sfsb) as GameObject;
        roleinit.transform.position = new Vector3(5.5f,1,0);
        roleinit.transform.localScale = new Vector3(-1, 1, 1);
        anAnubis = roleinit.GetComponentInChildren<Animator>();
        anubis = roleinit.GetComponentInChildren<PharaohKing_init>();
        anAnubis.speed = 0;
        var allVfxs = roleinit.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var vfx in allVfxs)
        {
            vfx.Stop();
            vfx.Clear();
        }
    }

    /// <summary>
    /// Hides the boss by freezing its animator and scaling the Spine skeleton to zero; KingInit
    /// sets the scale back to 1 after the intro.
    /// </summary>
    public override void InitData(FightRoleVo roleVo)
    {
        _isParted = true;
        animator.speed = 0;
        _skeletonAn = gameObject.GetComponentInChildren<Spine.Unity.SkeletonAnimator>();
        _skeletonAn.transform.localScale = new Vector3(0, 0, 0);
        base.InitData(roleVo);
    }

    IEnumerator KingInit()
    {
        FightPause.onPauseHandle += OnPauseInAppear;
        Battle.AppearManager.BossAppear(this);

        // The intro animator stays frozen until CameraManager reports that its tween to the
        // animator has finished.
        while (BaseISingleton<CameraManager>.I.isTweenToAnimator)
        {
            yield return null;
        }

        anAnubis.speed = 1;
        AnimatorUnScaledTime.Add(roleinit);

        // Polls each frame until the intro's Init method has set init.
        while (true)
        {
            if (anubis.init)
            {
                break;
            }
            yield return null;
        }

        // Checks remove every frame; once it is set, the intro is destroyed and this same
        // subscription is disposed. AddTo(gameObject) also ends the subscription if the boss is
        // destroyed first.
        var disposables = new UniRx.CompositeDisposable();
        UniRx.Observable.EveryUpdate().Subscribe(x =>
        {
            if (anubis.remove)
            {
                Destroy(roleinit);
                disposables.Clear();
            }
                                                                  
        }).AddTo(disposables).AddTo(this.gameObject);

        // Shows the skeleton hidden in InitData and hides the blood bar before the boss's own
        // appearance runs.
        _skeletonAn.transform.localScale = new Vector3(1, 1, 1);
        bloodTrack.SetEnabled2(false);

        SetHideAndAppear(true, true);
        AnimatorUnScaledTime.Add(gameObject);
        Data.isZoomAppear = false;
    }

    /// <summary>
    /// Undoes what KingInit set for the appearance: removes the boss from AnimatorUnScaledTime and
    /// sets isZoomAppear back to true.
    /// </summary>
    protected override void AppearEnd()
    {
        AnimatorUnScaledTime.Remove(gameObject);
        Data.isZoomAppear = true;
        base.AppearEnd();
    }

    protected override bool IsAppearHold { get { return true; } }

    /// <summary>
    /// The appearance hold lasts for the whole KingInit sequence.
    /// </summary>
    protected override IEnumerator AppearHold()
    {
        yield return StartCoroutine(KingInit());
    }

    public override void StartSelet(bool isOnlyAppear = true)
    {
        if (!Pause)
        {
            base.StartSelet(isOnlyAppear);
        }
    }

    /// <summary>
    /// With no AI and no idle type, the AI callbacks are unsubscribed. Otherwise they are assigned
    /// with =, which replaces any other handlers. In both cases IsPharaoh becomes true.
    /// </summary>
    public override void ResetAI()
    {
        if (AI == AIType.None && AIIdle == AIIdleType.None)
        {
            aiManager.onChangeStatus -= this.OnChangeAction;
            aiManager.isAttacking -= IsAttacking; // 检测是否在进行攻击    
        }
        else
        {
            aiManager.SetData(AIAtkType.Pharaoh, AIIdle);
            aiManager.onChangeStatus = this.OnChangeAction; // AI 改变的事件
            aiManager.isAttacking = IsAttacking; // 检测是否在进行攻击    
        }
        IsPharaoh = true;
    }

    /// <summary>
    /// Picks the next action for an AI change; a failed guard returns with nothing scheduled.
    /// </summary>
    protected override void OnChangeAction(AIChangeVo vo)
    {
        if (IsDie || IsInDie || IsHurt || realIsFreeze || IsChange || vo == null)
        {
            return;
        }
        if (!GetStateType(RoleStateType.Control))
        {
            return;
        }
        if (isInStartAnimation)
        {
            return;
        }
        if (allStunTime > 0)
        {
            return;
        }
        if (leader != null && !leader.BefortAction())
        {
            return;
        }
        curAiCvo = vo;
        RandomFloat ua;
        string state = string.Empty;
        isRepeatAi = false;
        disNeedBack = 0;
        CancelAIInvoke();

        // First action: enlarge the blood bars, then run OnRandomTimeEnd after 0.12 s. Because
        // Isfrst is set, that call plays Start, idles and waits 1 s more before handing control
        // back to the AI manager.
        if (!isSetCamera)
        {
            GameInfo.SetAllBloodlocalScale(15);
            isSetCamera = true;
            Isfrst = true;
            Invoke("OnRandomTimeEnd", 0.12f);
            return;
        }

        // After three Stays in a row an attack is forced; the attack branch resets the count to
        // zero.
        if (stayNum >= 3)
        {
            curAiCvo.type = AIChangeType.AttackCur;
        }

        switch (curAiCvo.type)
        {
            case AIChangeType.Stay:

                // Stay must run first because it picks the hxdtime that this Invoke uses.
                Stay();
                Invoke("OnRandomTimeEnd", hxdtime);

                break;

            case AIChangeType.AttackCur:
                state = curAtk.state;
                // The integer Range excludes its max, so the normal attack index is 0, 1 or 2.
                int i = UnityEngine.Random.Range(0, 3);
                stayNum = 0;
                if (state != string.Empty)
                {
                    var head = UnityEngine.Random.value;

                    // Tries a skill half the time, or every time when weak; otherwise it uses a
                    // normal attack.
                    if (head <= 0.5f || IsWeak)
                    {

                        head = UnityEngine.Random.value;

                        // The second roll splits into bands of 33%, 30% and 37%. For example, head
                        // 0.5 gives Skill4 when weak and Skill2 otherwise.
                        if (IsWeak)
                        {
                            if (head <= 0.33f)
                            {
                                state = "Skill3";
                            }
                            else if (head > 0.33f && head <= 0.63f)
                            {
                                state = "Skill4";
                            }
                            else
                            {
                                state = "Skill6";
                            }
                        }
                        else
                        {
                            if (head <= 0.33f)
                            {
                                state = "Skill1";
                            }
                            else if (head > 0.33f && head <= 0.63f)
                            {
                                state = "Skill2";
                            }
                            else
                            {
                                state = "Skill5";
                            }
                        }


                        if (GetCanSkill(state))
                        {
                            ClickButtonSkill(state);

                            if (state == "Skill2")
                            {
                                StartCoroutine("Skill2Hurt");
                            }

                        }
                        else
                        {
                            // If the chosen skill can't be used, the weak form waits 2.95 s
                            // instead of falling back to a normal attack.
                            if (IsWeak)
                            {
                                StayAI();
                                return;
                            }

                            ControllerNormalAttack(i);

                        }
                    }
                    else
                    {
                        ControllerNormalAttack(i);
                    }
                }
                else
                {
                    // An empty state on curAtk goes to ChangeAI instead of attacking.
                    ChangeAI();
                }

                break;
        }
    }

    /// <summary>
    /// The threshold is checked after base.Hurt runs, and only while IsWeak is false, so the phase
    /// change is triggered once.
    /// </summary>
    public override void Hurt(HurtVo _hurt, RoleBase _role)
    {
        base.Hurt(_hurt, _role);

        if (_data.hp / (_data.maxHp) <= hpPro && !IsWeak)
        {
            IsWeak = true;
            // If the boss is in an attack or skill, the change waits for AttackEnd.
            if (!curretStuts.Contains("Attack") && !curretStuts.Contains("Skill"))
            {
                ChangeWeak();
            }
        }
    }

    /// <summary>
    /// Runs a weak change that Hurt put off; IsChangeWeak makes sure it happens only once.
    /// </summary>
    public override void AttackEnd()
    {
        base.AttackEnd();
        if (IsWeak && !IsChangeWeak)
        {
            ChangeWeak();
        }
    }

    /// <summary>
    /// Starts the transformation: blocks AI and selection, lowers HHrut by 3.5 units, disables both
    /// hand hurt parts, plays Change and schedules ChangeTime after 4.56 s.
    /// </summary>
    private void ChangeWeak()
    {
        IsChange = true;
        IsChangeWeak = true;
        HHrut.transform.position = new Vector3(HHrut.transform.transform.position.x, HHrut.transform.position.y - 3.5f, HHrut.transform.position.z);
        RHrut.SetActive(false);
        LHrut.SetActive(false);
        IsPharaoh = false;
        SetStatusNow("Change", 0);
        Invoke("ChangeTime", 4.56f);
    }

    bool IsChangeWeak;

    public override bool canSelected { get { return !IsChange; } }

    /// <summary>
    /// Ends the transformation unless the boss is dead. It snaps to Idle2 with no blend, sets
    /// curretStuts to match, and resumes the AI after the StayAI delay.
    /// </summary>
    void ChangeTime()
    {
        if (IsDie)
        {
            return;
        }
        IsChange = false;
        animator.CrossFadeInFixedTime("Idle2", 0f, 0, 0);
        curretStuts = "Idle2";

        CancelInvoke("ChangeTime");

        StayAI();
    }

    int stayNum;

    /// <summary>
    /// Idles with the clip for the current phase and picks the wait that OnChangeAction schedules:
    /// 1 to 2.8 s when weak, 1 to 3 s otherwise. It also counts consecutive stays for the forced
    /// attack.
    /// </summary>
    public override void Stay()
    {
        if (IsWeak)
        {
            SetStutus("Idle2", 0f);
            hxdtime = UnityEngine.Random.Range(1f, 2.8f);
        }
        else
        {
            SetStutus("Idle", 0f);
            hxdtime = UnityEngine.Random.Range(1f, 3f);
        }
        stayNum++;
    }

    /// <summary>
    /// Empty override, so the boss never turns to face anything.
    /// </summary>
    public override void SetFace(string face = "right")
    {
    }

    private bool Isfrst;

    /// <summary>
    /// The first run plays the opening idle and calls itself again after 1 s; later runs return the
    /// current change to the AI manager.
    /// </summary>
    protected override void OnRandomTimeEnd()
    {
        if (Isfrst)
        {
            curretStuts = "Start";
            Stay();
            Isfrst = false;
            Invoke("OnRandomTimeEnd", 1f);
        }
        else
        {
            aiManager.OnCompleteChange(curAiCvo);
        }

    }

    /// <summary>
    /// Resumes the AI after a fixed pause of 2.95 s.
    /// </summary>
    private void StayAI()
    {
        Invoke("OnRandomTimeEnd", 2.95f);

    }

    /// <summary>
    /// Puts the object 3 units to the right of the boss at height 6, keeping its z.
    /// </summary>
    public void SetRolePosition(GameObject _obj)
    {
        _obj.transform.position = new Vector3(transform.position.x + 3, 6, _obj.transform.position.z);
    }

    /// <summary>
    /// The weak form is hit on its whole body. Otherwise the hand on the attacker's side is hit,
    /// with equal x counting as the right side.
    /// </summary>
    public override GameObject getAtkPart(RoleBase atker)
    {
        if (IsWeak)
        {
            return gameObject;
        }

        if (atker.transform.position.x >= transform.position.x)
        {
            return Rhand;
        }
        else
        {
            return LHand;
        }
    }

    IEnumerator Skill2Hurt()
    {
        IsStealthHurt = true;
        yield return new WaitForSeconds(1.5f);
        IsStealthHurt = false;
    }

    protected override void SetStatusNowWithSpine()
    {

    }

    /// <summary>
    /// Accepts every status change.
    /// </summary>
    public override bool CanSetStutus(string _curent)
    {
        return true;
    }
}
