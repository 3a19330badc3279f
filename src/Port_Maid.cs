/*
 * Keeps the player's cats, snatch logs, travel records and friend cats as lists filled from JSON
 * payloads, updating records whose id is already known and appending the rest. Player cats also
 * feed a separate last-seen-level map that raises a pet keyword on changes, and `onValueChanged`
 * fires after every record. Property totals are built from "base_maid_exp" table rows whose mid
 * matches a cat and whose level is at or below it, then summed into role and pet Property objects.
 * A player result is cached in `selfPro`, and `AddUserData` clears that cache. `getAward` parses
 * comma-separated award strings into gold, gift and item counts.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Player's cats, keyed by id into queue through keys; keys stores the list index, so entries are
/// never removed or reordered.
/// </summary>
public class Port_Maid
{
    /// <summary>
    /// Invoked with null after each record `AddUserData` handles, so loading an array of N cats
    /// fires it N times, and listeners get nothing telling them which cat changed.
    /// </summary>
    public Action<User_maid> onValueChanged = null;
    /// <summary>
    /// Filled on first read of `ListBaseMaidExp` and then reused for the life of the instance.
    /// </summary>
    private List<Base_maidExp> _listBaseMaidExp = null;
    private Dictionary<int, int> keys = new Dictionary<int, int>();
    private List<User_maid> queue = new List<User_maid>();
    /// <summary>
    /// Cached pair of role and pet totals for the player, written by `GetMaidProperty` only when
    /// IsPlayer is true.
    /// </summary>
    private Property[] selfPro;
    /// <summary>
    /// Number of 7200-second trips in a full outing, used by `getNumTravel`.
    /// </summary>
    public int travelMaxNum = 6;

    public Port_Maid()
    {
    }

    /// <summary>
    /// Static, so every instance shares it; `Load` and `UpdatePerminentProperty` clear it and the
    /// `maidProperty` getter refills it.
    /// </summary>
    private static Property _maidProperty = null;

    ~Port_Maid()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// 载入数据
    /// </summary>
    /// <param name="jsonData"></param>
    public void Load(JsonData jsonData)
    {
        // Clears the cached total so the next maidProperty read rebuilds it.
        _maidProperty = null;
        // An array payload is merged element by element; any other payload is treated as a single
        // cat record.
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserData(jsonData[i]);
            }
        }
        else
        {
            AddUserData(jsonData);
        }
    }

    private void AddUserData(JsonData jsonData)
    {
        // The id is the merge key: a known id updates the existing User_maid in place, and an
        // unknown id appends a new one.
        int id = (int)jsonData["id"];
        User_maid data;

        if (keys.ContainsKey(id))
        {
            data = queue[keys[id]];
            data.setData(jsonData);
            // An update drops the cached player property array so GetMaidProperty recomputes it;
            // new cats clear it too.
            selfPro = null;
        }
        else
        {
            selfPro = null;
            // The index is taken before the Add, so it is the new item's position; with 3 cats
            // already queued, the new id maps to 3.
            keys.Add(id, queue.Count);
            queue.Add(data = new User_maid(jsonData));
        }

        // Runs for both new and updated cats, so the keyword is added when a cat first appears and
        // again on each later level change.
        if (IsChangeMaid(data))
        {
            DataPort.pet.AddKeyWord("maid", 1);
        }

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }
    /// <summary>
    /// Last level seen per cat id, written only by `IsChangeMaid` and kept apart from `keys` and
    /// `queue`.
    /// </summary>
    Dictionary<int, int> dicChange = new Dictionary<int, int>();
    /// <summary>
    /// Returns true for a first-seen id or a level change, recording the new level; the same level
    /// repeated returns false.
    /// </summary>
    private bool IsChangeMaid(User_maid um)
    {
        if (!dicChange.ContainsKey(um.id))
        {
            dicChange.Add(um.id, um.lv);
            return true;
        }
        else
        {
            int change = um.lv;
            int tempValue = dicChange[um.id];
            if (tempValue != change)
            {
                dicChange[um.id] = change;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取数据所有
    /// </summary>
    public List<User_maid> GetDataAll()
    {
        // Sorts a copy because reordering `queue` would invalidate the indices stored in `keys`.
        List<User_maid> list = new List<User_maid>();
        for (int i = 0; i < queue.Count; i++) list.Add(queue[i]);

        // Ascending by id; equal ids keep no guaranteed order.
        list.Sort(delegate (User_maid a, User_maid b)
        {
            if (a.id > b.id)
                return 1;
            else if (a.id < b.id)
                return -1;

            return 0;
        });

        return list;
    }

    /// <summary>
    /// Matches on `baseData.id` rather than the cat's own id, returning the first match in load
    /// order or null.
    /// </summary>
    public User_maid GetDataBuyBaseID(int id)
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (id == queue[i].baseData.id)
            {
                return queue[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取当前自己出战的猫
    /// </summary>
    public User_maid GetCurrMaid()
    {
        // First cat in load order with train set, or null when no cat is training.
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].train == true)
            {
                return queue[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取当前外出的猫，没有则获取出战的猫
    /// </summary>
    public User_maid GetOutMaid()
    {
        // First pass prefers any cat with a positive ET; only when none has one does the second
        // pass fall back to the training cat.
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].ET > 0)
            {
                return queue[i];
            }
        }

        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].train == true)
            {
                return queue[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the owned cat whose mid matches the training cat's nextid, else the training cat,
    /// else the first cat, else null.
    /// </summary>
    public User_maid GetBestNew()
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].train == true)
            {
                if (queue[i].baseData.nextid != 0)
                {
                    // Scans from the end, so if several owned cats share the wanted mid, the most
                    // recently added one is returned.
                    for (int j = queue.Count - 1; j >= 0; j--)
                    {
                        if (queue[j].mid == queue[i].baseData.nextid)
                        {
                            return queue[j];
                        }
                    }
                }
                // Reached when `nextid` is 0 or no owned cat has that mid.
                return queue[i];
            }
        }
        // No cat is training, so the first loaded cat is used.
        if(queue.Count>0)
        {
            return queue[0];
        }
        return null;
    }


    public List<Base_maidExp> ListBaseMaidExp
    {
        get
        {
            // Queried once with empty strings for both extra arguments and cached in
            // `_listBaseMaidExp`.
            if (_listBaseMaidExp == null)
            {
                _listBaseMaidExp = Singleton.Instance.DBH.SelectDB<Base_maidExp>("base_maid_exp", string.Empty, string.Empty);
            }
            return _listBaseMaidExp;
        }
    }

    /// <summary>
    /// 按照所有猫和对应属性
    /// </summary>
    /// <param name="list"></param>
    public List<Base_maidExp> getAllProp(List<User_maid> list)
    {
        List<Base_maidExp> result = null;
        string str = string.Empty;
        // An empty list matches neither branch and returns null, not an empty list;
        // `GetMaidProperty` checks for that null.
        if (list.Count == 1)
        {
            // A cat with mid M at level 3 gets every row for M at levels 1 to 3, with no duplicate
            // check needed for a single cat.
            result = ListBaseMaidExp.FindAll(d => d.mid == list[0].mid && d.lv <= list[0].lv);
        }
        else if (list.Count > 1)
        {
            result = new List<Base_maidExp>();
            for (int i = 0; i < list.Count; i++)
            {
                List<Base_maidExp> listSingle = ListBaseMaidExp.FindAll(d => d.mid == list[i].mid && d.lv <= list[i].lv);
                if (listSingle != null && listSingle.Count > 0)
                {
                    for (int j = 0; j < listSingle.Count; j++)
                    {
                        // Rows are deduplicated by row id, so two cats of the same mid at levels 2
                        // and 4 contribute each row up to level 4 once.
                        if (result.Find(d => d.id == listSingle[j].id) == null)
                        {
                            result.Add(listSingle[j]);
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the role total at index 0 and the pet total at index 1.
    /// </summary>
    public Property[] GetMaidProperty(List<User_maid> listMaid, bool IsPlayer)
    {
        // The cache is only read and written for the player, so other lists are always recomputed.
        if (selfPro != null && IsPlayer)
        {
            return selfPro;
        }
        Property maidRolePro = new Property();
        Property maidPetPro = new Property();
        Property temp;
        // Rows come from the global `DataPort.maid` instance, not necessarily this one.
        List<Base_maidExp> listMaidExp = DataPort.maid.getAllProp(listMaid);
        if (listMaidExp != null)
        {
            // Each row's `proRole` and `proPet` JSON is parsed into its own Property and added to
            // the matching total; null or empty strings add nothing.
            foreach (Base_maidExp item in listMaidExp)
            {
                if (item.proRole != null && !item.proRole.Equals(string.Empty))
                {
                    temp = new Property();
                    temp.InitValueFromJson(item.proRole, string.Empty, false, false);
                    maidRolePro += temp;
                }
                if (item.proPet != null && !item.proPet.Equals(string.Empty))
                {
                    temp = new Property();
                    temp.InitValueFromJson(item.proPet, string.Empty, false, false);
                    maidPetPro += temp;
                }
            }
        }
        Property[] result = { maidRolePro, maidPetPro };
        // The cached array is the same one returned, so callers of the player path share its two
        // Property objects.
        if (IsPlayer)
            selfPro = result;
        return result;
    }

    public Property maidProperty
    {
        get
        {
            // Without a global maid port, each call gets a new empty Property that is not cached.
            if (DataPort.maid == null)
            {
                return new Property();
            }
            // Rebuilt only after `Load` or `UpdatePerminentProperty` has cleared the shared field.
            if (_maidProperty == null)
            {
                _maidProperty = new Property();
                List<Base_maidExp> listMaidExp = DataPort.maid.getAllProp(queue);
            }
            return _maidProperty;
        }
    }
    /// <summary>
    /// Static, so this clears the cache that every instance shares.
    /// </summary>
    public static void UpdatePerminentProperty()
    {
        _maidProperty = null;
    }
    /// <summary>
    /// 获取猫抓捕奖励的数值
    /// </summary>
    /// <param name="award"></param>
    /// <returns></returns>
    public string[] getAward(string award)
    {
        //1,500,95:gold,20:gift_29|gift_31|gift_33
        //1,1000,1:gold,16:gift_6,17:gift_7,

        //索引0-金币 索引1-爱心 2-个数 3--道具字符串
        string[] resultString = StringExtensions.ToArray(award, ',', true, true);
        // These become result indices 0 to 3: gold, gift count, item count and the raw third part.
        int resultGold = 0;
        int resultIcon = 0;
        int resultAward1 = 0;
        string ResultName = string.Empty;
        // With exactly three parts, a third part without pipes counts as one item.
        if (resultString.Length == 3)
        {
            if (StringExtensions.ToArray(resultString[2], '|', true, true).Length == 1)
            {
                resultAward1 = 1;
            }
            ResultName = resultString[2];
        }
        for (int i = 0; i < resultString.Length; i++)
        {
            // A part holding several pipe-separated items adds their count;
            // "20:gift_29|gift_31|gift_33" splits into three pieces and adds 3.
            string[] tempAward = StringExtensions.ToArray(resultString[i], '|', true, true);
            if (tempAward.Length > 1)
            {
                resultAward1 += tempAward.Length;
            }
            else
            {
                // The text before the first colon is the key that is checked, and the text after
                // it is converted to an int.
                string[] award1 = StringExtensions.ToArray(resultString[i], ':', true, true);
                // Only plain "gold" or "gift" prefixes with no underscore are summed; "gift_6" is
                // skipped here.
                string[] tt = StringExtensions.ToArray(award1[0], '_', true, true);
                if (tt.Length == 1)
                {
                    if (tt[0].Equals("gold"))
                    {
                        resultGold += Convert.ToInt32(award1[1]);
                    }
                    else if (tt[0].Equals("gift"))
                    {
                        resultIcon += Convert.ToInt32(award1[1]);
                    }
                }
            }
        }
        // Each count is returned as a string, alongside the raw third part or an empty string.
        return new string[] { resultGold.ToString(), resultIcon.ToString(), resultAward1.ToString(), ResultName };
    }

    /// <summary>
    /// Snatch logs merge across loads, and `LoadLog` sorts and trims them.
    /// </summary>
    private List<User_maidSnatchLog> queueLog = new List<User_maidSnatchLog>();
    public void LoadLog(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserDataLog(jsonData[i]);
            }
        }
        else
        {
            AddUserDataLog(jsonData);
        }
        // Newest first by id, then capped at 50 entries.
        queueLog.Sort(delegate (User_maidSnatchLog a, User_maidSnatchLog b)
        {
            if (a.id > b.id)
                return -1;
            else if (a.id < b.id)
                return 1;

            return 0;
        });


        // Runs after the descending sort, so the entries removed are the ones with the lowest ids.
        if (queueLog.Count > 50)
        {
            queueLog.RemoveRange(50, queueLog.Count - 50);
        }
    }

    private void AddUserDataLog(JsonData jsonData)
    {
        bool find = false;
        int id = (int)jsonData["id"];

        // Setting j to i ends the loop after the first match; duplicate ids are updated in place.
        for (int i = queueLog.Count, j = 0; j < i; j++)
        {
            if (queueLog[j].id == id)
            {
                find = true;
                User_maidSnatchLog data = queueLog[j];
                data.setData(jsonData);
                j = i;
            }
        }

        if (!find) queueLog.Add(new User_maidSnatchLog(jsonData));
    }

    /// <summary>
    /// 获取数据所有
    /// </summary>
    public List<User_maidSnatchLog> GetDataAllLog()
    {
        return queueLog;
    }
    //=============================================出游================================================
    private List<User_maidTravel> queueTravel = new List<User_maidTravel>();
    /// <summary>
    /// 出游数据
    /// </summary>
    /// <param name="jsonData"></param>
    public void LoadTravel(JsonData jsonData)
    {
        // Travel is replaced wholesale on each load, unlike snatch logs which merge.
        queueTravel.Clear();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserDataTravel(jsonData[i]);
            }
        }
        else
        {
            AddUserDataTravel(jsonData);
        }

        // Sorted by descending id, which decides which record `getOneSmallTravel` returns when num
        // values tie.
        queueTravel.Sort(delegate (User_maidTravel a, User_maidTravel b)
        {
            if (a.id > b.id)
                return -1;
            else if (a.id < b.id)
                return 1;

            return 0;
        });
    }
    /// <summary>
    /// Removes only the first record with a matching id; an unknown id leaves the list unchanged.
    /// </summary>
    public void deleteTravel(JsonData jsonData)
    {
        int id = (int)jsonData["id"];

        for (int i = 0; i < queueTravel.Count; i++)
        {
            if (queueTravel[i].id == id)
            {
                queueTravel.RemoveAt(i);
                break;
            }
        }
    }

    private void AddUserDataTravel(JsonData jsonData)
    {
        bool find = false;
        int id = (int)jsonData["id"];

        // Because `LoadTravel` clears the list first, a match here can only be a repeated id
        // within the same payload.
        for (int i = queueTravel.Count, j = 0; j < i; j++)
        {
            if (queueTravel[j].id == id)
            {
                find = true;
                User_maidTravel data = queueTravel[j];
                data.setData(jsonData);
                j = i;
            }
        }

        if (!find) queueTravel.Add(new User_maidTravel(jsonData));
    }
    /// <summary>
    /// 获取最早完成的数据
    /// </summary>
    /// <returns></returns>
    public User_maidTravel getOneSmallTravel()
    {
        // Picks the lowest num; ties keep the earliest in the id-descending order.
        if (queueTravel.Count == 0) return null;
        int num = queueTravel[0].num;
        int currIndex = 0;
        for (int i = 0; i < queueTravel.Count; i++)
        {
            if (queueTravel[i].num < num)
            {
                currIndex = i;
                num = queueTravel[i].num;
            }

        }
        return queueTravel[currIndex];
    }

    /// <summary>
    /// Counts travel records whose num is at or below currNum; an empty list gives 0.
    /// </summary>
    public int getNumTravelOver(int currNum)
    {
        int result = 0;
        for (int i = 0; i < queueTravel.Count; i++)
        {
            if (queueTravel[i].num <= currNum)
            {
                result++;
            }
        }
        return result;
    }

    public int getNumTravel(User_maid vo)
    {
        // The formula uses `DataPort.maid.travelMaxNum`, but the expired branch uses this
        // instance's `travelMaxNum`.
        List<User_maidTravel> listTravel = DataPort.maid.GetDataAllTravel();
        // Each trip is 7200 seconds. Example: max 6, 9000 seconds left gives (43200 - 9000) / 7200
        // = 4 trips done.
        int time = vo.ET - Singleton.Instance.curServerTime;
        int hour = 7200;
        int numTravel = 0;
        // If ET has passed, the full trip count is reported only when some travel record exists,
        // and 0 otherwise.
        if (time > 0)
        {
            numTravel = (hour * DataPort.maid.travelMaxNum - time) / hour;
        }
        else if (listTravel.Count > 0)
        {
            numTravel = travelMaxNum;
        }
        return numTravel;
    }

    /// <summary>
    /// 获取数据所有
    /// </summary>
    public List<User_maidTravel> GetDataAllTravel()
    {

        // Returns the live list, so anything a caller changes persists until the next
        // `LoadTravel`.
        return queueTravel;
    }
    //=============================================出游================================================
    //=============================================指定好友================================================
    private List<User_maid> queueFriend = new List<User_maid>();
    public void LoadFriend(JsonData jsonData)
    {
        // Friend cats are replaced wholesale on each load.
        queueFriend.Clear();

        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserDataFriend(jsonData[i]);
            }
        }
        else
        {
            AddUserDataFriend(jsonData);
        }
    }

    public void AddUserDataFriend(JsonData jsonData)
    {
        bool find = false;
        int id = (int)jsonData["id"];

        // Same in-place merge as the log and travel lists; `LoadFriend` clears first, so only
        // repeats within one payload match.
        for (int i = queueFriend.Count, j = 0; j < i; j++)
        {
            if (queueFriend[j].id == id)
            {
                find = true;
                User_maid data = queueFriend[j];
                data.setData(jsonData);
                j = i;
            }
        }

        if (!find) queueFriend.Add(new User_maid(jsonData));
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public List<User_maid> getAllFirend()
    {
        return queueFriend;
    }
    //=============================================指定好友================================================

    //获取所有图鉴数据
    public List<User_maid> getAllUserMaids()
    {
        // Returns the live list rather than a copy, so sorting or removing items here would break
        // the indices held in `keys`.
        return this.queue;
    }

    /// <summary>
    /// 返回至少有一个已抓到的猫
    /// 用于统计
    /// </summary>
    /// <returns></returns>
    public bool IsHasLeastOneMaid()
    {
        List<User_maid> list = GetDataAll();
        // A level above 0 counts as caught; the sorted copy does not change the answer, only the
        // scan order.
        int index = list.FindIndex(d => d.lv > 0);
        return index != -1;
    }

    /// <summary>
    /// 是否含有未满级的猫
    /// </summary>
    /// <returns></returns>
    public bool IsHasLeasetOneCanLvUpMaid()
    {
        List<User_maid> list = GetDataAll();
        // Counts a cat as upgradable when its base max level is above its current level.
        int index = list.FindIndex(d => d.baseData.max > d.lv);
        return index != -1;
    }
}
