/*
 * Holds world-boss ranking data for the game client. Boss and award base tables are read lazily
 * from the local database. The ranking list, the player's own entry, battle logs and cheer logs
 * are rebuilt from server JSON by the Load methods. Each Load method ignores null input and
 * otherwise replaces its list, so an object that is not an array leaves the list empty.
 * WorldBossRank parses one ranking row, resolves names from its "friend" array and splits damage
 * into per-participant shares.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// 世界Boss各类排行
/// </summary>
public class Port_WorldBoss
{
    /// <summary>
    /// 玩家自己
    /// </summary>
    public Port_WorldBoss.WorldBossRank userWorldBossRank;
    /// <summary>
    /// 今日世界Boss
    /// </summary>
    public Base_worldboss baseWorldbossToday;

    /// <summary>
    /// 基础表 世界BossRank踩人奖励
    /// </summary>
    /// <value>The list base worldboss award.</value>
    public List<Base_worldboss_award> ListBaseWorldbossAward
    {
        // Loaded on first access with condition "1" and cached for later reads.
        get
        {
            if (listBaseWorldbossAward == null)
            {
                listBaseWorldbossAward = Singleton.Instance.DBH.SelectDB<Base_worldboss_award>("base_worldboss_award", "1");
            }
            return listBaseWorldbossAward;
        }
    }
    private List<Base_worldboss_award> listBaseWorldbossAward;

    /// <summary>
    /// 基础表 世界BossBoss列表
    /// </summary>
    /// <value>The list base worldboss.</value>
    public List<Base_worldboss> ListBaseWorldboss
    {
        get
        {
            if (listBaseWorldboss == null)
            {
                listBaseWorldboss = Singleton.Instance.DBH.SelectDB<Base_worldboss>("base_worldboss", "1");
            }
            return listBaseWorldboss;
        }
    }
    private List<Base_worldboss> listBaseWorldboss;

    public event Action onValueChanged;

    ~Port_WorldBoss()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// 不排序的排行榜列表
    /// </summary>
    public List<WorldBossRank> queueNotSort = new List<WorldBossRank>();

    /// <summary>
    /// 当日的个人排名日志
    /// </summary>
    public List<User_worldboss> queueNotSortLog = new List<User_worldboss>();

    /// <summary>
    /// Cheer log entries, replaced on every LoadInviteLog call.
    /// </summary>
    public List<User_worldboss_invite> queueNotSortInviteLog = new List<User_worldboss_invite>();

    public void LoadBossToday(int bossId)
    {
        baseWorldbossToday = ListBaseWorldboss.Find(d => d.id == bossId);
    }

    /// <summary>
    ///  拉取世界Boss排行列表
    /// </summary>
    /// <param name="jsonData">JsonData.</param>
    public void Load(JsonData jsonData)
    {
        // Null input keeps the previous list instead of clearing it.
        if (jsonData == null) return;

        queueNotSort = new List<WorldBossRank>();
        if (jsonData.IsArray)
        {
            int count = jsonData.Count;
            for (int i = 0; i < count; i++)
            {
                // Position is passed as the fallback rank, so the third row gets rank 3 when it
                // has no "rank" key.
                WorldBossRank worldBossRank = new WorldBossRank(jsonData[i], i + 1);
                queueNotSort.Add(worldBossRank);
            }
        }
    }

    /// <summary>
    /// 拉取战斗日志
    /// </summary>
    /// <param name="jsonData">JsonData.</param>
    public void LoadLog(JsonData jsonData)
    {
        if (jsonData == null) return;

        queueNotSortLog = new List<User_worldboss>();
        if (jsonData.IsArray)
        {
            int count = jsonData.Count;
            for (int i = 0; i < count; i++)
            {
                User_worldboss worldBossLog = new User_worldboss(jsonData[i]);
                // Entries whose fid equals the current user's uid are left out of the battle log.
                if (worldBossLog.fid != DataPort.user.data.uid)
                {
                    queueNotSortLog.Add(worldBossLog);
                }
            }
        }
    }

    /// <summary>
    /// 拉取助威日志
    /// </summary>
    /// <param name="jsonData">JsonData.</param>
    public void LoadInviteLog(JsonData jsonData)
    {
        if (jsonData == null) return;

        queueNotSortInviteLog = new List<User_worldboss_invite>();
        if (jsonData.IsArray)
        {
            int count = jsonData.Count;
            for (int i = 0; i < count; i++)
            {
                User_worldboss_invite worldBossLog = new User_worldboss_invite(jsonData[i]);
                queueNotSortInviteLog.Add(worldBossLog);
            }
        }
    }
    /// <summary>
    /// 拉取玩家自己的排名信息
    /// </summary>
    /// <param name="jsonData">JsonData.</param>
    public void LoadUser(JsonData jsonData)
    {
        if (jsonData == null)
        {
            // With no data, a placeholder entry for the current user is built from user data, with
            // id 1, empty fid and rankNum 666.
            userWorldBossRank = new WorldBossRank(new JsonData(), 1);
            userWorldBossRank.id = 1;
            userWorldBossRank.uid = DataPort.user.data.uid;
            userWorldBossRank.fid = string.Empty;
            userWorldBossRank.lv = DataPort.user.data.lv;
            userWorldBossRank.rankNum = 666;
            userWorldBossRank.roleId = DataPort.user.data.roleId;
            return;
        }
        userWorldBossRank = new WorldBossRank(jsonData, 1);
    }

    public class WorldBossRank
    {
        public int id;
        public int uid;
        public string fid;
        public List<string> name = new List<string>();
        public int lv;
        public int rankNum;
        public int roleId;
        public List<string> hurt = new List<string>();
        public string total = "0";//历史伤害
        public int times;
        public int invite;

        /// <summary>
        /// Every key is optional; a missing key leaves the field at its default, and rank falls
        /// back to _rankNum.
        /// </summary>
        public WorldBossRank(JsonData jsonData, int _rankNum = 1)
        {
            if (jsonData.Keys.Contains("id"))
            {
                id = int.Parse(jsonData["id"].ToString());
            }

            if (jsonData.Keys.Contains("uid"))
            {
                uid = int.Parse(jsonData["uid"].ToString());
            }

            if (jsonData.Keys.Contains("fid"))
            {
                fid = jsonData["fid"].ToString();
            }
            // Each fid element's position decides which name slot a matching friend fills.
            var numFid = fid.ToArray(',', true, true);
            name = new List<string>()
            {
                string.Empty,
                string.Empty,
                string.Empty
            };
            // Slot 0 takes the name of the friend whose uid equals this row's uid, which also sets
            // lv and roleId; any other friend whose uid equals fid element k fills slot k+1.
            if (jsonData.Keys.Contains("friend"))
            {
                var countUserFriend = jsonData["friend"].Count;
                int index, count, fidIndex;
                for (index = 0; index < countUserFriend; index++)
                {
                    if (int.Parse(jsonData["friend"][index]["uid"].ToString()) == uid)
                    {
                        name[0] = jsonData["friend"][index]["name"].ToString();
                        lv = int.Parse(jsonData["friend"][index]["lv"].ToString());
                        roleId = int.Parse(jsonData["friend"][index]["roleId"].ToString());
                    }
                    else
                    {
                        for (count = numFid.Length, fidIndex = 0; fidIndex < count; fidIndex++)
                        {
                            if (numFid[fidIndex].Equals(jsonData["friend"][index]["uid"].ToString()))
                            {
                                name[fidIndex + 1] = jsonData["friend"][index]["name"].ToString();
                            }
                        }
                    }
                }
            }
            // A "rank" key in the data wins over the position-based fallback.
            if (jsonData.Keys.Contains("rank"))
            {
                rankNum = int.Parse(jsonData["rank"].ToString());
            }
            else
            {
                rankNum = _rankNum;
            }
            if (jsonData.Keys.Contains("total"))
            {
                total = jsonData["total"].ToString();
            }
            // hurt ends as the remainder of total followed by each listed share: total "1000" with
            // hurt "300,200" gives ["500","300","200"].
            var countArr = 0;
            if (jsonData.Keys.Contains("hurt"))
            {
                var arr = jsonData["hurt"].ToString().ToArray(',', true, true);
                countArr = arr.Length;
                hurt = new List<string>();
                hurt.Add(total);
                var temp = float.Parse(total);
                for (int hurtIndex = 0; hurtIndex < countArr; hurtIndex++)
                {
                    hurt.Add(arr[hurtIndex].ToString());
                    temp -= float.Parse(arr[hurtIndex].ToString());
                }
                // F0 rounds the remainder to a whole number with no decimals.
                hurt[0] = temp.ToString("F0");
            }
            if (jsonData.Keys.Contains("times"))
            {
                times = int.Parse(jsonData["times"].ToString());
            }
            if (jsonData.Keys.Contains("invite"))
            {
                invite = int.Parse(jsonData["invite"].ToString());
            }
        }

    }

}
