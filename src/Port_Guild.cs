/*
 * Caches the guild state sent by the server: the player's guild, the guild list, members,
 * applications, logs, boss data and boss prizes. Most loaders accept either a single JSON object
 * or an array. They merge each record into a list by its key, updating every entry that matches,
 * and append a new entry only when none matches. The logs and the boss list are replaced whole.
 * Member loads and guild loads notify through delegates. Leaving a guild closes the guild panels
 * first, then clears the guild, its members and the guild chat, and then shows a dialog.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Port_Guild
{
    //记录所有用户的数据
    private List<User_guild_member> UserMember  = new List<User_guild_member>();

    private List<User_guild_log> UserGuildLog = new List<User_guild_log>();

    private List<User_guild_apply> UserApply = new List<User_guild_apply>();

    private List<Base_guild_active> _listActive;

    public List<Base_guild_active> listActive
    {
        get
        {
            if (_listActive == null)
            {
                // The table is read once, on first access, and the result is cached for the life
                // of this object.
                _listActive = Singleton.Instance.DBH.SelectDB<Base_guild_active>("base_guild_active", "1", string.Empty);
            }
            return _listActive;
        }
    }

    public Base_guild_active GetActiveByType(string _type)
    {
        // Returns the first activity whose type matches, or null if none matches.
        return listActive.Find((Base_guild_active p) => { return _type == p.type; });
    }

    public System.Action<int> onChangedIcon;

    public System.Action<User_guild_member> onValueChangedMember;

    ~Port_Guild()
    {
        // The finalizer drops both listeners so that no delegate keeps subscribers referenced.
        onValueChangedMember = null;

        onChangedIcon = null;
    }

    public void changeIcon(int _id)
    {
        if (onChangedIcon != null)
        {
            onChangedIcon(_id);
        }
    }

    public System.Action onChangedUserGuild;

    public User_guild userGuild;

    public User_guild_boss userGuildBoss;

    public void LoadUserGuild(JsonData jsonData)
    {
        // A null payload changes nothing and raises no notification.
        if (jsonData == null) return;
        if (userGuild == null)
        {
            userGuild = new User_guild();
        }
        userGuild.SetData(jsonData);
        // The notification fires after each successful load, even if the values did not change.
        if (onChangedUserGuild != null) { onChangedUserGuild(); }
    }

    //加载全部公会信息
    public void LoadGuildList(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddGuildList(jsonData[i]);
            }
        }
        else
        {
            AddGuildList(jsonData);
        }
    }

    public List<User_guild> userGuildList = new List<User_guild>();

    public void LoadUserApply(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserApply(jsonData[i]);
            }
        }
        else
        {
            AddUserApply(jsonData);
        }
    }

    /// <summary>
    /// Applications are matched on gid and, where the record names one, uid, so each applicant
    /// to a guild is kept.
    /// </summary>
    void AddUserApply(JsonData jsonData)
    {
        int _gid = (int)jsonData["gid"];
        bool hasUid = jsonData.Contains("uid");
        int _uid = hasUid ? int.Parse(jsonData["uid"].ToString()) : 0;
        bool haveIndex = false;
        for (int i = 0; i < UserApply.Count; i++)
        {
            // With no uid in the record, every application to that gid is overwritten by this
            // record.
            if (UserApply[i].gid == _gid && (!hasUid || UserApply[i].uid == _uid))
            {
                haveIndex = true;
                UserApply[i].SetData(jsonData);
            }
        }
        if (!haveIndex)
        {
            UserApply.Add(new User_guild_apply(jsonData));
        }
    }

    void AddGuildList(JsonData jsonData)
    {
        int _id = (int)jsonData["id"];
        bool haveIndex = false;

        // The loop does not stop at the first hit, so every entry with the same id gets the new
        // data.
        for (int i = 0; i < userGuildList.Count; i++)
        {
            if (userGuildList[i].id == _id)
            {
                haveIndex = true;
                userGuildList[i].SetData(jsonData);
            }
        }
        if (!haveIndex)
        {
            userGuildList.Add(new User_guild(jsonData));
        }
    }

    //加载用户数据
    public void LoadUserMember(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserMemberData(jsonData[i]);
            }
        }
        else
        {
            AddUserMemberData(jsonData);
        }

    }
    void AddUserMemberData(JsonData jsonData)
    {
        int uid = (int)jsonData["uid"];
        bool haveIndex = false;

        for (int i = 0; i < UserMember.Count; i++)
        {
            if (UserMember[i].uid == uid)
            {
                haveIndex = true;
                UserMember[i].SetData(jsonData);
            }
        }
        if (!haveIndex)
        {
            UserMember.Add(new User_guild_member(jsonData));
        }

        // The notification passes null instead of the member, and it fires once per record, so an
        // array of five members raises it five times.
        if (onValueChangedMember != null) { onValueChangedMember(null); }
    }

    //获取所有是工会玩家的信息
    public List<User_guild_member> GetDataAllUserMember()
    {
        User_guild_member men = GetMyMember();

        // When the player is in the member list, only members of the player's own guild are
        // returned; otherwise every member with a nonzero gid is returned.
        if (men != null)
        {
            return UserMember.FindAll((User_guild_member p) => { return p.gid == men.gid; });
        }
        return UserMember.FindAll((User_guild_member p) => { return p.gid != 0; });
    }

    //获取自己公会的信息
    public User_guild_member GetMyMember()
    {
        // Returns null when the current user's uid is not among the loaded members.
        return UserMember.Find((User_guild_member p) => { return p.uid == DataPort.user.data.uid; });
    }

    //加载公会boss的信息
    public void LoadUserGuildBoss(JsonData jsonData)
    {
        if (userGuildBoss == null)
        {
            userGuildBoss = new User_guild_boss();
        }
        userGuildBoss.SetData(jsonData);
    }

    public GuildBossPrizeData guildBossPrizeData;

    public void LoadGuildBossPrize(JsonData jsonData)
    {
        if (guildBossPrizeData == null)
        {
            guildBossPrizeData = new GuildBossPrizeData();
        }
        guildBossPrizeData.SetData(jsonData);
    }

    private List<User_guild_boss> userGuildBossList = new List<User_guild_boss>();

    public void LoadUserGuildBossList(JsonData jsonData)
    {
        // A new list is created instead of clearing the old one, so a list that a caller got
        // earlier from GetUserGuildBossList keeps its old contents.
        userGuildBossList = new List<User_guild_boss>();
        for (int i = 0; i < jsonData.Count; i++)
        {
            userGuildBossList.Add(new User_guild_boss(jsonData[i]));
        }
    }

    public List<User_guild_boss> GetUserGuildBossList()
    {
        return userGuildBossList;
    }

    //是否可以领取签到宝箱
    public bool IsCanGetGuildSignBox()
    {
        User_guild_member player = GetMyMember();

        Base_guild_sign baseSign = Singleton.Instance.DBH.SelectFirstDB<Base_guild_sign>("base_guild_sign", "1", string.Empty);
        // signNums holds the sign-in thresholds and signAwards holds the player's claim flags at
        // the same positions, so signAwards must have at least as many entries as signNums.
        string[] signNums = StringExtensions.ToArray(baseSign.signNum,',',true,true);
        string[] signAwards = StringExtensions.ToArray(player.signAward,',',true,true);
        for (int i = 0; i < signNums.Length; i++)
        {
            // For thresholds 10,20,30, flags 1,0,0 and a guild sign count of 25, slot 0 is already
            // claimed but slot 1 is reached and unclaimed, so the result is true.
            if (userGuild.signNum >= int.Parse(signNums[i]) && int.Parse(signAwards[i]) == 0)
            {
                return true;
            }
        }
        return false;
    }

    //检查是否已经今日签到
    public bool IsChectSignComplete()
    {
        System.DateTime dt = Func.GetTime(Singleton.Instance.curServerTime.ToString());
        System.DateTime uvipt = Func.GetTime(GetMyMember().signTime.ToString());

        // Only the calendar date is compared, so any sign time on the same day as the server time
        // counts, whatever the hour; a member record must be loaded for this call.
        if (dt.Year == uvipt.Year && dt.Month == uvipt.Month && dt.Day == uvipt.Day)
        {
            return true;
        }
        return false;
    }

    //记录公会的日志的信息
    public void LoadUserGuildLog(JsonData jsonData)
    {
        // The log is replaced on every call, so a payload that is not an array leaves it empty.
        UserGuildLog = new List<User_guild_log>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                UserGuildLog.Add(new User_guild_log(jsonData[i]));
            }
        }
    }

    public List<User_guild_log> GetUserGuildLog()
    {
        return UserGuildLog;
    }

    public User_guild_apply GetMyApplyBuyGID(int gid)
    {
        return UserApply.Find((User_guild_apply p) => { return (p.gid == gid && p.uid == DataPort.user.data.uid); });
    }

    public User_guild_apply GetApplyBuyGIDAndUID(int gid, int _uid)
    {
        return UserApply.Find((User_guild_apply p) => { return (p.gid == gid && p.uid == _uid); });
    }

    public void DeleteMyApply()
    {
        // Every stored application is removed, including other players' applications.
        UserApply.Clear();
    }

    //删除user公会其他人的信息
    public void DeleteMenberOther()
    {
        User_guild_member member = GetMyMember();

        // The player's own record is taken before the list is cleared, so it survives the clear.
        UserMember.Clear();

        if (member != null)
        {
            UserMember.Add(member);
        }
    }

    //删除用户公会的信息
    public void DeleteGuild()
    {
        DataPort.chat.guildChat = new List<ChatData>();
        userGuild = null;

        UserMember.Clear();
    }

    //退出公会
    public void LoadOutGuild(JsonData _data)
    {
        // Panels are closed before the guild data is wiped, and the dialog is shown last.
        CloseGuildPanel();

        DeleteGuild();

        //退出公会
        DataPort.tip.ViewDialog(Language.Get(23144));
    }

    public float GetInSpireAddd()
    {
        // The value is a fixed 0.1 and does not depend on any loaded data.
        float Inscrease = 0.1f;

        return Inscrease;
    }

    public void CloseGuildPanel()
    {
        // Each panel is closed only if UIViewManager currently finds it.
        UIView _test = UIViewManager.FindPanel("GuildMember");
        if (_test != null) { MainController.CloseUIToView("GuildMember", true, true, false); }

        _test = UIViewManager.FindPanel("GuildPlay");
        if (_test != null) { MainController.CloseUIToView("GuildPlay", true, true, false); }

        _test = UIViewManager.FindPanel("GuildInformation");
        if (_test != null) { MainController.CloseUIToView("GuildInformation", true, true, false); }

        _test = UIViewManager.FindPanel("GuildScienceList");
        if (_test != null) { MainController.CloseUIToView("GuildScienceList", true, true, false); }

        _test = UIViewManager.FindPanel("Exchange");
        if (_test != null) { MainController.CloseUIToView("Exchange", true, true, false); }

        _test = UIViewManager.FindPanel("Chat");
        if (_test != null) { MainController.CloseUIToView("Chat", true, true, false); }

        _test = UIViewManager.FindPanel("GuildBoss");
        if (_test != null) { MainController.CloseUIToView("GuildBoss", true, true, false); }

        _test = UIViewManager.FindPanel("GameGuess");
        if (_test != null) { MainController.CloseUIToView("GameGuess", true, true, false); }

        _test = UIViewManager.FindPanel("Manito");
        if (_test != null) { MainController.CloseUIToView("Manito", true, true, false); }

        _test = UIViewManager.FindPanel("GuildBossReadyFight");
        if (_test != null) { MainController.CloseUIToView("GuildBossReadyFight", true, true, false); }

        _test = UIViewManager.FindPanel("GuildChangeIcon");
        if (_test != null) { MainController.CloseUIToView("GuildChangeIcon", true, true, false); }

        // The guild main view is closed last, after every sub-panel.
        if (GuildMain.instance != null)
        {
            GuildMain.instance.OnClickClose();
        }
    }
}
