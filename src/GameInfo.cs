/*
 * Static store for one fight. An entry point builds a FightStartTypeVo, and LoadBattleScene clears
 * the previous fight, turns pets and configured enemies into FightRoleVo lists, registers each
 * role asset once in listRoleStartData, starts the loading UI and loads the battle scene, which
 * then reads these lists. During the fight, flags, blood bars and award lists live here as well.
 * GameEndData writes the own pets' remaining hp fractions back into their data, and
 * CloseBattleScene tears down the fight managers, clears state and returns to the main scene.
 * Because everything is static it survives scene loads, so Clean must run before each new fight.
 */
using System;
using System.Collections.Generic;
using Battle;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 一场战斗的全部数据：开战前由入口填好，战斗场景读取；结束时清理
/// </summary>
public static class GameInfo
{
    /// <summary>战斗场景：放 InGameManager、FightEntrance(带 CameraManager)、FightUI</summary>
    public const string BATTLE_SCENE = "Fight";

    public enum HurtType
    {
        Miss,
        Ordinary,
        crit,
        /// <summary>
        /// Crit is an alias with the same value as crit, so comparing with either name gives the
        /// same result.
        /// </summary>
        Crit = crit,
        AddHp,
        HurtNum,
    }

    public static class Side
    {
        public const string Player = "Player";
        public const string Friend = "Friend";
        public const string Enemy = "Enemy";
    }

    /// <summary>变身时换下的角色</summary>
    public class HelpRole
    {
        public RoleBase role;
        public FightRoleVo data;

        /// <summary>
        /// 援助角色所在位置
        /// </summary>
        public Vector3 pos
        {
            // A missing or destroyed role gives Vector3.zero rather than throwing.
            get { return role != null ? role.transform.position : Vector3.zero; }
        }
    }

    #region 战斗类型
    public static FightStartType fightSType;
    public static string scene;
    public static FightProcessType curProcessType;
    public static int rolePos;
    public static float mineFight = 1;
    public static float positionY;
    #endregion

    #region 角色
    public static SideStageObject SelfSideStageObjects = new SideStageObject();
    public static SideStageObject OpponentStageObjects = new SideStageObject();
    public static List<FightRoleVo> listRole = new List<FightRoleVo>();
    public static List<FightRoleVo> listEnemy = new List<FightRoleVo>();
    /// <summary>
    /// Replaced at every load with a separate copy of _totWaveEmeny, so later changes to the wave
    /// list do not reach it.
    /// </summary>
    public static List<FightRoleVo> listESafety = new List<FightRoleVo>();
    /// <summary>
    /// Holds every wave's enemies at once; each entry's partWave and part decide when
    /// FightWaveManager spawns it.
    /// </summary>
    public static List<FightRoleVo> _totWaveEmeny = new List<FightRoleVo>();
    public static List<FightRoleVo> listFriendEnemy = new List<FightRoleVo>();
    public static List<FightRoleVo> listSelfBuildings = new List<FightRoleVo>();
    public static List<FightRoleVo> listTrap = new List<FightRoleVo>();
    public static List<FightRoleVo> listThing = new List<FightRoleVo>();
    public static List<RoleBase> listRoleDie = new List<RoleBase>();
    public static List<RoleBase> listAllRole = new List<RoleBase>();
    /// <summary>
    /// Keyed by "assetBundle|name", so each role asset is registered only once per fight.
    /// </summary>
    public static Dictionary<string, RoleStartData> listRoleStartData = new Dictionary<string, RoleStartData>();
    public static List<string> resourcesOthers = new List<string>();
    /// <summary>
    /// Clean does not touch this list, so its entries carry over from one fight to the next.
    /// </summary>
    public static List<string> resourcesOthersUnDestroy = new List<string>();
    public static List<BloodTrack> _listBloodTrack = new List<BloodTrack>();
    public static List<string> uiSkills = new List<string>();
    public static RoleBase mainRole;
    public static FightRoleVo mainRoleData;
    public static int rideUIId;
    public static RestraintUI resraint;
    public static Dictionary<string, List<string>> RestranitData;
    #endregion

