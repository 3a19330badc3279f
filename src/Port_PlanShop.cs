/*
 * Holds limited-time shop data for play projects: a base table sorted by type and then id, and
 * user records grouped by pid and then by the record's id field. LoadActivityShop merges records,
 * updating an existing id in place through SetData or storing a new User_planShop.
 * GetDictUserPlanShop creates an empty group for an unknown pid, so group lookups never return
 * null but do leave empty entries behind. GetUserShop searches a group by the aid property rather
 * than the dictionary key. Destroy clears both stores and detaches baseData from each record.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_PlanShop : IPort {
    public Action<User_planShop> onValueChanged = null;
    /// <summary>
    /// 活动商店入库数据
    /// </summary>
    public List<Base_planShop> baseActShop = new List<Base_planShop>();

    /// <summary>
    /// The outer key is pid, and the inner key is the record's "id" field.
    /// </summary>
    private Dictionary<int, Dictionary<int, User_planShop>> dicUserActShop = new Dictionary<int, Dictionary<int, User_planShop>>();
    public Port_PlanShop() {
    }

    /// <summary> 载入玩法项目的限时商店数据.</summary>
    /// <param name="jsonData">Json data.</param>
    public void LoadActivityShop(JsonData jsonData) {
        if (jsonData.IsArray) {
            for (int i = 0; i < jsonData.Count; i++) {
                AddUserActShop(jsonData[i]);
            }
        } else {
            AddUserActShop(jsonData);
        }
    }

    /// <summary> 根据某个玩法项目ID，获取限时交易项目队列.</summary>
    /// <returns>The user shop.</returns>
    /// <param name="pid">Pid.</param>
    public Dictionary<int, User_planShop> GetDictUserPlanShop(int pid) {
        // Reading an unknown pid adds an empty group as a side effect.
        if (!dicUserActShop.ContainsKey(pid)) {
            dicUserActShop.Add(pid, new Dictionary<int, User_planShop>());
        }
        Dictionary<int, User_planShop> dicShop = dicUserActShop[pid];
        return dicShop;
    }

    public void LoadShopBase(JsonData jsonData) {
        // A new list is assigned rather than the old one being cleared, so a reference taken
        // earlier keeps the old contents; input that is not an array leaves the table empty.
        baseActShop = new List<Base_planShop>();
        if (jsonData.IsArray) {
            for (int i = 0; i < jsonData.Count; i++) {
                baseActShop.Add(new Base_planShop(jsonData[i]));
            }
        }
        // Entries are ordered by type, then id; for example, (type 2, id 1), (type 1, id 5), (type
        // 1, id 3) become (1, 3), (1, 5), (2, 1).
        baseActShop.Sort(delegate (Base_planShop a, Base_planShop b) {
            int result = a.type.CompareTo(b.type);
            if (result == 0)
                result = a.id.CompareTo(b.id);
            return result;
        });
    }

    private List<Base_planShop> listData {
        get {
            return baseActShop;
        }
    }

    private void AddUserActShop(JsonData jsonData) {
        // The stored key comes from "id", while GetUserShop matches on the record's aid property.
        int _aid = (int)jsonData["id"];
        int _pid = (int)jsonData["pid"];
        Dictionary<int, User_planShop> dicShop = GetDictUserPlanShop(_pid);
        if (dicShop.ContainsKey(_aid)) {
            User_planShop planshop = dicShop[_aid];
            planshop.SetData(jsonData);
        } else {
            User_planShop planshop = new User_planShop(jsonData);
            dicShop[_aid] = planshop;
        }
    }


    /// <summary>
    /// 根据玩法ID和限时兑换商店ID，获取数据库数据
    /// </summary>
    /// <returns>The user shop.</returns>
    /// <param name="pid">Pid.</param>
    /// <param name="aid">Aid.</param>
    public User_planShop GetUserShop(int pid, int aid) {
        Dictionary<int, User_planShop> dicShop = GetDictUserPlanShop(pid);
        // This is a linear scan that returns the first record whose aid matches, or null if none
        // does.
        foreach (KeyValuePair<int, User_planShop> item in dicShop) {
            if (item.Value.aid == aid) {
                return item.Value;
            }
        }
        return null;
    }

    public void Destroy() {
        baseActShop.Clear();

        foreach (Dictionary<int, User_planShop> temp in dicUserActShop.Values) {
            foreach (User_planShop item in temp.Values) {
                // Each record's baseData reference is released before the groups are emptied.
                item.baseData = null;
            }
            temp.Clear();
        }
        dicUserActShop.Clear();
    }

    public long changeTimer(string timer) {
        // The input must match the exact pattern "yyyy-MM-dd HH:mm:ss", with surrounding
        // whitespace allowed; otherwise ParseExact throws a FormatException.
        DateTime dateTime = DateTime.ParseExact(timer, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
        long tempTime = Func.ConvertDateTime2Long(dateTime);
        return tempTime;
    }
}
