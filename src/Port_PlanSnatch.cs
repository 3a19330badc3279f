/*
 * Holds snatch stage records grouped by pid and then snid, plus one User_snatch record. Load
 * upserts records and then fires onValueChanged with null as a general change signal. GetDataAll
 * rebuilds a flat list from the grouped records on each call and returns the same list instance
 * every time. GetDataBuyID returns null for missing ids, while GetSection indexes the dictionaries
 * directly and throws when the pid or section is absent. Destroy sets queue to null, so GetDataAll
 * returns null afterwards.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_PlanSnatch : IPort {
    public Action<User_Plan_Snatch> onValueChanged = null;
    /// <summary>
    /// Snatch stages keyed by pid, then snid; queue is refilled from keys by GetDataAll.
    /// </summary>
    private Dictionary<int, Dictionary<int, User_Plan_Snatch>> keys = new Dictionary<int, Dictionary<int, User_Plan_Snatch>>();
    private List<User_Plan_Snatch> queue = new List<User_Plan_Snatch>();

    public User_snatch userSnatch;
    public Port_PlanSnatch() {
    }
    /// <summary>
    /// The finalizer only drops the callback.
    /// </summary>
    ~Port_PlanSnatch() {
        onValueChanged = null;
    }

    /// <summary>
    /// 载入数据
    /// </summary>
    /// <param name="jsonData"></param>
    public void Load(JsonData jsonData) {
        if (jsonData.IsArray) {
            for (int i = 0; i < jsonData.Count; i++) {
                AddUserData(jsonData[i]);
            }
        } else {
            AddUserData(jsonData);
        }

        if (onValueChanged != null) {
            onValueChanged(null);
        }
    }

    public void LoadUserSnatch(JsonData jd) {
        // Null input is ignored and leaves any existing userSnatch unchanged.
        if (jd == null) {
            return;
        }
        // Created once and then updated in place on later calls.
        if (userSnatch == null) {
            userSnatch = new User_snatch();
        }
        userSnatch.SetData(jd);
    }

    private void AddUserData(JsonData jsonData) {
        int pid = (int)jsonData["pid"];
        int snid = (int)jsonData["snid"];
        // An existing pid and snid pair is updated in place; otherwise a new record is added,
        // creating the pid group first if needed.
        if (keys.ContainsKey(pid)) {
            Dictionary<int, User_Plan_Snatch> dicPlanShop = keys[pid];
            if (dicPlanShop.ContainsKey(snid)) {
                User_Plan_Snatch data = dicPlanShop[snid];
                data.SetData(jsonData);
            } else {
                keys[pid].Add(snid, new User_Plan_Snatch(jsonData));
            }
        } else {
            keys.Add(pid, new Dictionary<int, User_Plan_Snatch>());
            keys[pid].Add(snid, new User_Plan_Snatch(jsonData));
        }
    }

    /// <summary>
    /// 获取数据所有
    /// </summary>
    public List<User_Plan_Snatch> GetDataAll() {
        if (queue != null) {
            // The same list is cleared and refilled, so any caller holding an earlier result sees
            // it change; the order follows dictionary enumeration.
            queue.Clear();
            foreach (Dictionary<int, User_Plan_Snatch> item in keys.Values) {
                queue.AddRange(item.Values);
            }
        }
        return queue;
    }/// <summary>
     /// 获取指定ID数据
     /// </summary>
     /// <param name="_id">_id.</param>
    public User_Plan_Snatch GetDataBuyID(int pid, int _id) {
        if (keys.ContainsKey(pid)) {
            Dictionary<int, User_Plan_Snatch> dicPlanShop = keys[pid];
            if (dicPlanShop.ContainsKey(_id)) {
                return dicPlanShop[_id];
            }
        }
        return null;
    }

    public User_Plan_Snatch GetSection(int pid, int section) {
        // Throws KeyNotFoundException when either key is missing, unlike GetDataBuyID.
        return keys[pid][section];
    }

    public void Destroy() {
        queue.Clear();
        queue = null;
        foreach (Dictionary<int, User_Plan_Snatch> item in keys.Values) {
            item.Clear();
        }
        keys.Clear();
        userSnatch = null;
    }

}