    #region 奖励
    public static List<string> listAwards = new List<string>();
    public static List<string> awardsNum = new List<string>();
    public static int bossPoint;
    #endregion

    #region 状态
    public static bool isStartFight;
    public static bool isFightEnd;
    private static bool _isWin;
    /// <summary>胜负在战斗结束时定下：一经赋值，战斗即结束</summary>
    public static bool isWin
    {
        get { return _isWin; }
        // Setting either value ends the fight. Until it is set, isWin reads false.
        set
        {
            _isWin = value;
            isFightEnd = true;
        }
    }
    public static bool isLoadFight;
    public static bool isHaveNextFight;
    public static bool isReadyToCloseFight;
    public static bool isUseLastData;
    public static bool isFirstLost;
    public static bool isAuto;
    public static bool isCameraLockEnemy = true;
    public static bool IsBoarEnd;
    public static bool IsBloodSub;
    public static int BloodSubNum = 1;
    public static bool IsText;
    public static bool canUIControl = true;
    public static bool changePlayTest;
    public static int teachId;
    /// <summary>
    /// Clean does not reset these callbacks. onStartControl runs in SetRoleControl, and onFightEnd
    /// runs at the start of CloseBattleScene.
    /// </summary>
    public static Action onStartControl;
    public static Action onFightEnd;
    #endregion

    #region 进入战斗
    public static FightStartCommon Copy2FightStart(User_copy copy, int ft)
    {
        FightStartCommon vo = new FightStartCommon();
        vo.data = copy;
        vo.ft = ft;
        vo.id = copy.baseData.id;
        vo.name = copy.baseData.name;
        vo.nextPass = copy.baseData.nextPass;
        vo.fightData = copy.baseData.fData;
        // The scene is copied only when it is non-empty, so otherwise the entry's own default
        // scene stays; the activity overload never sets it.
        if (!string.IsNullOrEmpty(copy.baseData.scene))
            vo.scene = copy.baseData.scene;
        vo.listStarMission = copy.baseData.listStarMission;
        if (copy.starMissionStatus != null)
            vo.SetLastPassMission(copy.starMissionStatus);
        return vo;
    }

    public static FightStartCommon Copy2FightStart(User_copyActivity copy, int ft, int fight = 0)
    {
        FightStartCommon vo = new FightStartCommon();
        vo.isAct = true;
        vo.data = copy;
        vo.ft = ft;
        vo.id = copy.baseData.id;
        vo.name = copy.baseData.name;
        vo.nextPass = copy.baseData.nextPass;
        vo.fightData = copy.baseData.fData;
        vo.listStarMission = copy.baseData.listStarMission;
        if (copy.starMissionStatus != null)
            vo.SetLastPassMission(copy.starMissionStatus);
        // myFight is overwritten only by a positive fight value.
        if (fight > 0)
            vo.myFight = fight;
        return vo;
    }

    public static void LoadBattleScene(User_copy copy, int ft)
    {
        FightStartCommon vo = Copy2FightStart(copy, ft);
        // The tutorial id is set only for copy Fight1011 while the user's teachID is 2 or less;
        // otherwise it is 0. No other overload assigns teachId, and Clean leaves it as it is.
        teachId = copy.baseData.id == FightTeachId.Fight1011 && DataPort.user.data != null && DataPort.user.data.teachID <= 2 ? FightTeachId.Fight1011 : 0;
        LoadBattleScene(vo);
    }

    public static void LoadBattleScene(User_copyActivity copy, int ft)
    {
        LoadBattleScene(Copy2FightStart(copy, ft));
    }

    public static void ReFight(User_copy copy, int ft)
    {
        FightStartCommon vo = Copy2FightStart(copy, ft);
        ReFight(vo);
    }

    public static void ReFight(FightStartTypeVo vo)
    {
        // The entry prepares itself for a retry before the normal load path runs.
        vo.ReFight();
        LoadBattleScene(vo);
    }

    public static void LoadBattleScene(bool isOrder, FightStartPve data)
    {
        LoadBattleScene(data);
    }

