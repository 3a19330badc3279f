using System;
using System.Collections.Generic;
using LitJson;
using OldAPI;
using Server;
using Server.API;
using Server.Net;
using Server.Tools;
using UnityEngine;

/// <summary>
/// The game's door to the world and game servers. api sends a command and delivers its reply on the
/// main loop: first to the data hook (updateData unless before set another), which puts each data key
/// of the reply into its DataPort store, then to the caller's callback (a refusal, a reply with "err", shows its
/// text instead). While isUpdateBlock is set the hook keeps the replies and applies them once the block is lifted.
/// </summary>
public class SocketController : MonoBehaviour
{
    /// <summary>
    /// Command names.
    /// </summary>
    public class API
    {
        public const string Skill_UnlockRoleSkill = "Skill.UnlockRoleSkill";
        public const string Skill_UpdateSkillLv = "Skill.UpdateSkillLv";
        public const string Skill_ChangeSkill = "Skill.ChangeSkill";
        public const string Skill_BuyNum = "Skill.BuyNum";
    }

    /// <summary>
    /// Milliseconds a request waits for its reply before local_timeout.
    /// </summary>
    public const long TIMEOUT = 15000;

    private static SocketController instance;

    private MsgTimer timer;
    private Func<JsonData, bool> hook;
    private bool _isUpdateBlock;
    private List<JsonData> blocked = new List<JsonData>();
    private static bool isLoadTip;

