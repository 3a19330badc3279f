/*
 * Lucky-wheel log entries are kept in two tiers, first by log type (MY or ALL) and then by pid,
 * each holding a list of User_wheel_log. InsertData takes one object or an array and routes each
 * entry by comparing its uid with the current user's and by checking its type field. After every
 * insert, each list is sorted newest first and trimmed to 30 entries for MY and 20 for ALL. Array
 * input also collects name and content summaries for type 2 and 3 entries, which are passed to
 * OnInsertData only when needAction is true; Load and LoadSpecialLog both pass false.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_LuckyGameLog : IPort
{
    /// <summary>
    /// The outer key is the log type and the inner key is pid; the lists are re-sorted and trimmed
    /// after each InsertData.
    /// </summary>
    public Dictionary<LuckGameLogType, Dictionary<int, List<User_wheel_log>>> dictLog = new Dictionary<LuckGameLogType, Dictionary<int, List<User_wheel_log>>>();

    public User_wheel_log specialLog;
    /// <summary>
    /// Receives the award summaries built from array input, and only when InsertData is called with
    /// needAction true.
    /// </summary>
    public Action<List<GetLuckyGameAwardsVo>> OnInsertData = null;
    public Port_LuckyGameLog()
    {
        // Both tiers are created up front, and GetListUserLog recreates them on demand after
        // ClearData has removed them.
        dictLog.Add(LuckGameLogType.MY, new Dictionary<int, List<User_wheel_log>>());
        dictLog.Add(LuckGameLogType.ALL, new Dictionary<int, List<User_wheel_log>>());
    }
    public void Destroy()
    {
        // After this, dictLog is null, so any later call that touches it throws.
        OnInsertData = null;
        ClearData();
        this.dictLog = null;
    }

    public void ClearData()
    {
        // Each list is emptied first, then each pid map, and finally the type keys themselves are
        // removed.
        foreach (Dictionary<int, List<User_wheel_log>> dictPid in dictLog.Values)
        {
            foreach (List<User_wheel_log> list in dictPid.Values)
            {
                if (list != null)
                {
                    list.Clear();
                }
            }
            dictPid.Clear();
        }
        dictLog.Clear();
    }

    /// <summary> 加载幸运转盘心跳协议推送的日志.</summary>
    /// <param name="data">日志数据.</param>
    public void LoadSpecialLog(JsonData data)
    {
        // Because needAction is false, OnInsertData does not fire for pushed logs.
        InsertData(data, false);
    }
    /// <summary> 加载幸运转盘的日志.</summary>
    /// <param name="data">日志数据.</param>
    /// <param name="type">Type.</param>
    public void Load(JsonData data, LuckGameLogType type = LuckGameLogType.MY)
    {
        // This also passes needAction false, and each entry's own uid and type decide which tier
        // it lands in.
        InsertData(data, false);
    }

    public void InsertData(JsonData jsonData, bool needAction = true)
    {
        // The current user's uid decides whether an entry belongs in MY.
        int uid = DataPort.user.GetUser().uid;
        int type = 0;
        int postUserID = 0;
        List<GetLuckyGameAwardsVo> _list = new List<GetLuckyGameAwardsVo>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                type = (int)jsonData[i]["type"];
                postUserID = (int)jsonData[i]["uid"];
                //自己
                if (postUserID == uid)
                {
                    // Own entries always go into MY, and own type 2 or 3 entries are also copied
                    // into ALL as a separate object. For example, an own type 1 entry goes to MY
                    // only, an own type 3 entry goes to both, another user's type 2 entry goes to
                    // ALL only, and another user's type 1 entry is dropped.
                    AddUserData(jsonData[i]);
                    if (type == 2 || type == 3)
                    {
                        AddUserData(jsonData[i], LuckGameLogType.ALL);
                        // Summary for the callback, built from the entry's name and content
                        // fields.
                        GetLuckyGameAwardsVo vo = new GetLuckyGameAwardsVo();
                        vo.name = (string)jsonData[i]["name"];
                        vo.data = (string)jsonData[i]["content"];
                        _list.Add(vo);
                    }
                }
                //非自己
                else if (type == 2 || type == 3)
                {
                    AddUserData(jsonData[i], LuckGameLogType.ALL);
                    GetLuckyGameAwardsVo vo = new GetLuckyGameAwardsVo();
                    vo.name = (string)jsonData[i]["name"];
                    vo.data = (string)jsonData[i]["content"];
                    _list.Add(vo);
                }
            }
        }
        else
        {
            // The single-object path routes entries the same way but adds nothing to _list, so a
            // callback here would receive an empty list.
            type = (int)jsonData["type"];
            postUserID = (int)jsonData["uid"];
            //自己
            if (postUserID == uid)
            {
                AddUserData(jsonData);
                if (type == 2 || type == 3)
                {
                    AddUserData(jsonData, LuckGameLogType.ALL);
                }
            }
            //非自己
            else if (type == 2 || type == 3)
            {
                AddUserData(jsonData, LuckGameLogType.ALL);
            }
        }
        // Every list is re-sorted and trimmed, not only those just touched; the pids come from
        // existing keys, so GetListUserLog adds nothing during the enumeration.
        foreach (LuckGameLogType _type in dictLog.Keys)
        {
            Dictionary<int, List<User_wheel_log>> value = dictLog[_type];
            foreach (int pid in value.Keys)
            {
                sortData(pid, _type);
            }
        }
        // Without a listener, or when needAction is false, the summaries are discarded.
        if (OnInsertData != null && needAction)
        {
            OnInsertData(_list);
        }
        else
        {
            _list.Clear();
        }
    }

    /// <summary> 添加数据到队列.</summary>
    /// <param name="jsonData">添加的数据.</param>
    /// <param name="type">日志种类.</param>
    /// <param name="inputType">1尾插 0头插.</param>
    private void AddUserData(JsonData jsonData, LuckGameLogType type = LuckGameLogType.MY, int inputType = 1)
    {
        // The pid field selects the per-project list, which is created if it is missing.
        int pid = (int)jsonData["pid"];
        List<User_wheel_log> queue = GetListUserLog(pid, type);
        User_wheel_log log = new User_wheel_log(jsonData);
        // Any inputType other than 1 inserts at the front, but sortData later reorders by time
        // anyway.
        if (inputType == 1)
        {
            queue.Add(log);
        }
        else
        {
            queue.Insert(0, log);
        }
    }


    /// <summary>
    /// 排列log队列
    /// </summary>
    /// <param name="pid"></param>
    private void sortData(int pid, LuckGameLogType type = LuckGameLogType.MY)
    {
        List<User_wheel_log> queue = GetListUserLog(pid, type);

        // Comparing y to x sorts by time in descending order; for example, times 5, 9, 7 become 9,
        // 7, 5.
        queue.Sort(delegate (User_wheel_log x, User_wheel_log y)
        {
            return y.time.CompareTo(x.time);
        });

        // The default of 30 also covers any type value other than MY and ALL.
        int num = 30;
        switch (type)
        {
            //我的日志最多保留30条
            case LuckGameLogType.MY:
                num = 30;
                break;
            //全服的日志最多保留20
            case LuckGameLogType.ALL:
                num = 20;
                break;
        }

        // Keeps the newest num entries; for example, 25 ALL entries lead to RemoveRange(20, 5),
        // which drops the 5 oldest.
        if (queue.Count > num)
        {
            int count = queue.Count;
            queue.RemoveRange(num, count - num);
        }
    }

    /// <summary> 根据玩法项目ID、日志种类获取日志队列.</summary>
    /// <param name="pid">玩法项目ID.</param>
    /// <param name="type">日志种类.</param>
    public List<User_wheel_log> GetListUserLog(int pid, LuckGameLogType type = LuckGameLogType.MY)
    {
        // Creates the tier and the pid list lazily, so the result is never null; it is the live
        // stored list, and changes to it persist.
        if (!dictLog.ContainsKey(type))
        {
            dictLog.Add(type, new Dictionary<int, List<User_wheel_log>>());
        }
        List<User_wheel_log> queue;
        if (dictLog[type].ContainsKey(pid))
        {
            queue = dictLog[type][pid];
        }
        else
        {
            dictLog[type].Add(pid, new List<User_wheel_log>());
            queue = dictLog[type][pid];
        }
        return queue;
    }
}

public class GetLuckyGameAwardsVo
{
    public string name;
    public string data;

    public GetLuckyGameAwardsVo()
    {
    }
}