    /// <summary>
    /// 天梯：双方宠物都来自阵容
    /// </summary>
    public static void LoadBattleScene(FightVo_Ladder ladder)
    {
        FightStartLadder vo = new FightStartLadder();
        vo.pets = ladder.list_userPet_my;
        vo.enemy = ladder.list_userPet_enemy;
        vo.myBackup = ladder.myBackup;
        vo.enemyBackup = ladder.enemyBackup;
        // The ride id passes through to the start entry, where LoadBattleScene uses it to pick the
        // mount.
        vo.rid = ladder.rid;
        // the rank before the fight, against which the result shows the new one (FRContentLadder)
        if (DataPort.ladder.userLadder != null)
            vo.mRank = DataPort.ladder.userLadder.rank;
        LoadBattleScene(vo);
    }

    public static void LoadBattleScene(FightStartTypeVo vo)
    {
        // Clean has to come first: the lists are static, so otherwise the previous fight's roles
        // would remain alongside the new ones.
        Clean();
        FightSoundManager.InitData();
        FightChangeManage.Init();
        fightSType = new FightStartType();
        fightSType.Init(vo);
        isLoadFight = true;
        scene = vo.scene;

        if (vo.pets != null)
        {
            for (int i = 0; i < vo.pets.Count; i++)
            {
                // The first pet becomes the main role; only that pet can also become the
                // controlled role (see Pet2FightRoleVo).
                FightRoleVo role = Pet2FightRoleVo(vo.pets[i], FightRoleType.Role.ToString(), i == 0);
                // Starts the pet at a stored fraction of its max hp: a maxHp of 1000 and an
                // hpPStart of 0.4 give 400. GameEndData writes that fraction.
                if (vo.hpPStart)
                    role.hp = role.maxHp * vo.pets[i].hpPStart;
                listRole.Add(role);
                AddRoleStartData(role.assetBundle, role.name, true, vo.pets[i].pid, true);
            }
        }
        if (listRole.Count > 0)
        {
            // The first role is the main role. For the mount: rid 12 gives 12, rid -1 with a mount
            // whose rid is 5 gives 5, and rid 0 gives 0, so Mount is removed.
            mainRoleData = listRole[0];
            // rid -1 (a PvE fight's default) is the main role's own mount, the one its skill "Mount" comes from
            if (mainRoleData.skills.ContainsKey("Mount"))
                rideUIId = vo.rid > 0 ? vo.rid : (vo.rid < 0 && vo.pets[0].UserRide != null ? vo.pets[0].UserRide.rid : 0);
            // a fight without a mount leaves the role no mount skill to play
            if (rideUIId == 0)
                mainRoleData.skills.Remove("Mount");
        }

        // PvP enemies use Common AI and go into both listEnemy and _totWaveEmeny.
        FightStartPvp pvp = vo as FightStartPvp;
        if (pvp != null && pvp.enemy != null)
        {
            for (int i = 0; i < pvp.enemy.Count; i++)
            {
                FightRoleVo role = Pet2FightRoleVo(pvp.enemy[i], "enemy", false);
                role.ai = AIAtkType.Common;
                listEnemy.Add(role);
                _totWaveEmeny.Add(role);
                AddRoleStartData(role.assetBundle, role.name, true, pvp.enemy[i].pid, true);
            }
        }

        FightStartPve pve = vo as FightStartPve;
        if (pve != null)
        {
            FightData data = pve.curFight;
            // A scene set on the fight data overrides the one taken from the entry.
            if (!string.IsNullOrEmpty(data.scene))
                scene = data.scene;
            rolePos = data.rolePos.value;
            isCameraLockEnemy = data.isCameraLockEnemy;
            if (data.resources != null)
                resourcesOthers.AddRange(data.resources);
            // Every wave's enemies go into _totWaveEmeny; only wave 0's are also added to
            // listEnemy at the start. Friend and building entries build up across all waves.
            for (int w = 0; w < data.listWave.Count; w++)
            {
                FightWave wave = data.listWave[w];
                for (int i = 0; i < wave.listEnemy.Count; i++)
                {
                    FightRoleVo role = Fe2FightRoleVo(wave.listEnemy[i], "enemy", FightRoleType.enemy);
                    // Overrides the partWave copied from the config with the loop's wave index,
                    // which FightWaveManager matches against curWave.
                    role.partWave = w;
                    _totWaveEmeny.Add(role);
                    if (w == 0)
                        listEnemy.Add(role);
                }
                for (int i = 0; i < wave.listFriendEnemy.Count; i++)
                    listFriendEnemy.Add(Fe2FightRoleVo(wave.listFriendEnemy[i], FightRoleType.Role.ToString(), FightRoleType.Role));
                for (int i = 0; i < wave.listSelfBuildings.Count; i++)
                    listSelfBuildings.Add(Fe2FightRoleVo(wave.listSelfBuildings[i], FightRoleType.Role.ToString(), FightRoleType.Role));
            }
            if (data.listTrap != null)
            {
                for (int t = 0; t < data.listTrap.Count; t++)
                {
                    for (int i = 0; i < data.listTrap[t].listEnemy.Count; i++)
                        listTrap.Add(Fe2FightRoleVo(data.listTrap[t].listEnemy[i], "enemy", FightRoleType.enemy));
                }
            }
            // the fight's own changes and its enemies' (SetChange reads both; either may be absent)
            FightChangeManage.SetChange(data);
        }
        // Taken after both the PvP and the PvE lists are filled, so it covers every enemy of this
        // fight.
        listESafety = new List<FightRoleVo>(_totWaveEmeny);

        // 加载界面：战斗场景的初始化按它的进度走
        LoadManager.SetLoadUISetActive(true);
        // The battle scene's own setup reports its progress through this handle.
        InGameManager.loadProgressUI = LoadManager.Instance.LoadSceneUI;
        InGameManager.loadProgressUI.Begin();
        InGameManager.loadProgressUI.StartProgress();
        InGameManager.loadProgressInfo = InGameManager.loadProgressUI.AddHandle(LoadingProgressInfo.ProgressType.Customized);

        // Loading a scene by name without a mode replaces the current scene, while the static data
        // above survives.
        SceneManager.LoadScene(BATTLE_SCENE);
    }

