/*
 * Holds client-side models of player data, each filled from a LitJson server object, most through
 * a constructor that forwards to a SetData or setData method. Parsers that test keys with
 * IDictionary.Contains keep a field's old value when its key is absent, while the others read
 * every key directly and expect all of them to be present. Several models look up their static
 * table row lazily, from Singleton.Instance.DBH or from lists held by DataPort, and cache it until
 * a reset clears it. User_monster_copy works out activated monster groups from its gid entries
 * against DataPort.monsterC.listBaseGroup, and User_options pushes each sound flag to
 * DataPort.option as it is set.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Linq;

/// <summary>
/// Ladder state for the current player; MAX_PLAYER is the number of challenge slots, and its last
/// index, 3, is the only slot isLowPowerPlayer may flag.
/// </summary>
public class User_ladder
{
    #region 成员变量
    //当前斗士可玩次数
    public const int MAX_PLAYER = 4;

    public int rank = 0;
    /// <summary>
    /// 剩余次数
    /// </summary>
    public int count = 0;
    public int addCount = 0;
    /// <summary>
    /// 加次数的花费
    /// </summary>
    public int addCountPrice = 0;

    /// <summary>
    /// 挑战排行榜玩家列表
    /// </summary>
    public List<LadderPlayerChallengeVo> listLadderPlayerInfoVo;

    /// <summary>
    /// 昨日排名 0-未上限（没有排名，分数一定在所有人下面）或进阶赛未开始 other 昨日排名
    /// </summary>
    public int oldMaxRank = 0;

    /// <summary>
    /// 是否是第一次进入竞技场， 用于客户端进入后台又回来，而数据会重走一遍逻辑
    /// </summary>
    static bool _isFirstEnterance = true;


    #endregion

    #region 构造函数

    public User_ladder() { }
    /// <summary>
    /// Fills the fields at once; the parameterless constructor leaves everything at zero and null
    /// until SetData is called.
    /// </summary>
    public User_ladder(JsonData data)
    {
        SetData(data);
    }

    public void SetData(JsonData data)
    {
        // Every key is optional: a missing key keeps the field's current value, so calling SetData
        // again with a partial update changes only the fields it carries.
        if (((IDictionary)data).Contains("rank"))
        {
            rank = (int)data["rank"];
        }
        if (((IDictionary)data).Contains("count"))
        {
            count = (int)data["count"];
        }
        if (((IDictionary)data).Contains("addCountPrice"))
        {
            addCountPrice = (int)data["addCountPrice"];
        }
        if (((IDictionary)data).Contains("addCount"))
        {
            addCount = (int)data["addCount"];
        }
        if (((IDictionary)data).Contains("oldMaxRank"))
        {
            oldMaxRank = (int)data["oldMaxRank"];
        }
        // The player list is replaced, not merged, whenever players arrives; an absent key keeps
        // the previous list.
        if (((IDictionary)data).Contains("players"))
        {
            listLadderPlayerInfoVo = handlerLadderPlayer(data["players"]);
        }

    }

    /// <summary>
    /// 处理players
    /// </summary>
    /// <param name="jd"></param>
    /// <returns></returns>
    public List<LadderPlayerChallengeVo> handlerLadderPlayer(JsonData jd)
    {
        // A fresh list is built on each call, so lists returned earlier are not touched.
        List<LadderPlayerChallengeVo> lpciVo = new List<LadderPlayerChallengeVo>();
        for (int i = 0; i < jd.Count; i++)
        {
            // Null entries are skipped, which moves later players down in the result while their
            // flag still uses their original index i; if entry 1 is null, entry 3 lands at result
            // index 2 but is still checked as index 3.
            if (jd[i] != null)
            {
                LadderPlayerChallengeVo tLpciVo = new LadderPlayerChallengeVo();
                // The slot index decides the low-power flag passed to each player's SetData.
                tLpciVo.SetData(jd[i], isLowPowerPlayer(i));
                lpciVo.Add(tLpciVo);
            }
        }
        return lpciVo;
    }

    /// <summary>
    /// 是否是处理的低战力对手
    /// </summary>
    ///  index 出现低战力的位置 
    /// <returns></returns>
    private bool isLowPowerPlayer(int index)
    {
        // Only index MAX_PLAYER - 1, that is 3, can be flagged, and only when DataPort.user
        // reports a vip of at least 1; every other index returns false.
        if (index == MAX_PLAYER - 1)
        {
            return DataPort.user.GetUser().vip >= 1;
        }
        return false;
    }
    /// <summary>
    /// Returns false on the first call in the process and true on every later call, because the
    /// first call flips the static flag; this state is shared by all User_ladder instances and is
    /// never reset here.
    /// </summary>
    public static bool hasEnteranceLadder()
    {
        if (_isFirstEnterance) { _isFirstEnterance = false; return false; }
        return true;
    }

    public void remove()
    {
        // Clears the list before dropping the reference, so any other holder of the same list
        // object also sees it empty.
        if (listLadderPlayerInfoVo != null) { listLadderPlayerInfoVo.Clear(); }
        listLadderPlayerInfoVo = null;
    }
    #endregion
}
/// <summary>
/// Plain holder with no JSON parsing of its own; its values are set through the auto-properties.
/// </summary>
public class User_loveInfo
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 可可
    /// </summary>
    public int getCount { get; set; }
    /// <summary>
    /// 已送
    /// </summary>
    public int sendCount { get; set; }
    /// <summary>
    /// 已送玩家列表
    /// </summary>
    public string sendList { get; set; }

}
/// <summary>
/// Serializable row for SimpleSQL keyed by id; setData reads every key without checking, so the
/// server object must carry all fourteen fields.
/// </summary>
[System.Serializable]
public class User_maid
{
    [SimpleSQL.PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public int mid { get; set; }
    public int lv { get; set; }
    public int exp { get; set; }
    public int goldlv { get; set; }
    public int giftlv { get; set; }
    public int boxlv { get; set; }
    public bool train { get; set; }
    public int ET { get; set; }
    public int status { get; set; }
    public int fightST { get; set; }
    public int ouid { get; set; }
    public string opponent { get; set; }

    public User_maid() { }
    public User_maid(LitJson.JsonData data)
    {
        setData(data);
    }

    /// <summary>
    /// Cache for the base_maid row matched by mid; null until baseData is first read.
    /// </summary>
    private Base_maid tData;
    public Base_maid baseData
    {
        get
        {
            // The query runs only while the cache is null: a found row is reused even if mid
            // changes later, and a null result is queried again on the next read.
            if (tData == null)
            {
                tData = Singleton.Instance.DBH.SelectFirstDB<Base_maid>("base_maid", "id=" + mid, string.Empty);
            }
            return tData;
        }
    }

    /// <summary>
    /// Drops the cached base row so the next baseData read queries base_maid again with the current
    /// mid; setData does not reset the cache itself.
    /// </summary>
    public void clearBaseData()
    {
        tData = null;
    }

    public void setData(LitJson.JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        mid = (int)data["mid"];
        lv = (int)data["lv"];
        exp = (int)data["exp"];
        goldlv = (int)data["goldlv"];
        giftlv = (int)data["giftlv"];
        boxlv = (int)data["boxlv"];
        train = (bool)data["train"];
        ET = (int)data["ET"];
        status = (int)data["status"];
        fightST = (int)data["fightST"];
        ouid = (int)data["ouid"];
        opponent = (string)data["opponent"];
    }

}
/// <summary>
/// Summary of another player's maid with name, level and fight, plus a pet list filled separately
/// through LoadPet.
/// </summary>
public class User_maidOut
{
    public string name;
    public int lv;
    public int fight;
    public User_maidOut(LitJson.JsonData data)
    {
        SetData(data);
    }

    /// <summary>
    /// 疲劳值集合
    /// </summary>
    private List<User_pet> queue = new List<User_pet>();

    public void SetData(LitJson.JsonData data)
    {
        // Each key is optional and a missing one leaves the field unchanged.
        if (((IDictionary)data).Contains("name"))
        {
            name = (string)data["name"];
        }
        if (((IDictionary)data).Contains("lv"))
        {
            lv = (int)data["lv"];
        }
        if (((IDictionary)data).Contains("fight"))
        {
            fight = (int)data["fight"];
        }
    }

    /// <summary>
    /// Replaces the pet list: it is cleared first, then filled from either a JSON array or a single
    /// pet object. Since getPets hands out this same list, lists obtained earlier see the new
    /// contents.
    /// </summary>
    public void LoadPet(LitJson.JsonData jsonData)
    {
        queue.Clear();
        if (jsonData.IsArray)
        {
            for (var i = 0; i < jsonData.Count; i++)
            {
                AddUserPet(jsonData[i]);
            }
        }
        else
        {
            AddUserPet(jsonData);
        }
    }

    /// <summary>
    /// Pets whose pid has no base row in DataPort.pet are dropped without notice, so the list can
    /// be shorter than the input.
    /// </summary>
    private void AddUserPet(LitJson.JsonData jsonData)
    {
        int pid = (int)jsonData["pid"];

        if (DataPort.pet.SelectFirstBase(pid) == null)
        {
            return;
        }
        User_pet userPet = new User_pet(jsonData);

        queue.Add(userPet);
    }
    /// <summary>
    /// Returns the live list, not a copy, so changes made by the caller affect this object.
    /// </summary>
    public List<User_pet> getPets()
    {
        return queue;
    }
}
/// <summary>
/// SimpleSQL row keyed by id; setData expects every key and overwrites all fields.
/// </summary>
[System.Serializable]
public class User_maidSnatch
{
    [SimpleSQL.PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public int ouid { get; set; }
    public string name { get; set; }
    public int num { get; set; }
    public string award { get; set; }
    public int fightST { get; set; }

    public User_maidSnatch() { }
    public User_maidSnatch(LitJson.JsonData data)
    {
        setData(data);
    }
    public void setData(LitJson.JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        ouid = (int)data["ouid"];
        name = (string)data["name"];
        num = (int)data["num"];
        award = (string)data["award"];
        fightST = (int)data["fightST"];
    }
}
/// <summary>
/// Same strict parsing as User_maidSnatch, with a time field in place of fightST.
/// </summary>
[System.Serializable]
public class User_maidSnatchLog
{
    [SimpleSQL.PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public string name { get; set; }
    public int ouid { get; set; }
    public int num { get; set; }
    public string award { get; set; }
    public int time { get; set; }

    public User_maidSnatchLog() { }
    public User_maidSnatchLog(LitJson.JsonData data)
    {
        setData(data);
    }
    public void setData(LitJson.JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        name = (string)data["name"];
        ouid = (int)data["ouid"];
        num = (int)data["num"];
        award = (string)data["award"];
        time = (int)data["time"];
    }
}
/// <summary>
/// Strict parser like the other maid rows; status here must be a JSON boolean.
/// </summary>
[System.Serializable]
public class User_maidTravel
{
    [SimpleSQL.PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public int num { get; set; }
    public string allaward { get; set; }
    public string award { get; set; }
    public string name { get; set; }
    public string snatch { get; set; }
    public bool status { get; set; }

    public User_maidTravel() { }
    public User_maidTravel(LitJson.JsonData data)
    {
        setData(data);
    }
    public void setData(LitJson.JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        num = (int)data["num"];
        allaward = (string)data["allaward"];
        award = (string)data["award"];
        name = (string)data["name"];
        snatch = (string)data["snatch"];
        status = (bool)data["status"];
    }
}
/// <summary>
/// Mail entry whose display fields come from one of two sources, chosen by whether mid is a key in
/// DataPort.mail.base_mail.
/// </summary>
public class User_mail
{
    /// <summary>
    /// 玩家邮箱协议UID为pushDB
    /// </summary>
    /// <param name="jsondata"></param>
    public User_mail(LitJson.JsonData jsondata)
    {
        // A null argument leaves every property at its default of zero or null.
        if (jsondata != null)
        {
            this.id = (int)jsondata["id"];
            this.mid = (int)jsondata["mid"];
            this.sid = (string)jsondata["sid"];
            this.sname = (string)jsondata["sname"];
            this.savatar = (string)jsondata["savatar"];
            this.scareer = (string)jsondata["scareer"];
            this.uid = (int)jsondata["uid"];
            this.status = (int)jsondata["status"];

            // When mid names a template, title, content, prizes and all time, level and
            // registration bounds come from that template, and any matching JSON fields are
            // ignored.
            if (DataPort.mail.base_mail.ContainsKey(mid))
            {
                this.title = DataPort.mail.base_mail[mid].Title;
                this.content = DataPort.mail.base_mail[mid].Content;
                this.prizes = DataPort.mail.base_mail[mid].Prizes;
                this.time = DataPort.mail.base_mail[mid].Time;
                this.startlv = DataPort.mail.base_mail[mid].Startlv;
                this.endlv = DataPort.mail.base_mail[mid].Endlv;
                this.regtime_s = DataPort.mail.base_mail[mid].Regtime_s;
                this.regtime_e = DataPort.mail.base_mail[mid].Regtime_e;
                this.starttime = DataPort.mail.base_mail[mid].Starttime;
                this.endtime = DataPort.mail.base_mail[mid].Endtime;
                this.url = DataPort.mail.base_mail[mid].url;
            }
            else
            {
                // Without a template only prizes, content, title and endtime come from the JSON,
                // endtime taken from expirationTime; time, the level and registration bounds,
                // starttime and url stay at their defaults.
                this.prizes = (string)jsondata["prizes"];
                this.endtime = (int)jsondata["expirationTime"];
                this.content = (string)jsondata["content"];
                this.title = (string)jsondata["title"];
            }
        }
    }

    /// <summary>
    /// 邮件ID
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 邮箱ID
    /// </summary>
    public int mid { get; set; }

    /// <summary>
    /// 发送者玩家ID
    /// </summary>
    public string sid { get; set; }
    /// <summary>
    /// 发送者名称
    /// </summary>
    public string sname { get; set; }
    /// <summary>
    /// 发送者名称 头像
    /// </summary>
    public string savatar { get; set; }
    /// <summary>
    /// 发送者名称 职业
    /// </summary>
    public string scareer { get; set; }
    /// <summary>
    /// 接收者玩家ID
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    public string title { get; set; }
    /// <summary>
    /// 内容
    /// </summary>
    public string content { get; set; }

    /// <summary>
    /// 发放
    /// </summary>
    public string prizes { get; set; }
    /// <summary>
    /// 过期天数
    /// </summary>
    public int time { get; set; }
    /// <summary>
    /// 最小等级
    /// </summary>
    public int startlv { get; set; }
    /// <summary>
    /// 最大等级
    /// </summary>
    public int endlv { get; set; }
    /// <summary>
    /// 注册最早时间戳 
    /// </summary>
    public int regtime_s { get; set; }
    /// <summary>
    /// 注册最晚时间戳 =-1 无穷大
    /// </summary>
    public int regtime_e { get; set; }
    /// <summary>
    /// 优惠券开始时间戳
    /// </summary>
    public int starttime { get; set; }
    /// <summary>
    /// 优惠券结束时间戳
    /// </summary>
    public int endtime { get; set; }
    //对应User_mail表的status
    public int status { get; set; }
    /// <summary>
    /// url is filled only from a base_mail template, never from the JSON.
    /// </summary>
    public string url { get; set; }
}

/// <summary>
/// Mission progress row whose base_mission row is looked up lazily by mid.
/// </summary>
public class User_mission
{
    public User_mission(LitJson.JsonData d)
    {
        SetData(d);
    }

    /// <summary>
    /// Cache for BaseMission; nothing here resets it, so it stays tied to the mid seen at the first
    /// successful lookup.
    /// </summary>
    private Base_mission baseMission;
    public int id
    {
        get;
        set;
    }

    public int uid
    {
        get;
        set;
    }

    public int mid
    {
        get;
        set;
    }

    public int progress
    {
        get;
        set;
    }

    public int status
    {
        get;
        set;
    }

    public bool isReceive
    {
        get;
        set;
    }

    public Base_mission BaseMission
    {
        get
        {
            // A null result is not cached, so a missing row is queried again on each read.
            if (baseMission == null)
                baseMission = Singleton.Instance.DBH.SelectFirstDB<Base_mission>("base_mission", "id=" + mid, string.Empty);
            return baseMission;
        }
    }
    
    /// <summary>
    /// Strict parser: every key is read, and isReceive must be a JSON boolean.
    /// </summary>
    public void SetData(LitJson.JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        mid = (int)d["mid"];
        progress = (int)d["progress"];
        status = (int)d["status"];
        isReceive = (bool)d["isReceive"];
    }
}
/// <summary>
/// Counters per category, all optional in the JSON.
/// </summary>
public class User_mission_addup
{
    public User_mission_addup(LitJson.JsonData d)
    {
        SetData(d);
    }

    public int id
    {
        get;
        set;
    }

    public int uid
    {
        get;
        set;
    }

    public int maid
    {
        get;
        set;
    }

    public int ride
    {
        get;
        set;
    }

    public int monster
    {
        get;
        set;
    }

    public int copy
    {
        get;
        set;
    }

    public void SetData(LitJson.JsonData d)
    {
        // Values go through ToString and int.Parse, so a number sent as a JSON string such as "12"
        // is accepted as well as a JSON integer; a missing key keeps the old value.
        IDictionary m = d as IDictionary;
        if (m.Contains("id")) id = int.Parse(d["id"].ToString());
        if (m.Contains("uid")) uid = int.Parse(d["uid"].ToString());
        if (m.Contains("maid")) maid = int.Parse(d["maid"].ToString());
        if (m.Contains("ride")) ride = int.Parse(d["ride"].ToString());
        if (m.Contains("monster")) monster = int.Parse(d["monster"].ToString());
        if (m.Contains("copy")) copy = int.Parse(d["copy"].ToString());
    }
}
/// <summary>
/// Mission box state; status holds the pieces of the status string.
/// </summary>
public class User_mission_box
{
    public User_mission_box(LitJson.JsonData d)
    {
        SetData(d);
    }
    public int id
    {
        get;
        set;
    }
    public int uid
    {
        get;
        set;
    }
    public string[] status
    {
        get;
        set;
    }
    public void SetData(LitJson.JsonData d)
    {
        this.id = (int)d["id"];
        this.uid = (int)d["uid"];
        // status must be a JSON string here; the ToArray(',') extension turns it into the array.
        string data = (string)d["status"];
        this.status = data.ToArray(',');
    }
}
/// <summary>
/// Daily mission row whose base_mission_daily row is loaded lazily and cached the same way as
/// BaseMission.
/// </summary>
public class User_mission_daily
{
    public User_mission_daily(LitJson.JsonData d)
    {
        SetData(d);
    }

    private Base_mission_daily baseMissionDaily;
    public int id
    {
        get;
        set;
    }

    public int uid
    {
        get;
        set;
    }

    public int mid
    {
        get;
        set;
    }

    public int progress
    {
        get;
        set;
    }
    
    public int status
    {
        get;
        set;
    }
    public Base_mission_daily BaseMissionDaily
    {
        get
        {
            if (baseMissionDaily == null)
                baseMissionDaily = Singleton.Instance.DBH.SelectFirstDB<Base_mission_daily>("base_mission_daily", "id=" + mid, string.Empty);
            return baseMissionDaily;
        }
    }

    public void SetData(LitJson.JsonData d)
    {
        // id is optional and falls back to 1 when absent; uid goes through int.Parse, so it may
        // arrive as a string or a number, while mid, progress and status must be present as JSON
        // integers.
        id = d.Keys.Contains("id") ? (int)d["id"] : 1;
        uid = int.Parse(d["uid"].ToString());
        mid = (int)d["mid"];
        progress = (int)d["progress"];
        status = (int)d["status"];
    }
}
/// <summary>
/// Monster count row whose base data is searched anew on every read.
/// </summary>
public class User_monster
{
    /// <summary>
    /// 怪物ID
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 玩家ID
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 产出怪物ID
    /// </summary>
    public int mid { get; set; }

    /// <summary>
    /// 怪物数量
    /// </summary>
    public int num { get; set; }

    public User_monster(LitJson.JsonData data)
    {
        SetData(data);
    }
    public Base_monster baseData
    {
        get
        {
            // Nothing is cached: each read scans listBaseMonster and returns null when no entry
            // has an id equal to mid.
            return DataPort.monsterC.listBaseMonster.Find(d => { return (d.id == mid); });
        }
    }
    public void SetData(LitJson.JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        mid = (int)data["mid"];
        num = (int)data["num"];
    }
}
/// <summary>
/// Player state for one monster copy: each gid entry holds a group type and a level, and the
/// members below derive activated and max-level groups from them against listBaseGroup for this
/// chapter.
/// </summary>
public class User_monster_copy
{
    public int id { get; set; }
    public int uid { get; set; }
    public int cid { get; set; }
    public int chapter { get; set; }
    public int type { get; set; }
    public string[] gid { get; set; }
    public string[] award;

    /// <summary>
    /// 当前激活怪物组
    /// </summary>
    private List<int> _listActiv;

    /// <summary>
    /// Built once and cached until setData resets it.
    /// </summary>
    public List<int> listActiv
    {
        get
        {
            if (_listActiv == null)
            {
                _listActiv = new List<int>();
                // Only base groups of the current chapter are considered.
                List<Base_monster_group> listBase = DataPort.monsterC.listBaseGroup.FindAll(p => { return p.chapter == chapter; });
                for (int i = 0; i < gid.Length; i++)
                {
                    // Each entry is read through ToArray(':') as the group type at part 0 and the
                    // level at part 1; a level of 0 adds nothing.
                    string[] gids = gid[i].ToArray(':');
                    int groupType = int.Parse(gids[0]);
                    int lv = int.Parse(gids[1]);
                    if (lv > 0)
                    {
                        for (int j = 0; j < listBase.Count; j++)
                        {
                            // Every level up to the current one counts as activated: with type 2
                            // at level 3, the ids of the type 2 rows at levels 1, 2 and 3 are
                            // added. A type that appears twice in gid adds its ids twice.
                            if (groupType == listBase[j].type && listBase[j].lv <= lv)
                            {
                                _listActiv.Add(listBase[j].id);
                            }
                        }
                    }
                }
            }
            return _listActiv;
        }
    }

    /// <summary>
    /// 已激活的组分类数和满级的组分类数(Int[]{已激活,满级}),未出现的不计数
    /// </summary>
    public int[] ActivNumAndMax()
    {
        // Counts entries with a level above 0 as activated, and those at or above their top row's
        // level as maxed. For entries at levels 0, 3 and 5 whose top rows are at level 5, the
        // result is {2, 1}.
        int activNum = 0, maxNum = 0;
        for (int i = 0; i < gid.Length; i++)
        {
            string[] gids = gid[i].ToArray(':');
            int group = int.Parse(gids[0]);
            int lv = int.Parse(gids[1]);
            if (lv > 0)
            {
                activNum++;
                // The top row is the one flagged istop for this chapter and type; its lv is the
                // cap the entry is compared with.
                Base_monster_group tBase = DataPort.monsterC.listBaseGroup.Find(p => { 
                    return p.istop && p.chapter == chapter && p.type == group; 
                });
                if (lv >= tBase.lv)
                {
                    maxNum++;
                }
            }
        }
        return new int[] { activNum, maxNum };
    }

    /// <summary>
    /// 取能买随的的所有组最大等级的组表数据
    /// </summary>
    public List<Base_monster_group> GetMaxLvBuyGroup()
    {
        // Collects, in gid order, the istop row of each entry whose level has reached that row's
        // level; entries at level 0 or still below the cap are left out.
        List<Base_monster_group> listMaxLvBase = new List<Base_monster_group>();
        Base_monster_group tBase = null;
        for (int i = 0; i < gid.Length; i++)
        {
            string[] gids = gid[i].ToArray(':');
            int group = int.Parse(gids[0]);
            int lv = int.Parse(gids[1]);
            if (lv > 0)
            {
                tBase = DataPort.monsterC.listBaseGroup.Find(p =>
                {
                    return p.istop && p.chapter == chapter && p.type == group;
                });
                if (lv >= tBase.lv)
                {
                    listMaxLvBase.Add(tBase);
                }
            }
        }
        return listMaxLvBase;
    }

    public User_monster_copy() { }
    public User_monster_copy(LitJson.JsonData data)
    {
        setData(data);
    }

    /// <summary>
    /// Cache for baseData, found by cid in listBaseCopy and reset by setData.
    /// </summary>
    private Base_monster_copy tData;

    public Base_monster_copy baseData
    {
        get
        {
            if (tData == null)
            {
                tData = DataPort.monsterC.listBaseCopy.Find(d =>
                {
                    return (d.id == cid);
                });
            }
            return tData;
        }
    }

    public void setData(LitJson.JsonData data)
    {
        // Every key is optional and numbers go through int.Parse; gid and award are rebuilt only
        // when present, so otherwise they keep their old arrays.
        IDictionary m = data as IDictionary;
        if(m.Contains("id")) id = int.Parse(data["id"].ToString());
        if(m.Contains("uid")) uid = int.Parse(data["uid"].ToString());
        if(m.Contains("cid")) cid = int.Parse(data["cid"].ToString());
        if(m.Contains("chapter")) chapter = int.Parse(data["chapter"].ToString());
        if(m.Contains("type")) type = int.Parse(data["type"].ToString());
        if (m.Contains("gid")) gid = data["gid"].ToString().ToArray(',');
        if (m.Contains("award")) award = data["award"].ToString().ToArray(',');
        // 重新配置过，重新算激活集合
        if (_listActiv != null) { _listActiv.Clear(); }
        _listActiv = null;
        // Cleared so baseData looks up the row again, since cid may have changed.
        tData = null;
    }

    /// <summary>
    /// 激活的购买组id
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool ActivBuyGID(int value)
    {
        // Reading listActiv builds its cache on first use; the check is a linear scan over the
        // activated group ids.
        for (int i = 0; i < listActiv.Count; i++)
        {
            if (listActiv[i] == value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 取当前小组列表 
    /// </summary>
    public List<Base_monster_group> getCurrBaseGroup()
    {
        List<Base_monster_group> tListBase = new List<Base_monster_group>();
        for (int i = 0; i < gid.Length; i++)
        {
            string[] gids = gid[i].ToArray(':');
            int group = int.Parse(gids[0]);
            int lv = int.Parse(gids[1]);
            // Groups not yet activated are shown at level 1, so an entry at level 0 still
            // contributes its first row; entries whose row is not found are skipped.
            if (lv == 0) { lv = 1; }
            Base_monster_group tBase = DataPort.monsterC.listBaseGroup.Find(p => { return p.chapter == chapter && p.type == group && p.lv == lv; });
            if (tBase != null) { tListBase.Add(tBase); }
        }
        return tListBase;
    }
    /// <summary>
    /// 取已激活小组列表 
    /// </summary>
    public List<Base_monster_group> getActivBaseGroup()
    {
        List<Base_monster_group> tListBase = new List<Base_monster_group>();
        for (int i = 0; i < gid.Length; i++)
        {
            string[] gids = gid[i].ToArray(':');
            int group = int.Parse(gids[0]);
            int lv = int.Parse(gids[1]);
            if (lv > 0)
            {
                // Unlike getCurrBaseGroup, level 0 entries are left out, and the row must match
                // the exact current level.
                Base_monster_group tBase = DataPort.monsterC.listBaseGroup.Find(p => { return p.chapter == chapter && p.type == group && p.lv == lv; });
                if (tBase != null) { tListBase.Add(tBase); }
            }
        }
        return tListBase;
    }
}
/// <summary>
/// Monster activity counters; each key is optional and a missing one keeps the old value.
/// </summary>
public class User_monster_info
{
    public int id { get; set; }
    public int uid { get; set; }
    public int num { get; set; }
    public int refreshNum { get; set; }
    public int copyNum { get; set; }
    public int ET { get; set; }
    public int groupNum { get; set; }
    public int maxNum { get; set; }

    public User_monster_info(LitJson.JsonData data)
    {
        SetData(data);
    }

    public void SetData(LitJson.JsonData data)
    {
        IDictionary m = data as IDictionary;
        if (m.Contains("id")) id = (int)data["id"];
        if (m.Contains("uid")) uid = (int)data["uid"];
        if (m.Contains("num")) num = (int)data["num"];
        if (m.Contains("refreshNum")) refreshNum = (int)data["refreshNum"];
        if (m.Contains("copyNum")) copyNum = (int)data["copyNum"];
        if (m.Contains("ET")) ET = (int)data["ET"];
        if (m.Contains("groupNum")) groupNum = (int)data["groupNum"];
        if (m.Contains("maxNum")) maxNum = (int)data["maxNum"];
    }
}
/// <summary>
/// Rank record; status holds several integer values read by position through GetStatus.
/// </summary>
public class User_newRank
{
    public int id = 0;

    public int uid = 0;

    public string type = string.Empty;

    public string status = string.Empty;

    public int datetime = 0;

    public User_newRank()
    { }

    public User_newRank(LitJson.JsonData jdata)
    {
        SetData(jdata);
    }

    /// <summary>
    /// Every key is optional; type and status start as empty strings, not null.
    /// </summary>
    public void SetData(LitJson.JsonData jdata)
    {
        IDictionary m = jdata as IDictionary;

        if (m.Contains("id"))
        {
            this.id = (int)jdata["id"];
        }

        if (m.Contains("uid"))
        {
            this.uid = (int)jdata["uid"];
        }

        if (m.Contains("type"))
        {
            this.type = (string)jdata["type"];
        }
        if (m.Contains("status"))
        {
            this.status = (string)jdata["status"];
        }
        if (m.Contains("datetime"))
        {
            this.datetime = (int)jdata["datetime"];
        }
    }

    /// <summary>
    /// Returns the part of status at position value as an int, or 0 when value is past the last
    /// part. With status parts 5, 0 and 2, GetStatus(2) gives 2 and GetStatus(3) gives 0.
    /// </summary>
    public int GetStatus(int value)
    {
        int i = 0;
        string[] tempStatus = status.ToArray(',');
        if (value <= tempStatus.Length - 1) i = int.Parse(tempStatus[value]);
        return i;
    }
}
/// <summary>
/// Per-player notice setting; isAuto takes the -1, 0 and 1 values described on it.
/// </summary>
public class User_noticeAct
{
    public User_noticeAct() { }
    public User_noticeAct(LitJson.JsonData data)
    {
        SetData(data);
    }

    /// <summary>
    /// 玩家ID
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// -1：不自动 0：默认 1：自动 //自动跳过UI显示 当打开
    /// </summary>
    public int isAuto { get; set; }

    public int datetime { get; set; }

    public void SetData(LitJson.JsonData data)
    {
        // All keys are optional and go through int.Parse, so numbers sent as strings are accepted
        // too.
        IDictionary d = data as IDictionary;
        if (d.Contains("uid")) uid = int.Parse(data["uid"].ToString());
        if (d.Contains("isAuto")) isAuto = int.Parse(data["isAuto"].ToString());
        if (d.Contains("datetime")) datetime = int.Parse(data["datetime"].ToString());
    }
}
/// <summary>
/// Sound options kept as a comma-separated setting string keyed by uid; parsing it drives the sound
/// system through the property setters.
/// </summary>
public class User_options
{
    [SimpleSQL.PrimaryKey]
    public int uid { get; set; }
    public string setting { get; set; }

    public User_options(LitJson.JsonData json) { SetData(json); }

    /// <summary>
    /// Backing flags; writing them directly would skip the sound update, which is why SetData
    /// assigns through the properties.
    /// </summary>
    private bool _isPlayTownsMusic;
    private bool _isPlayFightMusic;
    private bool _isPlayUiMusic;
    private bool _isStopAllMusic;

    public bool isPlayTownsMusic 
    {
        get 
        {
            return _isPlayTownsMusic;
        }
        set
        {
            _isPlayTownsMusic = value;
            // Town music is pushed only while the current place is Town; elsewhere only the flag
            // is stored.
            if (DataPort.option.currentPlace == OptionBLL.Place.Town)
            {
                // A place plays only when its own flag is on and stop-all is off.
                DataPort.option.SetPlaceSoundStatus(OptionBLL.Place.Town, _isPlayTownsMusic && !_isStopAllMusic);
            }
        }
    }
    public bool isPlayFightMusic
    {
        get
        {
            return _isPlayFightMusic;
        }
        set
        {
            _isPlayFightMusic = value;
            if (DataPort.option.currentPlace == OptionBLL.Place.Fight)
            {
                DataPort.option.SetPlaceSoundStatus(OptionBLL.Place.Fight, _isPlayFightMusic && !_isStopAllMusic);
            }
        }
    }
    public bool isPlayUiMusic
    {
        get
        {
            return _isPlayUiMusic;
        }
        set
        {
            _isPlayUiMusic = value;
            // UI sound is pushed whatever the current place is.
            DataPort.option.SetPlaceSoundStatus(OptionBLL.Place.Ui, _isPlayUiMusic && !_isStopAllMusic);
        }
    }
    public bool isStopAllMusic
    {
        get
        {
            return _isStopAllMusic ;
        }
        set
        {
            _isStopAllMusic = value;
            // Place.All receives the stop flag itself, so true means stop; the other places are
            // not pushed again here, so their combined state changes only when their own setters
            // run.
            DataPort.option.SetPlaceSoundStatus(OptionBLL.Place.All, _isStopAllMusic);
        }
    }

    public void SetData(LitJson.JsonData json)
    {
        // uid and setting must both be present; uid goes through int.Parse, so it may be sent as a
        // string or a number.
        uid = int.Parse(json["uid"].ToString());
        setting = json["setting"].ToString();
        // Empty entries are removed, so a setting such as "1,,0" yields two options and moves
        // later flags one position earlier.
        string[] options = setting.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        int size = options.Length;
        // With fewer than four options stop-all keeps its current value, which is false on a new
        // object.
        if (size > 3)
        {
            // Stop-all is parsed first, so the places below are pushed with the new stop state.
            isStopAllMusic = options[3] == "1" ? true : false;
        }
        if (size > 0)
        {
            // These go through the properties, so each value is pushed to the sound system.
            isPlayTownsMusic = options[0] == "1" ? true : false;
        }
        if (size > 1)
        {
            // Any text other than "1" turns a flag off. With setting "1,0,1,1" stop-all is set
            // first, so town is pushed as off even though its own flag is true.
            isPlayFightMusic = options[1] == "1" ? true : false;
        }
        if (size > 2)
        {
            isPlayUiMusic = options[2] == "1" ? true : false;
        }
    }
}
/// <summary>
/// Payment summary with no JSON constructor, unlike the other models here; its values are set
/// through the properties, and its uid is a string rather than an int.
/// </summary>
public class User_payMoney
{
    public User_payMoney() { }

    /// <summary>
    /// uid
    /// </summary>
    public string uid
    {
        get;
        set;
    }

    /// <summary>
    /// 累计充值 所有都是RMB
    /// </summary>
    public int firstpay
    {
        get;
        set;
    }

    /// <summary>
    /// 本次充值
    /// </summary>
    public int thispay
    {
        get;
        set;
    }

    /// <summary>
    /// 累计总充值
    /// </summary>
    public int allpay
    {
        get;
        set;
    }

    /// <summary>
    /// 返钻石等额百分比
    /// </summary>
    public int payspar
    {
        get;
        set;
    }

    /// <summary>
    /// 领取状态0要可领取-1还不能领取1.已经领取
    /// </summary>
    public int istake
    {
        get;
        set;
    }
}