    public static SocketController getInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("SocketController");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<SocketController>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        timer = new MsgTimer(TIMEOUT);
        hook = updateData;
        SocketServer.Init();
        NetDispatcher.EvSendBegin += TimerUtil.APICallTimeBegin;
        // the chat messages the server pushes, under their channel's name, go to the chat store
        foreach (string type in new[] { "worldChat", "privateChat", "sysChat", "guildChat" })
        {
            string name = type;
            SocketServer.AddHandleOnce(name, (j) => DataPort.chat.Received(name, j));
        }
    }

    void OnDestroy()
    {
        NetDispatcher.EvSendBegin -= TimerUtil.APICallTimeBegin;
        if (instance == this)
            instance = null;
    }

    void Update()
    {
        SocketServer.Update();
        timer.DoUpdate();
    }

    /// <summary>
    /// While true, reply data is kept instead of going into DataPort; setting it false applies what was kept.
    /// </summary>
    public bool isUpdateBlock
    {
        get { return _isUpdateBlock; }
        set
        {
            _isUpdateBlock = value;
            if (!value)
            {
                JsonData[] list = blocked.ToArray();
                blocked.Clear();
                for (int i = 0; i < list.Length; i++)
                {
                    hook(list[i]);
                }
            }
        }
    }

    /// <summary>
    /// Sets the hook every reply passes before its callback, and lifts the block.
    /// </summary>
    public void before(Func<JsonData, bool> hook)
    {
        this.hook = hook;
        isUpdateBlock = false;
    }

    /// <summary>
    /// Puts each data key of a reply into its DataPort store; keeps the reply while isUpdateBlock.
    /// </summary>
    public bool updateData(JsonData content)
    {
        if (content == null || !content.IsObject)
            return false;
        if (_isUpdateBlock)
        {
            blocked.Add(content);
            return true;
        }
        Dictionary<string, int> updateType = new Dictionary<string, int>();
        foreach (string key in new List<string>(content.Keys))
        {
            Action<JsonData> load;
            if (loaders.TryGetValue(key, out load) && content[key] != null)
            {
                load(content[key]);
                if (roleParts.Contains(key))
                    updateType[key.Substring("user_".Length)] = 1;
            }
        }
        // and what the stores marked changed for the pets as they loaded (a pet's own data "pet<pid>", its skills, the maid...)
        foreach (KeyValuePair<string, int> key in DataPort.pet.UpdateKeyWord)
            updateType[key.Key] = key.Value;
        DataPort.pet.KeyWordClear();
        // what the pets take from these stores (outfits, gear, titles, mounts, ...) is worked out again
        if (updateType.Count > 0)
        {
            DataPort.pet.UpdateRolePet(updateType);
        }
        return true;
    }

    // the stores whose change the pets' cached parts follow, by the keys User_pet.UpdateData reads
    private static readonly HashSet<string> roleParts = new HashSet<string> { "user_dress", "user_equip", "user_title", "user_ride", "user_maid", "user_artifact" };

    private static Dictionary<string, Action<JsonData>> loaders = new Dictionary<string, Action<JsonData>>
    {
        { "servertime", j => SetServerTime(int.Parse(j.ToString())) },
        { "dayZero", j => Singleton.Instance.dayZero = int.Parse(j.ToString()) },
        { "openServerTime", j => DataPort.openServerTime = int.Parse(j.ToString()) },
        { "init", j => DataPort.BaseInit = new Base_init(j) },
        { "base_version", j => DataPort.version.Load(j) },
        { "base_openbtn", j => DataPort.OpenBtn.Load(j) },
        { "user", j => DataPort.user.Load(j) },
        { "user_pet", j => DataPort.pet.Load(j) },
        { "user_equip", j => DataPort.equip.Load(j) },
        { "user_item", j => DataPort.item.Load(j) },
        { "user_dress", j => DataPort.dress.Load(j) },
        { "user_ride", j => DataPort.ride.Load(j) },
        { "user_copy", j => DataPort.copy.Load(j) },
        { "user_copyActivity", j => DataPort.copyAct.Load(j) },
        { "user_copyActNum", j => DataPort.copyAct.LoadNum(j) },
        { "user_copyActivityDig", j => DataPort.copyDig.Load(j) },
        { "user_copyActivity_tower", j => DataPort.tower.Load(j) },
        { "user_tower", j => DataPort.tower.LoadTower(j) },
        { "user_worldboss", j => DataPort.worldBoss.LoadLog(j) },
        { "user_worldboss_invite", j => DataPort.worldBoss.LoadInviteLog(j) },
        { "user_worldbossC", j => DataPort.worldBoss.LoadUser(j) },
        { "worldbossRank", j => DataPort.worldBoss.Load(j) },
        { "worldbossToday", j => DataPort.worldBoss.LoadBossToday(int.Parse(j.ToString())) },
        { "user_mission", j => DataPort.mission.Load(j) },
        // the missions done and gone: a mid, or a list of them
        { "delectMissions", j => { if (j.IsArray) { for (int i = 0; i < j.Count; i++) DataPort.mission.RemoveUserMission(int.Parse(j[i].ToString())); } else DataPort.mission.RemoveUserMission(int.Parse(j.ToString())); } },
        { "user_mission_daily", j => DataPort.missionDaily.Load(j) },
        { "user_mission_box", j => DataPort.missionDaily.LoadBox(j) },
        { "user_sign", j => DataPort.sign.Load(j) },
        { "user_ads", j => DataPort.ads.Load(j) },
        { "user_gift", j => DataPort.gift.Load(j) },
        { "user_vip", j => DataPort.vip.Load(j) },
        { "user_title", j => DataPort.title.Load(j) },
        { "user_gold_pointing", j => DataPort.goldPointting.Load(j) },
        { "user_raids", j => DataPort.raids.Load(j) },
        { "user_farm", j => DataPort.farm.Load(j) },
        { "user_wish", j => DataPort.farm.LoadWish(j) },
        // a friend's farm while visiting it, the friends whose farms can be visited, who visited the player's farm
        { "user_farm_friend", j => DataPort.farm.LoadFriendFarm(j) },
        { "farm_friends", j => DataPort.farm.LoadFriend(j) },
        { "user_social_visit", j => DataPort.farm.LoadSocialVisit(j) },
        { "user_social", j => DataPort.social.Load(j) },
        { "user_star_box", j => DataPort.starBox.Load(j) },
        { "user_maid", j => DataPort.maid.Load(j) },
        // the outing's finished stages waiting to be collected (the whole list), the raids on the maid
        { "user_maidTravel", j => DataPort.maid.LoadTravel(j) },
        { "user_maidSnatchLog", j => DataPort.maid.LoadLog(j) },
        { "user_monster_copy", j => DataPort.monsterC.LoadUserCopy(j) },
        { "user_monster", j => DataPort.monsterC.LoadMonster(j) },
        { "user_monster_info", j => DataPort.monsterC.LoadUserInfo(j) },
        { "user_ladder", j => DataPort.ladder.Load(j) },
        { "user_artifact", j => DataPort.artifact.Load(j) },
        // the player's artifact wishes (level, count made today, free tries) and its wishes made (each wish row's end time, collected)
        { "user_artifact_wish", j => DataPort.artifact.LoadUserArtifactWish(j) },
        { "user_artifact_wish_log", j => DataPort.artifact.LoadUserArtifactWishLog(j) },
        { "user_gem", j => DataPort.gem.Load(j) },
        { "user_rune", j => DataPort.rune.Load(j) },
        { "user_fetters", j => DataPort.fetter.Load(j) },
        { "user_newRank", j => DataPort.newRank.Load(j) },
        { "user_gameGuess", j => DataPort.guessGame.Load(j) },
        { "user_puzzle", j => DataPort.puzzle.Load(j) },
        { "user_guild", j => DataPort.guild.LoadUserGuild(j) },
        { "guildlist", j => DataPort.guild.LoadGuildList(j) },
        { "user_guild_apply", j => DataPort.guild.LoadUserApply(j) },
        { "user_guild_member", j => DataPort.guild.LoadUserMember(j) },
        { "user_guild_log", j => DataPort.guild.LoadUserGuildLog(j) },
        // the player's own guild-boss record, or (an array) the guild's members' records for the damage ranking
        { "user_guild_boss", j => { if (j.IsArray) DataPort.guild.LoadUserGuildBossList(j); else DataPort.guild.LoadUserGuildBoss(j); } },
        // the player's own worship record, or (an array) the guild's top members to worship
        { "user_guild_manito", j => { if (j.IsArray) DataPort.manito.LoadManitoList(j); else DataPort.manito.LoadManitoUser(j); } },
        { "user_chest", j => DataPort.chest.LoadUserChest(j) },
        { "user_activity_snatch", j => DataPort.activitySnatch.Load(j) },
        { "user_achieve", j => DataPort.achieve.Load(j) },
        { "user_plan", j => DataPort.activity.LoadUserPlan(j) },
        // the timed event shop's goods (before the player's purchases, which link to them) and the purchases
        { "base_planShop", j => DataPort.activityYY.planShop.LoadShopBase(j) },
        { "user_planShop", j => DataPort.activityYY.planShop.LoadActivityShop(j) },
        // the treasure bowl: the player's tier, the latest throw of anyone
        { "user_planTreasure", j => DataPort.activityYY.planTreasure.Load(j) },
        { "user_planTreasureLog", j => DataPort.activityYY.planTreasureLog.Load(j) },
        // the egg game: its eggs and exchange (one plan's), when the free eggs come back, the player's day and feathers
        { "base_plan_egg", j => DataPort.activityYY.gameEgg.LoadBaseData(j) },
        { "eggRefreshTime", j => DataPort.activityYY.gameEgg.LoadRefreshTime(j) },
        { "user_plan_egg", j => DataPort.activityYY.gameEgg.LoadUserData(j) },
        { "user_plan_egg_item", j => DataPort.activityYY.gameEgg.LoadUserEggItem(j) },
        // the lucky turntable: the player's sections, bets and free spins
        { "user_plan_betting", j => DataPort.planBetting.Load(j) },
        // the treasure snatch: the player's snatch counts, the rounds' fill, the draws of everyone and the player's own
        { "user_snatch", j => DataPort.activityYY.planSnatch.LoadUserSnatch(j) },
        { "user_plan_snatch", j => DataPort.activityYY.planSnatch.Load(j) },
        { "user_planSnatchLog", j => DataPort.activityYY.planSnatchLog.Load(j) },
        { "user_planSnatchLogMy", j => DataPort.activityYY.planSnatchLog.LoadMy(j) },
        { "user_seven", j => DataPort.seven.Load(j) },
        { "user_sevenGamesShop", j => DataPort.seven.LoadShop(j) },
        { "base_charge", j => DataPort.charge.Load(j) },
        { "firstcharge", j => DataPort.firstCharge = new PortFirstChargeAward(j.ToString()) },
        { "base_activity", j => DataPort.activity.LoadBaseList(j) },
        { "newActivDays", j => DataPort.activity.setNewActivDays(int.Parse(j.ToString())) },
        // whether the month sign-in (SignMthPanel) runs now
        { "inSignActivity", j => DataPort.activity.inSignActivity = (bool)j },
        { "user_chargeCard", j => DataPort.chargeCard.Load(j) },
        { "user_box", j => DataPort.box.Load(j) },
        // the draw-points shop: its goods on offer, and what the player bought there
        { "user_box_points_shop", j => DataPort.box.LoadPointsShopTW(j) },
        { "user_box_points", j => DataPort.box.LoadPointsTW(j) },
        { "user_noticeAct", j => DataPort.noticeAct.LoadNoticeActUser(j) },
        { "base_noticeAct", j => DataPort.noticeAct.LoadNoticeActList(j) },
        { "base_notice", j => DataPort.notice.Load(j) },
        { "getWay", j => DataPort.getWay.Load(j) },
        // the red flags the server keeps for the player (RedType names as keys)
        { "redStatus", j => DataPort.redMessage.Load(j) },
    };

    private static void SetServerTime(int time)
    {
        Singleton.Instance.curServerTime = time;
        TimerGlobal.SEVER_TIME = time;
        TimerUtil.serverTime = (long)time * 1000;
    }

    private void OnReply(JsonData content, Action<JsonData> cb, bool timed)
    {
        if (timed)
            timer.End();
        TimerUtil.APICallTimeEnd(content);
        hook(content);
        // a refusal: the server's "err" is the text id of why, shown as a system tip; the caller's callback,
        // which acts on a granted request, does not run
        if (content != null && content.IsObject && content.Keys.Contains("err"))
        {
            DataPort.tip.ViewSys(Language.Get(int.Parse(content["err"].ToString())));
            return;
        }
        if (cb != null)
            cb(content);
    }

    /// <summary>
    /// Sends cmd with args; cb gets the reply. showGlobalAni: show the loading indicator and time the
    /// request out (local_timeout) if no reply comes.
    /// </summary>
    public static void api(string cmd, JsonData args, Action<JsonData> cb = null, bool showGlobalAni = false)
    {
        Call(cmd, args, cb, showGlobalAni, false);
    }

    /// <summary>
    /// As api, sent through ServerAPI.Call2 (walk messages).
    /// </summary>
    public static void api2(string cmd, JsonData args, Action<JsonData> cb, bool showGlobalAni)
    {
        Call(cmd, args, cb, showGlobalAni, true);
    }

    private static void Call(string cmd, JsonData args, Action<JsonData> cb, bool showGlobalAni, bool second)
    {
        SocketController soct = getInstance();
        if (args == null)
            args = new JsonData();
        if (!args.IsObject)
            args.SetJsonType(JsonType.Object);

        string sig = MainDispatcher.dynamicSig.GetSig().ToString();
        args["sig"] = sig;
        SetSession(args, "openid", UserVO.openid);
        SetSession(args, "sessionkey", UserVO.sessionkey);
        SetSession(args, "dsessionkey", UserVO.dsessionkey);
        SetSession(args, "zoneid", UserVO.zoneid);
        SetSession(args, "channelid", UserVO.channelid);

        MainDispatcher.callbacks.Del(sig);
        MainDispatcher.callbacks.Set(sig, (content) => soct.OnReply(content, cb, showGlobalAni));
        if (showGlobalAni)
            soct.timer.Begin();

        if (second)
            ServerAPI.Call2(NetChannels.link, cmd, args);
        else
            ServerAPI.Call(NetChannels.link, cmd, args);
    }

    private static void SetSession(JsonData args, string key, string value)
    {
        if (!args.Keys.Contains(key))
            args[key] = value;
    }

    public static void connectWorld(Action<JsonData> onConnect)
    {
        getInstance();
        SocketServer.AddHandle(PreDefineSig.SIG_CONNECT, onConnect);
        SocketServer.Connect(GameVO.WorldIP, GameVO.WorldPort);
    }

    public static void connectGame(Action<JsonData> onConnect)
    {
        getInstance();
        SocketServer.AddHandle(PreDefineSig.SIG_CONNECT, onConnect);
        SocketServer.Connect(GameVO.IP, GameVO.Port);
    }

    /// <summary>
    /// Makes sure the link goes to ip:port, connecting to it if not.
    /// </summary>
    public static void ensureHost(string ip, int port)
    {
        getInstance();
        SocketServer.EnsureHost(ip, port);
    }

    public static void RemoveHandle(string sig, Action<JsonData> handle)
    {
        SocketServer.RemoveHandle(sig, handle);
    }

    public static void showLoading()
    {
        LoaderUI.Instance.SetLoaderUIShowHide(true);
    }

    public static void hideLoading()
    {
        LoaderUI.Instance.SetLoaderUIShowHide(false);
    }

    /// <summary>
    /// Sets the in-game handlers of the link's events: a lost link reconnects, a timeout drops the
    /// loading indicator.
    /// </summary>
    public static void initLoadTip()
    {
        if (isLoadTip)
            return;
        isLoadTip = true;
        SocketServer.AddHandle(PreDefineSig.SIG_DISCONNECT, (j) =>
        {
            if (Singleton.Instance != null)
                Singleton.Instance.delayConnect();
        });
        SocketServer.AddHandle(PreDefineSig.SIG_TIMEOUT, (j) =>
        {
            MsgTimer.clear();
            hideLoading();
        });
    }
}