    /// <summary>
    /// 连战：同一关的下一场，已加载的资源直接用
    /// </summary>
    public static void ReFightNext()
    {
        // Does nothing outside a PvE fight.
        FightStartPve pve = fightSType.fightStartPve;
        if (pve == null)
            return;
        // fightId is raised before the reload, so LoadBattleScene reads the new fight's data.
        pve.fightId++;
        // The roles are copied because the reload's Clean empties listRole.
        List<FightRoleVo> roles = new List<FightRoleVo>(listRole);
        LoadBattleScene(pve);
        // Set after the reload, because Clean inside it resets the flag to false.
        isUseLastData = true;
        // Hp carries over by position: a first pet that ended on 250 hp starts the next fight on
        // 250.
        for (int i = 0; i < roles.Count && i < listRole.Count; i++)
            listRole[i].hp = roles[i].hp;
    }

    /// <summary>
    /// Returns early when no fight is loaded, for example on a logout from the cover screen.
    /// </summary>
    public static void CloseBattleScene(bool isOrder = true)
    {
        // 没有加载战斗（如封面上切换账号时的登出）就没有要关的
        if (!isLoadFight)
            return;
        // The end callback runs before any teardown, while fight state still exists.
        if (onFightEnd != null)
            onFightEnd();
        if (FightTypeBoss.isValid)
            FightTypeBoss.I.Destroy();
        fightSType.fightStartType.Destroy();
        FightPause.Clean();
        FightChangeManage.Destroy();
        // Undoes a Handle pause, which set timeScale to 0.
        Time.timeScale = 1;
        Clean();
        isLoadFight = false;
        // 回到进战斗前的城镇（海湾战斗回海湾），主城界面叠在上面，同 MainController.loadMainScene
        if (MainController.READY_OPEN_NAME == UIViewName.GULFTREASUREBACK)
            MainController.loadMainSceneF(UIViewName.GULFTREASUREBACK, null, MainController.inCityType);
        else
            MainController.loadMainScene(MainController.READY_OPEN_NAME, MainController.READY_OPEN_DATA, MainController.inCityType);
    }

