/*
 * Runs one battle scene and describes what kind of battle it is. FightEntrance waits for
 * InGameManager to leave its setup states, wires the fight UI, builds public skill-cooldown groups
 * and relays the pause, auto and exit buttons. After each death, JudgeDeath decides whether to
 * advance a wave, switch the controlled role or end the fight through FightEndManager. The
 * FightStartTypeVo classes hold the settings each battle kind starts with. FightStartType wraps
 * the current one, maps its exact runtime class to a FightStartTypeEnum and exposes typed
 * accessors and flags such as isPvp and isTower, which this class also reads from
 * GameInfo.fightSType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using LayerM;
using Battle;
using ChangePlay;
/// <summary>
/// Expects fightUI to be assigned in the Inspector; Start calls into it before anything else.
/// </summary>
public class FightEntrance : MonoBehaviour {
    [SerializeField]
    public FightUI fightUI;

    public int enemyYindex;
    public float[] enemyYArray = new float[3] { -2f, -1f, 0f };
    public float PositionX;
    public float bottonY = 1f;

    /// <summary>
    /// Static, so it is shared with the rest of the battle code; OnClickSkill skips when it is
    /// null, and OnDestroy clears it so the reference does not outlive this component.
    /// </summary>
    public static RoleBase MainPlayer;

    [HideInInspector]
    public CameraManager cameraManager;
    public InGameManager inGameManager;
    public int b;

    private FightEndManager endManager;
    /// <summary>
    /// One flag each for Q, A and U in SetQuality; all three true raises the screen quality.
    /// </summary>
    private bool[] _lockQ = new bool[3];
    /// <summary>
    /// Nine progress flags for the key chain in CheckPass; most are set only when the flag before
    /// them is already set.
    /// </summary>
    private bool[] _lock = new bool[9];
    /// <summary>
    /// Cleared while a boss death sweeps the other enemies, so any JudgeDeath entered during that
    /// loop returns before the wave and end checks.
    /// </summary>
    private bool _isJudgeNext = true;

    public XorFloat rageMine;
    public XorFloat rageEnemy;

    /// <summary>
    /// Real time at which the current Q/A/U window opened; 0 means no window is open.
    /// </summary>
    private float timeQ;
    /// <summary>
    /// Sets quality 3 when Q, A and U all go down within half a second. Example: Q at 10.0 finds 0
    /// + 0.5 &lt; 10.0, clears the flags and opens the window at 10.0; A at 10.2 and U at 10.4 stay
    /// inside it, so all flags are true. A press at 10.6 would clear them and start over.
    /// </summary>
    private void SetQuality() {
        if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.U)) {
            // On the first press timeQ is 0, so this test passes and any stale flags are cleared.
            if (timeQ + 0.5f < Time.realtimeSinceStartup) {
                _lockQ[0] = false;
                _lockQ[1] = false;
                _lockQ[2] = false;
                timeQ = 0;
            }
            if (Input.GetKeyDown(KeyCode.Q)) {
                _lockQ[0] = true;
            }
            if (Input.GetKeyDown(KeyCode.A)) {
                _lockQ[1]=true;
            }
            if (Input.GetKeyDown(KeyCode.U)) {
                _lockQ[2]=true;
            }
            // Opens the window only at the first press after a reset, so later presses do not
            // extend it.
            if (timeQ == 0) {
                timeQ = Time.realtimeSinceStartup;
            }
            if (!_lockQ.Contains(false)) {
                Func.SetScreenQuality(3);
            }
        }
    }
    /// <summary>
    /// Runs before Start, so PublicCdManager and FightEndManager exist on this object before
    /// GameStart and JudgeDeath use them.
    /// </summary>
    void Awake()
    {
        cameraManager = GetComponent<CameraManager>();

        //计算时砍技能的公共CD
        if (!PublicCdManager.IsValid()) gameObject.AddComponent<PublicCdManager>();


        endManager = GetComponent<FightEndManager>();
        if (endManager == null)
        {
            endManager = gameObject.AddComponent<FightEndManager>();
        }
    }

    /// <summary>
    /// The coroutine is started by its name string, so renaming GameStart stops it from running.
    /// </summary>
    void Start()
    {
        InitFightUI();

        StartCoroutine("GameStart");

        PharaohKing.IsPharaoh = false;
    }

    /// <summary>
    /// FightUI reaches OnClickSkill and LadderOut only through these delegates.
    /// </summary>
    void InitFightUI()
    {
        fightUI.Init();
        fightUI.onClickSkill = OnClickSkill;
        fightUI.LadderOut=LadderOut;
    }

    /// <summary>
    /// In change-play fights the "Aoyi" key goes to FightChangePlay first. When ChangeToAoyi
    /// returns true the press is used up there and MainPlayer gets nothing. Otherwise the skill
    /// runs only while the fight has started, has not ended and MainPlayer is alive.
    /// </summary>
    private void OnClickSkill(string key)
    {
        if (!canClickSkill) return;

        bool ok = true;
        if (GameInfo.fightSType.isChangePlay && key == "Aoyi")
        {
            ok = !FightChangePlay.I.ChangeToAoyi();
        }
        if (ok && GameInfo.isStartFight && MainPlayer != null && !MainPlayer.IsDie && !GameInfo.isFightEnd)
        {
            MainPlayer.AiHoldOn();
            MainPlayer.ClickButtonSkill(key);
        }
    }

    /// <summary>
    /// Losing focus goes through OnClickPause, so it is ignored in the same states the pause button
    /// is: teaching, not started, already paused, ended, or option button locked.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            OnClickPause();
        }
    }

    bool canClickUi
    {
        get
        {
            return !FightTeachManager.isTeach && GameInfo.isStartFight && !FightPause.isPause && !GameInfo.isFightEnd;
        }
    }

    /// <summary>
    /// Checks only the start flag; OnClickSkill tests the death and end states itself.
    /// </summary>
    bool canClickSkill
    {
        get { return GameInfo.isStartFight; }
    }

    /// <summary>
    /// Pauses with PauseType.Handle, which OnClickContinue and the exit confirmation undo with the
    /// same type.
    /// </summary>
    public void OnClickPause()
    {
        if (!canClickUi || UIOptionButton.I._lock) return;
        GameInfo.Pause(true, PauseType.Handle);
        fightUI.ViewTip(true);
    }

    /// <summary>
    /// Flips the global auto flag and copies the new value into MainPlayer's AI switch. Example:
    /// isAuto false becomes true, aiM.isOpen becomes true, then ResetAI runs.
    /// </summary>
    public void OnClickAuto()
    {
        if (!canClickUi || UIAutoButton.I._lock) return;

		bool a = GameInfo.isAuto = !GameInfo.isAuto;
        MainPlayer.aiM.isOpen = a;
        MainPlayer.ResetAI();
    }

    /// <summary>
    /// Has no canClickUi guard; it only undoes the Handle pause and hides the tip.
    /// </summary>
    public void OnClickContinue()
    {
        GameInfo.Pause(false, PauseType.Handle);
        fightUI.ViewTip(false);
    }

    /// <summary>
    /// Tower fights cannot leave here. Otherwise a confirmation dialog opens, and only its confirm
    /// callback unpauses, hides the tip and calls FightEndOut.
    /// </summary>
    public void OnClickExit()
    {
        if (GameInfo.fightSType.isTower) return;

        DataPort.tip.ViewAnswer(Language.Get(44001), () =>
        {
            GameInfo.Pause(false, PauseType.Handle);
            fightUI.ViewTip(false);
            FightEndManager.I.FightEndOut();
        });
    }

    public void OnHurt(FightRoleVo vo)
    {
        BossInfo.View(vo.hp, vo.hitRecover);
    }

    /// <summary>
    /// Shows the skill name when it is non-empty and FightTesting.UseSkillName is set. A role of
    /// type "enemy" gets PlayerSide.Enemy and any other gets Friend; the name sits Down while
    /// BossInfo is valid, otherwise Up.
    /// </summary>
    public void OnSkill(string skillName, FightRoleVo roleVo)
    {
        //大招提醒   
        SkillData sk = roleVo.skills[skillName];

        string sName = string.Empty;
        PlayerSide bPosition = PlayerSide.Friend;

        if (roleVo.type == "enemy")
        {
            bPosition = PlayerSide.Enemy;
        }
        sName = sk.name;

        if (!string.IsNullOrEmpty(sName) && FightTesting.UseSkillName)
        {

            if (!BossInfo.IsValid())
            {
                SkillNameView.View(sName, bPosition, SkillNamePos.Up, fightUI.transform);
            }
            else
            {

                SkillNameView.View(sName, bPosition, SkillNamePos.Down, fightUI.transform);
            }

        }

        // A "Mount" skill used by the main player's own data in a tower fight also triggers the
        // tower ride skill.
        if (skillName == "Mount" && MainPlayer.Data == roleVo && GameInfo.fightSType.isTower)
        {
            FightTypeTower.UseRideSkill(roleVo);
        }
    }

    public void AoBtnEff()
    {
        fightUI.uiAoyi.OnSkill();
    }



    /// <summary>
    /// Wired to FightUI in InitFightUI and ends the fight with FightEnd(false).
    /// </summary>
    public void LadderOut() {
        FightEndManager.I.FightEnd(false);
    }

    /// <summary>
    /// Polls once per frame until InGameManager is valid and its state is none of INITIALIZE,
    /// NORMALBATTLE or NONE. It then runs the start steps once in order: the boss cooldown group is
    /// built before FightPause.StartFight, and the players' groups after FightMission.OnStart.
    /// </summary>
    IEnumerator GameStart()
    {
        while (!InGameManager.IsValid() || InGameManager.I.m_StateManager.CurrentStateNo == InGameManager.State.INITIALIZE ||
            InGameManager.I.m_StateManager.CurrentStateNo == InGameManager.State.NORMALBATTLE || InGameManager.I.m_StateManager.CurrentStateNo == InGameManager.State.NONE)
        {
            yield return null;
        }

        FightTeachManager.OnTarget(FightTeachType.Start);

        EnemyAppearEndInWave();
        FightPause.StartFight();

        FightMission.OnStart();

        InitPublicCd();

        LeadManager.CheckLead();


        FightTeachManager.OnTarget(FightTeachType.StartControl);

        yield break;
    }

    /// <summary>
    /// 初始化公共技能了
    /// </summary>
    void InitPublicCd()
    {
        // Index 0 of the own-side list heads the group and the rest are members. Example: [R0, R1,
        // R2] gives Add(R0, [R1, R2]); an empty list passes a null head and no members.
        if (!PublicCdManager.IsValid()) return;

        RoleBase main = null;
        List<RoleBase> mems = new List<RoleBase>();

        //先加自己
        for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
        {
            if (i == 0) main = GameInfo.SelfSideStageObjects.RoleList[i];
            else mems.Add(GameInfo.SelfSideStageObjects.RoleList[i]);
        }
        PublicCdManager.I.Add(main, mems);//加自己的组




        //如果是PVP
        if (GameInfo.fightSType.isPvp)//还有敌人组
        {
            // In PVP the opponent list is grouped the same way, using a fresh member list.
            main = null;
            mems = new List<RoleBase>();
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
            {
                if (i == 0) main = GameInfo.OpponentStageObjects.RoleList[i];
                else mems.Add(GameInfo.OpponentStageObjects.RoleList[i]);
            }
            PublicCdManager.I.Add(main, mems);
        }
    }




    /// <summary>
    /// 当波次出现的怪物都出来了，这里相当于出怪完成了吧
    /// </summary>
    public void EnemyAppearEndInWave()
    {
        // Only builds the boss cooldown group; GameStart calls it once before the fight starts.
        SetBossPublicCd();
    }

    /// <summary>
    /// BOSS总是第一波出现，如果有BOSS公共CD的话
    /// </summary>
    void SetBossPublicCd()
    {
        RoleBase main = null;
        List<RoleBase> mems = new List<RoleBase>();
        bool flags = false;

        main = null;
        mems = new List<RoleBase>();
        // Each boss becomes the head and each non-boss a member. With several bosses the last one
        // found is head and the earlier ones are in neither. Example: [E1, B, E2] gives Add(B,
        // [E1, E2]); with no boss nothing is added.
        for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
        {
            RoleBase r = GameInfo.OpponentStageObjects.RoleList[i];
            if (r.Data.IsBoss)
            {
                flags = true;
                main = r;
            }
            else
                mems.Add(r);
        }
        if (flags) PublicCdManager.I.Add(main, mems);
    }

    // Update is called once per frame
    void Update()
    {
        // LayerManager is stepped from here each frame only while it is valid, before the key
        // checks.
        if (LayerManager.valid)
            LayerManager.I.Update();

        CheckPass();
        SetQuality();
    }

    /// <summary>
    /// Flags 0–4 follow X, I, N, G and L, and flag 5 follows O. Flags 6 and 7 reuse the N and G
    /// keys once flag 5 is set. Flag 8 needs Alpha1, Alpha7 and Alpha3 to go down in the same
    /// frame. The else-if chain counts one letter key per frame, and a key pressed out of order is
    /// ignored rather than resetting progress.
    /// </summary>
    private void CheckPass()
    {
        if (Input.GetKeyDown(KeyCode.X))
        {
            _lock[0] = true;
        }
        else if (Input.GetKeyDown(KeyCode.I))
        {
            if (_lock[0]) _lock[1] = true;
        }
        else if (Input.GetKeyDown(KeyCode.N))
        {
            if (_lock[1]) _lock[2] = true;
            if (_lock[5]) _lock[6] = true;
        }
        else if (Input.GetKeyDown(KeyCode.G))
        {
            if (_lock[2]) _lock[3] = true;
            if (_lock[6]) _lock[7] = true;
        }
        else if (Input.GetKeyDown(KeyCode.L))
        {
            if (_lock[3]) _lock[4] = true;
        }
        else if (Input.GetKeyDown(KeyCode.O))
        {
            if (_lock[4]) _lock[5] = true;
        }
        if (_lock[7] && Input.GetKeyDown(KeyCode.Alpha1) && Input.GetKeyDown(KeyCode.Alpha7) && Input.GetKeyDown(KeyCode.Alpha3))
        {
            _lock[8] = true;
        }

        // When all nine are set the fight ends with FightEnd(true, null, true). Only flag 0 is
        // cleared, so the other eight stay set and one more X press meets the condition again.
        if (!_lock.Contains(false))
        {
            _lock[0] = false;
            FightEndManager.I.FightEnd(true, null, true);
        }
    }
		
    public void WaveEnd()
    {
        FightEndManager.I.FightEnd(true);
    }

    /// <summary>
    /// Called with a role that has died. It updates cooldown groups and missions, removes the role
    /// from its side, then decides between switching role, next wave and ending the fight.
    /// </summary>
    public void JudgeDeath(RoleBase r)
    {
        //处理公共cd
        if (PublicCdManager.IsValid())
            PublicCdManager.I.RoleDie(r);

        FightMission.OnEnemyDie(r);

        // In a wild-boar copy, once GameInfo.IsBoarEnd is set, any death ends the fight with
        // FightEnd(false) before removal or wave checks.
        if (GameInfo.IsBoarEnd && GameInfo.fightSType.isWildBoarCopy)
        {
            FightEndManager.I.FightEnd(false);
            return;
        }


        // A boss death plays the fixed-mirror effect, then bombs, zeroes, kills and removes every
        // other opponent. i-- keeps the index on the role that shifts into the removed slot.
        // Example: [B, E1, E2] with B dead skips B at 0, removes E1 at 1, then E2 moves to 1 and
        // is removed, leaving [B].
        if (r.IsBoss)
        {
            FixedMirrorManager.I.ResetFixedMirror();
            FixedMirrorManager.I.FixedMirror(null, null, 1f, 0.3f, 2f, true, DelayedActionType.None, delegate ()
            {
                FixedMirrorManager.I.ResetFixedMirror();
            });
            _isJudgeNext = false;
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
            {
                RoleBase role = GameInfo.OpponentStageObjects.RoleList[i];
                if (role == r) continue;

                role.bomb();
                role.HpZero(true);
                role.DeathAction(true);
                GameInfo.OpponentStageObjects.Remove(role);
                i--;
            }
            _isJudgeNext = true;
        }


        bool nextWave = true;
        bool isChange = false;
        // Removes r from the opponents only if it is there and IsDie, stops the camera tracking it
        // and lowers the vampire count when that mode is on. nextWave keeps its initial true here.
        for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
        {
            RoleBase role = GameInfo.OpponentStageObjects.RoleList[i];
            {
                if (GameInfo.OpponentStageObjects.RoleList[i].IsDie && r == role)
                {
                    cameraManager.SubShowTarget(GameInfo.OpponentStageObjects.RoleList[i].gameObject.transform);
                    GameInfo.OpponentStageObjects.Remove(GameInfo.OpponentStageObjects.RoleList[i]);
                    nextWave = true;
                    i--; 
                    if (Boss_Vampire.Vampire)
                    {
                        Boss_Vampire.VampireNum--;
                    }
                }
            }
        }

        // An own-side death is also recorded in listRoleDie unless the role is summoned or already
        // listed. It clears nextWave and sets isChange.
        for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            {
                if (GameInfo.SelfSideStageObjects.RoleList[i].IsDie && r == role)
                {
                    cameraManager.SubShowTarget(GameInfo.SelfSideStageObjects.RoleList[i].gameObject.transform);
                    GameInfo.SelfSideStageObjects.Remove(GameInfo.SelfSideStageObjects.RoleList[i]);
                    if (!r.Data.isCall && !GameInfo.listRoleDie.Contains(r)) GameInfo.listRoleDie.Add(r);
                    nextWave = false;
                    isChange = true;
                    i--;
                }
            }
        }

        //额外处理-单人切换 主角死 延迟一段结束战斗
        if (isChange && !FightChangePlay.I.isEndFightOnMainRoleDie)
        {
            // An own role died and FightChangePlay is not set to end the fight on it, so control
            // switches and the rest is skipped.
            FightChangePlay.I.Change(true, true);
            return;
        }

        // Summoned roles' deaths and deaths inside the boss sweep stop here, so they never end a
        // wave or the fight.
        if (!_isJudgeNext||r.Data.isCall) return;




        //处理精灵之力
        if (FettersData.needFetters)
        {
            // The fetters data is rebuilt from the data of the roles still on each side after the
            // removals above.
            List<FightRoleVo> sVoList = new List<FightRoleVo>();
            List<FightRoleVo> eVoList = new List<FightRoleVo>();
            for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
                sVoList.Add(GameInfo.SelfSideStageObjects.RoleList[i].Data);
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
                eVoList.Add(GameInfo.OpponentStageObjects.RoleList[i].Data);
            FettersData.ChangeData(sVoList, eVoList);
        }

        if (GameInfo.fightSType.isLadder)
        {
            GameInfo.fightSType.fightStartLadder.extra.OnDie(r);
        }


        // Each flag stays true when every remaining role on its side is summoned, and also when
        // the side is empty.
        bool selfIsAllCall = true;
        bool eIsAllCall = true;

        for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            if (!role.Data.isCall)
            {
                selfIsAllCall = false;
                break;
            }
        }

        for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
        {
            RoleBase role = GameInfo.OpponentStageObjects.RoleList[i];
            if (!role.Data.isCall)
            {
                eIsAllCall = false;
                break;
            }
        }

        // isWin means the own side has no non-summoned role left and leads to FightEnd(false);
        // isFail means the opponents have none and, in PVP, leads to FightEnd(true).
        bool isWin = GameInfo.SelfSideStageObjects.RoleList.Count == 0 || selfIsAllCall;
        bool isFail = GameInfo.OpponentStageObjects.RoleList.Count == 0 || eIsAllCall;

        // In tower defense, a dying role whose name starts with "Mota" ends the fight with
        // FightEnd(false) before any wave check.
        if (GameInfo.fightSType.isTowerDefense && r.name.StartsWith("Mota"))
        {
            FightEndManager.I.FightEnd(false);
        }
        else if (nextWave)
        {
            // Example: after removal only a summoned opponent remains, so isFail is true; PVE
            // calls FightWaveManager.Next(r) and PVP ends the fight. lastDieRole is stored for
            // OnStarsEnd.
            if (isFail || IsNextWave())
            {
                FightEndManager.I.lastDieRole = r;
                if (GameInfo.fightSType.isPvp)
                {
                    if (GameInfo.fightSType.isLadder)
                    {
                        GameInfo.fightSType.fightStartLadder.extra.CheckLadderAward(r);
                    }
                    FightEndManager.I.FightEnd(true);
                }
                else
                {
                    FightWaveManager.I.Next(r);
                }
            }
        }
        else if (isWin)
        {
            // Reached for an own-side death only when FightChangePlay.isEndFightOnMainRoleDie is
            // set.
            FightEndManager.I.FightEnd(false);
        }
    }

    /// <summary>
    /// Moves the camera to DieEnd only after a PVE win, and only for the role JudgeDeath stored as
    /// the last to die.
    /// </summary>
    public void OnStarsEnd(RoleBase r)
    {
        if (GameInfo.isWin && !GameInfo.fightSType.isPvp && FightEndManager.I.lastDieRole == r && r != null)
        {
            cameraManager.SetCamera(CameraType.DieEnd, new object[0]);
        }
    }

    /// <summary>
    /// Counts the opponents whose needKillForNextWave is set. Example: three left with two not
    /// needed leaves a count of 1, so false; an empty list gives true.
    /// </summary>
    bool IsNextWave()
    {
        int count = GameInfo.OpponentStageObjects.RoleList.Count;
        for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
        {
            if (!GameInfo.OpponentStageObjects.RoleList[i].needKillForNextWave) count--;
        }
        if (count <= 0) return true;
        else return false;
    }

    void OnDestroy()
    {
        fightUI = null;
        MainPlayer = null;
    }
}

/// <summary>
/// Base settings for one battle start; subclasses set scene, pauseTitle and winResultVo in their
/// constructors.
/// </summary>
public class FightStartTypeVo
{
    public int ft;
    public string scene = "Scene_Fight_1";
    public string defalutBgm = "Bgm1";
    public FightResultWinType winResultVo;
    /// <summary>
    /// Drawn once per instance from 0 to 99999, since the int overload of Random.Range excludes its
    /// upper bound.
    /// </summary>
    public int keyId = UnityEngine.Random.Range(0, 100000);
    public List<bool> lastPassMission = new List<bool>();
    public string pauseTitle = string.Empty;

    /// <summary>
    /// Holds the same list object as FightMission.starMissionOnly; FightStartCommon replaces it
    /// with starMissionDefault.
    /// </summary>
    public List<CopyMission_Vo> listStarMission = FightMission.starMissionOnly;

    private int _myFight;
    /// <summary>
    /// Zero means unset, so the first read loads the user's fight value with a floor of 1, or 1
    /// without user data. Setting 0 makes the next read reload it.
    /// </summary>
    public int myFight
    {
        get
        {
            if (_myFight == 0)
            {
                if (DataPort.user != null && DataPort.user.data != null)
                {
                    _myFight = Mathf.Max(1, DataPort.user.data.fight);
                }
                else
                {
                    _myFight = 1;
                }
            }
            return _myFight;
        }
        set { _myFight = value; }
    }
    public int enemyFight;

    public List<User_pet> pets;//我方激活宠物

    public int rid = -1;
    public bool changePlay;//是否是双人切换战
    /// <summary>
    /// 120 by default; the setter discards its value.
    /// </summary>
    public virtual int time
    {
        get { return 120; }
        set { }
    }
    public bool hpPStart;

    /// <summary>
    /// "1" maps to true and anything else to false. The list grows to fit but never shrinks.
    /// Example: ["1","0"] on an empty list gives [true, false]; on a list of three it overwrites
    /// the first two and keeps the third.
    /// </summary>
    public void SetLastPassMission(string[] starMissionStatus)
    {
        for (int i = 0, max = starMissionStatus.Length; i < max; i++)
        {
            bool flag = starMissionStatus[i] == "1";

            if (lastPassMission.Count <= i)
            {
                lastPassMission.Add(flag);
            }
            else
            {
                lastPassMission[i] = flag;
            }
        }
    }

    /// <summary>
    /// Hooks for retrying and tearing down; FightStartBoss overrides both.
    /// </summary>
    public virtual void ReFight() { }

    public virtual void Destroy() { }
}

/// <summary>
/// The constructor loads the user's fight pets, so every PVE subclass starts with them unless a
/// constructor replaces pets.
/// </summary>
public class FightStartPve : FightStartTypeVo
{
    public string name;
    public int fightId;
    public object data;

    private Base_fight _fightData;
    public FightStartPve()
    {
        pets = DataPort.pet.GetUserPetsForFight();
    }

    /// <summary>
    /// Needs fightData set and fightId within listFights.
    /// </summary>
    public FightData curFight { get { return fightData.jData.listFights[fightId]; } }

    /// <summary>
    /// Writing time has no effect, because the base setter is empty.
    /// </summary>
    public override int time
    {
        get
        {
            return curFight.time;
        }
        set
        {
            base.time = value;
        }
    }
    /// <summary>
    /// The setter reads curFight, so fightId must be set first. A non-zero enemyFightRatio
    /// overrides enemyFight. Example: ratio 1.5 with mineFight 2000 gives 3000, and the cast
    /// truncates fractions.
    /// </summary>
    public Base_fight fightData
    {
        get { return _fightData; }
        set
        {
            _fightData = value;
            if (curFight.enemyFight != 0)
            {
                enemyFight = curFight.enemyFight;
            }
            if (curFight.enemyFightRatio != 0)
            {
                enemyFight = (int)(curFight.enemyFightRatio * GameInfo.mineFight);
            }
        }
    }
}

public class FightStartCommon : FightStartPve
{
    public bool isAct;

    public int id;
    public int nextPass;

    /// <summary>
    /// Runs after the base field initializer, so this assignment replaces the starMissionOnly list.
    /// </summary>
    public FightStartCommon()
    {
        listStarMission = FightMission.starMissionDefault;
    }

    /// <summary>
    /// True only outside teaching, for non-act fights, when the copy data has a section for
    /// nextPass.
    /// </summary>
    public bool isNext
    {
        get
        {
            return !TeachStepManage.IsTeach() && !isAct && DataPort.copy.GetSection(nextPass) != null;
        }
    }

    /// <summary>
    /// True for a copy fight that was not won and is not an act fight.
    /// </summary>
    public bool isReFight
    {
        get { return GameInfo.fightSType.isCopy && !GameInfo.isWin && !isAct; }
    }
}

public class FightStartTower : FightStartPve
{
    public RideSkillState rideSkillState;
    public List<FightTTEnemyVo> enemys;
    public int wave;
    /// <summary>
    /// -1 marks the cached part as not computed yet.
    /// </summary>
    private int _part = -1;
    /// <summary>
    /// The first read takes the largest part among the enemies, 0 for an empty list, and caches it.
    /// Later changes to enemys do not update it, and enemys must be non-null by then.
    /// </summary>
    public int part
    {
        get
        {
            if (_part == -1)
            {
                _part = 0;
                for (int i = 0, m = enemys.Count; i < m; i++)
                {
                    _part = Mathf.Max(_part, enemys[i].part);
                }
            }
            return _part;
        }
    }

    /// <summary>
    /// New means no wave reached and no stored enemies.
    /// </summary>
    public bool isNew { get { return wave == 0 && (enemys == null || enemys.Count == 0); } }


    public FightStartTower() { hpPStart = true; }
    public int towerid;//新版爬塔id
    /// <summary>
    /// The default _rid of 0 overrides the field's -1, and any non-zero rid allows the ride skill
    /// once. When enemy data is given, enemys and wave are taken from a temporary instance parsed
    /// by FightTypeTower.Db2Data; otherwise it starts at wave 0 with no enemies.
    /// </summary>
    public FightStartTower(List<User_pet> _pets, string enemysData, int _rid = 0)
    {
        hpPStart = true;

        scene = "Scene_Fight_tower";
        pets = _pets;

        rid = _rid;
        if (rid != 0) rideSkillState = RideSkillState.Once;

        if (!string.IsNullOrEmpty(enemysData))
        {
            FightStartTower tmp = FightTypeTower.Db2Data(enemysData);
            enemys = tmp.enemys;
            wave = tmp.wave;
        }
        else
        {
            enemys = new List<FightTTEnemyVo>();
            wave = 0;
        }
        pauseTitle = Language.Get(44002);
        
    }


}

public class FightStartBay : FightStartPve
{
    public int chestID;

    public FightStartBay()
    {

    }
}

public class FightStartMine : FightStartPve
{
    public int copyID;
    public int index;

    public FightStartMine()
    {

    }
}

public class FightStartBoss : FightStartPve
{
    public List<int> specialRoles = new List<int>();
    public float point;//记录的是总共的BOss血量  GameInfo.bossPoint为激活的奖杯数量
    public const float RATIO_POINT = 1f;

    /// <summary>
    /// Init is virtual, so a subclass override runs here, before the subclass constructor body.
    /// </summary>
    public FightStartBoss()
    {
        Init();
    }

    /// <summary>
    /// Constructs a FightTypeBoss and keeps no reference; Destroy reaches it through
    /// FightTypeBoss.I.
    /// </summary>
    protected virtual void Init() { new FightTypeBoss(); }

    /// <summary>
    /// A retry rebuilds the boss state by running Init again.
    /// </summary>
    public override void ReFight()
    {
        Init();
        base.ReFight();
    }

    public override void Destroy()
    {
        FightTypeBoss.I.Destroy();
        base.Destroy();
    }
}

public class FightStartBossGuild : FightStartBoss
{
    public int rank;

    public FightStartBossGuild()
    {

    }

    protected override void Init()
    {
        base.Init();

        // point is parsed from the guild boss count string, while rank falls back to 0 if its
        // lookup or parse throws anything.
        point = float.Parse(DataPort.guild.userGuildBoss.count);
        try
        {
            rank = int.Parse(GuildBossController.rankData.memberRank);
        }
        catch { rank = 0; }
        winResultVo = FightResultWinType.BossGuild;
    }
}

public class FightStartBossWorld : FightStartBoss
{
    /// <summary>
    /// 要求接口不能为空
    /// </summary>
    public int uid;
    public int fid;

    public FightStartBossWorld()
    {

    }

    /// <summary>
    /// Sets point to 0 and uses the BossGuild win result.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        point = 0;

        winResultVo = FightResultWinType.BossGuild;
    }
}

public class FightStartBossWorldHelp : FightStartBossWorld
{
    public FightStartBossWorldHelp()
    {

    }

    /// <summary>
    /// Runs the chain Boss, BossWorld, then this one, so the last assignment leaves BossWorldHelp
    /// as the win result.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        point = 0;

        winResultVo = FightResultWinType.BossWorldHelp;
    }
}

public class FightStartMonster : FightStartPve
{
    public int part;
    public int cid;
    public JsonData ratio;

    public FightStartMonster() { pauseTitle = Language.Get(44003); }


}

/// <summary>
/// PVP settings add the two side names and the enemy pet list to the shared base fields.
/// </summary>
public class FightStartPvp : FightStartTypeVo
{
    public string mName;
    public string eName;
    public List<User_pet> enemy;
}

public class FightStartLadder : FightStartPvp
{
    public int mRank;
    public string[] awardsDrop;

    public FightStartLadder()
    {
        pauseTitle = Language.Get(44004);
        scene = "Scene_Fight_pk";
        winResultVo = FightResultWinType.Ladder;
        // extra is created here, so the backup setters below always have a target after
        // construction.
        extra = new FightTypeLadder();
    }

    public FightTypeLadder extra;
    /// <summary>
    /// Write-only; both backup lists are forwarded into extra.
    /// </summary>
    public List<User_pet> myBackup { set { extra._myBackup = value; } }
    public List<User_pet> enemyBackup { set { extra._enemyBackup = value; } }
}

public class FightStartMaid : FightStartPvp
{
    public int outNum;
    public FightStartMaid()
    {
        scene = "Scene_Fight_pk";
    }
}

public class FightStartGuild : FightStartPvp
{
    public int id;
    public int enemyid;

    public FightStartGuild()
    {
        hpPStart = true;
        pauseTitle = Language.Get(50001);
        scene = "Scene_Fight_pk";
        winResultVo = FightResultWinType.Common;
    }

    public List<int> petsSort, enemysSort;
    /// <summary>
    /// Stores the list as pets and rebuilds petsSort with each pet's base id in the same order,
    /// reusing the existing list by clearing it.
    /// </summary>
    public List<User_pet> left
    {
        set
        {
            pets = value;
            if (petsSort == null)
            {
                petsSort = new List<int>();
            }
            else
            {
                petsSort.Clear();
            }
            foreach (User_pet p in pets)
            {
                petsSort.Add(p.BasePet.id);
            }
        }
    }
    /// <summary>
    /// Mirrors left for the enemy side, filling enemy and enemysSort.
    /// </summary>
    public List<User_pet> right
    {
        set
        {
            enemy = value;
            if (enemysSort == null)
            {
                enemysSort = new List<int>();
            }
            else
            {
                enemysSort.Clear();
            }
            foreach (User_pet p in enemy)
            {
                enemysSort.Add(p.BasePet.id);
            }
        }
    }
}

/// <summary>
/// Wraps the current start settings and the battle kind derived from their exact class.
/// </summary>
public class FightStartType
{
    public FightStartTypeVo fightStartType;//战斗类型的值封装
    /// <summary>
    /// Static, so Init's value stays available after this instance is replaced.
    /// </summary>
    public static FightStartTypeVo fightStartTypeLast = null;//保存战斗之前的类型

    public FightStartTypeEnum type { get; private set; }

    /// <summary>
    /// Each typed accessor returns null unless type matches, so callers null-check instead of
    /// casting.
    /// </summary>
    public FightStartPve fightStartPve
    {
        get
        {
            if (!isPve) return null;

            return fightStartType as FightStartPve;
        }
    }

    /// <summary>
    /// Also returned in demo mode, which isCopy excludes.
    /// </summary>
    public FightStartCommon fightStartCommon
    {
        get
        {
            if (!isCopy&&!isDemo) return null;

            return fightStartType as FightStartCommon;
        }
    }

    /// <summary>
    /// 爬塔
    /// </summary>
    public FightStartTower fightStartTower
    {
        get
        {
            if (!isTower) return null;

            return fightStartType as FightStartTower;
        }
    }

    public FightStartLadder fightStartLadder
    {
        get
        {
            if (!isLadder) return null;

            return fightStartType as FightStartLadder;
        }
    }

    public FightStartMaid fightStartMaid
    {
        get
        {
            if (!isMaid) return null;

            return fightStartType as FightStartMaid;
        }
    }

    public FightStartBay fightStartBay
    {
        get
        {
            if (!isBay) return null;

            return fightStartType as FightStartBay;
        }
    }

    public FightStartMine fightStartMine
    {
        get
        {
            if (!isMine) return null;

            return fightStartType as FightStartMine;
        }
    }


    public FightStartBossGuild fightStartBossGuild
    {
        get
        {
            if (!isBossGuild) return null;

            return fightStartType as FightStartBossGuild;
        }
    }

    public FightStartBossWorld fightStartBossWorld
    {
        get
        {
            if (!isBossWorld) return null;

            return fightStartType as FightStartBossWorld;
        }
    }

    public FightStartBossWorldHelp fightStartBossWorldHelp
    {
        get
        {
            if (!isBossWorldHelp) return null;

            return fightStartType as FightStartBossWorldHelp;
        }
    }



    public FightStartMonster fightStartMonster
    {
        get
        {
            if (!isMonster) return null;

            return fightStartType as FightStartMonster;
        }
    }

    public FightStartGuild fightStartGuild
    {
        get
        {
            if (!isGuild)
                return null;
            return fightStartType as FightStartGuild;
        }
    }

    public bool isChangePlay
    {
        get
        {
            if (fightStartType == null) return false;
            return fightStartType.changePlay;
        }
    }

    /// <summary>
    /// isPve is true whenever isPvp is false, including with no settings and for the Others type.
    /// </summary>
    public bool isPve { get { return !isPvp; } }
    /// <summary>
    /// Only Ladder, Maid and Guild count as PVP.
    /// </summary>
    public bool isPvp { get { if (fightStartType == null) return false; return isLadder || isMaid || isGuild; } }

    /// <summary>
    /// Static, so demo mode applies to every FightStartType instance at once.
    /// </summary>
    public static bool demo = false;
    public bool isDemo { get { return demo;} }
    public bool isCopy { get { return !isDemo && type == FightStartTypeEnum.Common; } }
    public bool isTower { get { return type == FightStartTypeEnum.Tower; } }
    public bool isLadder { get { return type == FightStartTypeEnum.Ladder; } }
    public bool isMaid { get { return type == FightStartTypeEnum.Maid; } }
    public bool isMine { get { return type == FightStartTypeEnum.Mine; } }
    public bool isBay { get { return type == FightStartTypeEnum.Bay; } }
    /// <summary>
    /// Reads the current fight's wild-boar flag only for copy fights.
    /// </summary>
    public bool isWildBoarCopy { get { if (!isCopy) return false; return fightStartCommon.curFight.isWildBoar; } }
    public bool isBossGuild { get { return this.type == FightStartTypeEnum.BossGuild; } }
    public bool isBossWorld { get { return this.type == FightStartTypeEnum.BossWorld; } }
    public bool isBossWorldHelp { get { return this.type == FightStartTypeEnum.BossWorldHelp; } }
    public bool isGuild { get { return type == FightStartTypeEnum.Guild; } }
    public bool isMonster { get { return type == FightStartTypeEnum.Monster; } }
    /// <summary>
    /// -1 means not cached yet; otherwise 1 or 0. Init resets it, and isSiege uses the same scheme.
    /// </summary>
    private int _isTowerDefense = -1;
    /// <summary>
    /// PVP returns false before reading fightStartPve, which is null for PVP.
    /// </summary>
    public bool isTowerDefense
    {
        get
        {
            if (isPvp) return false;
            if (_isTowerDefense == -1)
            {
                _isTowerDefense = fightStartPve.curFight.isTowerDefense ? 1 : 0;
            }
            return _isTowerDefense == 1;
        }
    }

    private int _isSiege = -1;
    public bool isSiege
    {
        get
        {
            if (isPvp) return false;
            if (_isSiege == -1)
            {
                _isSiege = fightStartPve.curFight.siege ? 1 : 0;
            }
            return _isSiege == 1;
        }
    }

    public bool isMoreFight { get { return FightTypeFights.maxFight > 1; } }

    public FightStartType() { }

    /// <summary>
    /// Stores the settings in both the instance field and the static last copy, then derives type.
    /// The argument must be non-null, since SetType calls GetType on it.
    /// </summary>
    public void Init(FightStartTypeVo _figthStartType)
    {
        fightStartType = fightStartTypeLast = _figthStartType;

        SetType();

        _isTowerDefense = -1;
        _isSiege = -1;
    }

    /// <summary>
    /// Compares exact runtime classes, so subclasses never match their parents. Example:
    /// FightStartBossWorldHelp maps to BossWorldHelp, while FightStartPve or FightStartBoss on its
    /// own maps to Others.
    /// </summary>
    void SetType()
    {
        if (fightStartType.GetType() == typeof(FightStartCommon))
        {
            type = FightStartTypeEnum.Common;
        }
        else if (fightStartType.GetType() == typeof(FightStartMaid))
        {
            type = FightStartTypeEnum.Maid;
        }
        else if (fightStartType.GetType() == typeof(FightStartTower))
        {
            type = FightStartTypeEnum.Tower;
        }
        else if (fightStartType.GetType() == typeof(FightStartBay))
        {
            type = FightStartTypeEnum.Bay;
        }
        else if (fightStartType.GetType() == typeof(FightStartLadder))
        {
            type = FightStartTypeEnum.Ladder;
        }
        else if (fightStartType.GetType() == typeof(FightStartMine))
        {
            type = FightStartTypeEnum.Mine;
        }
        else if (fightStartType.GetType() == typeof(FightStartBossGuild))
        {
            type = FightStartTypeEnum.BossGuild;
        }
        else if (fightStartType.GetType() == typeof(FightStartBossWorld))
        {
            type = FightStartTypeEnum.BossWorld;
        }
        else if (fightStartType.GetType() == typeof(FightStartBossWorldHelp))
        {
            type = FightStartTypeEnum.BossWorldHelp;
        }
        else if (fightStartType.GetType() == typeof(FightStartMonster))
        {
            type = FightStartTypeEnum.Monster;
        }
        else if (fightStartType.GetType() == typeof(FightStartGuild))
        {
            type = FightStartTypeEnum.Guild;
        }
        else
        {
            type = FightStartTypeEnum.Others;
        }
    }
}