    /// <summary>
    /// Resets the role lists and the per-fight flags. listESafety, listAwards,
    /// resourcesOthersUnDestroy, teachId, isAuto and the callbacks are not touched here.
    /// </summary>
    private static void Clean()
    {
        SelfSideStageObjects.Clear();
        OpponentStageObjects.Clear();
        listRole.Clear();
        listEnemy.Clear();
        _totWaveEmeny.Clear();
        listFriendEnemy.Clear();
        listSelfBuildings.Clear();
        listTrap.Clear();
        listThing.Clear();
        listRoleDie.Clear();
        listAllRole.Clear();
        listRoleStartData.Clear();
        resourcesOthers.Clear();
        _listBloodTrack.Clear();
        uiSkills.Clear();
        awardsNum.Clear();
        mainRole = null;
        mainRoleData = null;
        rideUIId = 0;
        // Writes _isWin directly, so the isWin setter does not mark the fight as ended.
        isStartFight = isFightEnd = _isWin = false;
        isUseLastData = false;
        isReadyToCloseFight = false;
        IsBoarEnd = false;
        curProcessType = default(FightProcessType);
    }
    #endregion

    #region 角色数据
    public static FightRoleVo Pet2FightRoleVo(User_pet pet, string type, bool isMain)
    {
        Base_pet bp = pet.BasePet;
        FightRoleVo vo = new FightRoleVo();
        vo.eid = pet.pid;
        vo.type = type;
        vo.userPet = pet;
        vo.nameInfo = bp.name;
        // A lead pet always uses the "_1" asset; others use their growth phase, so urlSwf "x" at
        // phase 3 gives "x_3".
        vo.name = bp.lead == 1 ? bp.urlSwf + "_1" : bp.urlSwf + "_" + pet.BGrow.phase;
        vo.assetBundle = "fight/role";
        vo.career = bp.career;
        vo.speedX = bp.mov;
        vo.viewDis = bp.viewDis;
        vo.focusDis = bp.focusDis;
        vo.hitRecoverT = bp.hitRecoverT;
        vo.mainRole = isMain;
        // Only the main role typed as Role becomes the player-controlled role.
        vo.controlRole = isMain && type == FightRoleType.Role.ToString();
        vo.ai = AIAtkType.Hero;
        vo.skillsPassive = pet.PassiveSkills;
        // Base attacks start with cooldown 1 and equipped skills with 0. Equipped skills are added
        // after the attacks, so one with the same state key replaces the base attack.
        foreach (var skill in bp.listAtks)
        {
            if (string.IsNullOrEmpty(skill.state))
                continue;
            var sd = new User_skill(-1, pet.pid, skill.id, 0);
            vo.skills[skill.state] = new SkillData(sd, 1f);
            CheckCallBuff(sd);
        }
        List<User_skill> equiped = pet.EquipedSkills;
        for (int i = 0; i < equiped.Count; i++)
        {
            if (equiped[i].BSkill == null || string.IsNullOrEmpty(equiped[i].BSkill.state))
                continue;
            vo.skills[equiped[i].BSkill.state] = new SkillData(equiped[i], 0);
            CheckCallBuff(equiped[i]);
        }
        // SetPro runs before the hit-recover values and EndSetting, so EndSetting sees the final
        // properties.
        vo.SetPro(pet.FightProperty);
        vo.hitRecover = vo.hitRecoverMax = bp.hitRecover;
        vo.EndSetting();
        return vo;
    }

    public static FightRoleVo Fe2FightRoleVo(FightEnemy fe, string type, FightRoleType roleType)
    {
        FightRoleVo vo = new FightRoleVo();
        vo.eid = fe.eid;
        // The role type comes from roleType alone: "enemy" for enemy, the Role name otherwise.
        vo.type = roleType == FightRoleType.enemy ? "enemy" : FightRoleType.Role.ToString();
        vo.name = fe.urlSwf;
        vo.assetBundle = "fight/role";
        vo.delay = fe.delay;
        vo.num = fe.num;
        vo.part = fe.part;
        vo.partWave = fe.partWave;
        vo.IsBoss = fe.boss;
        vo.hpTopBar = fe.hpTopBar;
        vo.hpNum = fe.hpNum;
        vo.ai = fe.ai;
        vo.aiIdle = fe.aiIdle;
        vo.posOffsets = fe.posOffsets;
        vo.RP = fe.RP;
        vo.change = fe.change;
        vo.unUseSkills = fe.unUseSkills;
        vo.buffChange = fe.buffChange;
        vo.cameraLimit = fe.cameraLimit;
        vo.limitBorder = fe.limitBorder;
        vo.isInitBeforeWarning = fe.isInitBeforeWarning;
        vo.cameraAnimator = fe.cameraAnimator;
        vo.changePro = fe.changePro;
        vo.disForWild = fe.disForWild;
        vo.isForwardInSrart = fe.isForwardInSrart;
        vo.dieDisappear = fe.dieDisappear;
        vo.posId = fe.pos;
        vo.size = fe.size;
        vo.awardsId = fe.awards;
        vo.atkR = fe.atkR;
        // Random.Range with floats can return either limit.
        vo.massDeviation = UnityEngine.Random.Range(fe.massLowerlimit, fe.massUpperLimit);
        // isEnemy chooses the table, base_enemy or base_pet, and the row is looked up by eid.
        if (fe.isEnemy)
        {
            Base_enemy be = Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + fe.eid, string.Empty);
            vo.nameInfo = be.name;
            vo.career = be.carrer;
            vo.speedX = be.mov;
            vo.viewDis = be.viewDis;
            vo.focusDis = be.focusDis;
            vo.hitRecoverT = be.hitRecoverT;
            vo.SetPro(new Property(be, fe.hpR, fe.atkR, fe.defWR, fe.defMR), 1f, 1f, 1f, 1f);
            vo.hitRecover = vo.hitRecoverMax = be.hitRecover;
            AddSkills(vo, be.listAtks, be.skills);
        }
        else
        {
            Base_pet bp = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + fe.eid, string.Empty);
            vo.nameInfo = bp.name;
            vo.career = bp.career;
            vo.speedX = bp.mov;
            vo.viewDis = bp.viewDis;
            vo.focusDis = bp.focusDis;
            vo.hitRecoverT = bp.hitRecoverT;
            vo.SetPro(new Property(bp, fe.hpR, fe.atkR, fe.defWR, fe.defMR), 1f, 1f, 1f, 1f);
            vo.hitRecover = vo.hitRecoverMax = bp.hitRecover;
            AddSkills(vo, bp.listAtks, bp.skills);
        }
        if (fe.unUseSkills != null)
        {
            // Matching keys are collected first and removed afterwards, because removing entries
            // from a Dictionary while enumerating it throws.
            List<string> remove = new List<string>();
            foreach (var skill in vo.skills)
            {
                if (fe.unUseSkills.Contains(skill.Value.id))
                    remove.Add(skill.Key);
            }
            for (int i = 0; i < remove.Count; i++)
                vo.skills.Remove(remove[i]);
        }
        vo.EndSetting();
        // The asset counts as a pet when the config entry is not an enemy.
        AddRoleStartData(vo.assetBundle, vo.name, !fe.isEnemy, fe.eid, false);
        return vo;
    }

    /// <summary>
    /// 普攻开战即冷却，技能开战可用
    /// </summary>
    private static void AddSkills(FightRoleVo vo, List<Base_skill> atks, List<Base_skill> skills)
    {
        // Attacks start on cooldown 1 and skills on 0. Skills are added second, so a skill whose
        // state matches an attack's replaces it.
        for (int i = 0; i < atks.Count; i++)
        {
            if (string.IsNullOrEmpty(atks[i].state))
                continue;
            var sd = new User_skill(-1, 0, atks[i].id, 0);
            vo.skills[atks[i].state] = new SkillData(sd, 1f);
            CheckCallBuff(sd);
        }
        for (int i = 0; i < skills.Count; i++)
        {
            if (string.IsNullOrEmpty(skills[i].state))
                continue;
            var sd = new User_skill(-1, 0, skills[i].id, 0);
            vo.skills[skills[i].state] = new SkillData(sd, 0);
            CheckCallBuff(sd);
        }
    }

    public static void SetRoleDataBeforeFight(FightRoleVo vo)
    {
        // Skipped while either the fight type or the property source is missing.
        if (fightSType != null && DataPort.fightProperty != null)
            DataPort.fightProperty.SetData(vo, vo.type, fightSType.type);
    }

    public static void AddRoleStartData(string assetBundle, string name, bool isPet, int pid, bool hasPetData)
    {
        // Builds a key such as "fight/role|abc". The first registration wins, and later calls with
        // the same key keep its isPet and pid.
        string key = assetBundle + "|" + name;
        if (listRoleStartData.ContainsKey(key))
            return;
        RoleStartData data = new RoleStartData();
        data.assetBundle = assetBundle;
        data.abKey = name;
        data.name = name;
        data.isPet = isPet;
        data.pid = pid;
        data.hasPetData = hasPetData;
        listRoleStartData.Add(key, data);
    }

    public static void AddPreparation(string assetBundle, string name)
    {
        // Adds each bundle once; a repeated call does nothing.
        if (!resourcesOthers.Contains(assetBundle))
            resourcesOthers.Add(assetBundle);
    }

    /// <summary>
    /// 阵容排序：近战职业（career 1）站前，远程在后；同职业保持原有顺序
    /// </summary>
    public static void SortRoleFormation(List<FormationOBJ> list)
    {
        SortRoleFormation(list, o => o.userPet);
    }

    public static void SortRoleFormation(List<TowerUI.TowerPetVO> list)
    {
        SortRoleFormation(list, o => o.pvo);
    }

    static void SortRoleFormation<T>(List<T> list, Func<T, User_pet> pet)
    {
        // OrderBy is stable and ascending, so lower career values come first and equal careers
        // keep their order.
        List<T> sorted = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(list, o => pet(o).BasePet.career));
        // The sorted copy is made into a list before Clear; a deferred query over list would be
        // empty after clearing.
        list.Clear();
        list.AddRange(sorted);
    }

    /// <summary>
    /// 召唤类技能：召唤物的资源跟着开战一起加载
    /// </summary>
    public static void CheckCallBuff(User_skill skill)
    {
        // Registers the assets of units that a skill's buffs summon, so they are loaded together
        // with the fight.
        List<User_skill_buff> buffs = skill.UserSkillBuffs;
        if (buffs == null)
            return;
        for (int i = 0; i < buffs.Count; i++)
        {
            string param = buffs[i].BaseSkillBuff != null ? buffs[i].BaseSkillBuff.param : null;
            // A plain text check for the quoted "eid" key skips parsing params that cannot
            // describe a summon.
            if (string.IsNullOrEmpty(param) || !param.Contains("\"eid\""))
                continue;
            LitJson.JsonData d = LitJson.JsonMapper.ToObject(param);
            // The param may be a single object or an array of objects.
            if (d.IsArray)
            {
                for (int j = 0; j < d.Count; j++)
                    AddCallData(d[j]);
            }
            else
            {
                AddCallData(d);
            }
        }
    }

    private static void AddCallData(LitJson.JsonData d)
    {
        // Objects without an eid key are skipped.
        if (!d.Keys.Contains("eid"))
            return;
        FightEnemy fe = new FightEnemy(d, 0);
        AddRoleStartData("fight/role", fe.urlSwf, !fe.isEnemy, fe.eid, false);
    }

    public static void AddRoleInAll(RoleBase role)
    {
        // Adds each role once.
        if (!listAllRole.Contains(role))
            listAllRole.Add(role);
    }

    /// <summary>
    /// 坐骑：用主角的属性，坐骑技能作为 Skill1
    /// </summary>
    public static FightRoleVo AddRide(FightRoleVo owner, int rideId, SkillData mount)
    {
        // The mount takes its owner's type, so it is on the owner's side. It is marked as called
        // and has no AI of its own.
        Base_ride ride = DataPort.ride.SelectFirstBase(rideId);
        FightRoleVo vo = new FightRoleVo();
        vo.eid = rideId;
        vo.type = owner.type;
        vo.name = ride.urlSwf;
        vo.nameInfo = ride.name;
        vo.assetBundle = "fight/role";
        vo.isCall = true;
        vo.ai = AIAtkType.None;
        // The mount's only skill is the given mount skill, stored as Skill1.
        vo.skills["Skill1"] = mount;
        return vo;
    }

    /// <summary>
    /// Returns None only for the controlled role in manual play outside PvP, so the player's input
    /// drives it; every other case uses the role's own AI.
    /// </summary>
    public static AIAtkType GetRoleAI(FightRoleVo vo)
    {
        // a PvP fight is always fought on auto (its auto button is locked, UIAutoButton)
        if (vo.controlRole && !isAuto && !fightSType.isPvp)
            return AIAtkType.None;
        return vo.ai;
    }

    public static void SetRoleControl(RoleBase role)
    {
        // The previous main role loses its flag first, so only one role is ever marked as main.
        if (mainRole != null)
            mainRole.IsMainRole = false;
        mainRole = role;
        mainRoleData = role.Data;
        role.IsMainRole = true;
        FightEntrance.MainPlayer = role;
        if (onStartControl != null)
            onStartControl();
    }
    #endregion

    #region 动作名
    public static bool IsAttack(string state)
    {
        // Checks by prefix: "Skill1_Attack" counts as a skill and as an attack inside a skill, but
        // not as an attack.
        return !string.IsNullOrEmpty(state) && state.StartsWith("Attack");
    }

    public static bool IsSkill(string state)
    {
        return !string.IsNullOrEmpty(state) && state.StartsWith("Skill");
    }

    /// <summary>技能里的攻击段，如 Skill1_Attack</summary>
    public static bool IsAtkInSkill(string state)
    {
        return IsSkill(state) && state.Contains("Attack");
    }
    #endregion

    #region 界面
    public static BloodTrack GetBloodTrack(bool isEnemy)
    {
        // Reuses the first inactive bar and activates it.
        for (int i = 0; i < _listBloodTrack.Count; i++)
        {
            if (_listBloodTrack[i] != null && !_listBloodTrack[i].gameObject.activeSelf)
            {
                _listBloodTrack[i].gameObject.SetActive(true);
                return _listBloodTrack[i];
            }
        }
        // When every bar is in use, the result is null; the pool does not grow here.
        return null;
    }

    public static void SetAllBloodlocalScale(float scale)
    {
        for (int i = 0; i < _listBloodTrack.Count; i++)
        {
            if (_listBloodTrack[i] != null)
                _listBloodTrack[i].transform.localScale = Vector3.one * scale;
        }
    }

    public static void ShowHurtNum(string num, Vector3 position, HurtType type, bool boomRecover)
    {
        if (InGameManager.IsValid())
            InGameManager.I.ShowHurtNum(num, position, type, boomRecover);
    }

    public static void Pause(bool isPause, PauseType type)
    {
        // Only a Handle pause changes timeScale; other pause types go through FightPause alone.
        FightPause.Pause(isPause, type);
        if (type == PauseType.Handle)
            Time.timeScale = isPause ? 0 : 1;
    }
    #endregion

    #region 奖励、结束
    public static void AddAwardNum(int awardsId)
    {
        // An id outside the list is ignored: with 3 awards, id 3 adds nothing.
        if (awardsId < 0 || awardsId >= listAwards.Count)
            return;
        awardsNum.Add(listAwards[awardsId]);
    }

    /// <summary>
    /// 战斗结束时记下每个角色的剩余血量
    /// </summary>
    public static void GameEndData()
    {
        // Writes each own pet's remaining hp as a fraction, which becomes hpPStart when the next
        // fight loads.
        for (int i = 0; i < listAllRole.Count; i++)
        {
            RoleBase r = listAllRole[i];
            if (r == null || r.Data == null)
                continue;
            // Only roles typed as Role with pet data are written: 300 of 1200 hp gives 0.25, a
            // negative hp gives 0, and a maxHp of 0 gives 0.
            if (r.Data.userPet != null && r.Data.type == FightRoleType.Role.ToString())
                r.Data.userPet.hpPStart = r.Data.maxHp > 0 ? Mathf.Max(0, r.Data.hp) / r.Data.maxHp : 0;
        }
        // Set after the hp values are written.
        isReadyToCloseFight = true;
    }
    #endregion
}
