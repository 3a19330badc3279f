/*
 * Keeps the player's copy records from the server and answers progress questions about them. Load
 * and AddUserCopy insert each record or update it in place, keyed by copyID, and raise
 * onValueChanged either way. keys maps each copyID to its index in queue. Nothing is ever removed
 * from queue, so those indices stay valid. The chapter checks compare the records against rows
 * read from the base_copy table through the DBH query helper.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class Port_copy
{
    ~Port_copy()
    {
        onValueChanged = null;
    }
    public Action<User_copy> onValueChanged;

    /// <summary>
    /// copyID to index in queue; written only when a new record is appended.
    /// </summary>
    Dictionary<int, int> keys = new Dictionary<int, int>();
    List<User_copy> queue = new List<User_copy>();

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserCopy(jsonData[i]);
            }
        }
        else
        {
            AddUserCopy(jsonData);
        }
    }

    private void AddUserCopy(JsonData jsonData)
    {
        // The copyID must be an int field of the JSON.
        int id = (int)jsonData["copyID"];

        if (keys.ContainsKey(id))
        {
            User_copy _uc = queue[keys[id]];
            _uc.setData(jsonData);
            if (onValueChanged != null) onValueChanged(_uc);
        }
        else
        {
            keys.Add(id, queue.Count);
            User_copy _uc = new User_copy(jsonData);
            queue.Add(_uc);
            if (onValueChanged != null) onValueChanged(_uc);
        }
    }

    public List<User_copy> GetCopyAll()
    {
        return queue;
    }

    /// <summary>
    /// Adds up starNum over records whose base data has the given part and type; records without
    /// base data are skipped.
    /// </summary>
    public int GetAllStar(int partID, int copyType)
    {
        int have = 0;
        for (int i = 0; i < queue.Count; i++)
        {
            User_copy user_copy = queue[i];
            if (user_copy.baseData != null && user_copy.baseData.part == partID && user_copy.baseData.type == copyType)
            {
                have += user_copy.starNum;
            }
        }
        return have;
    }

    /// <summary>
    /// Scans from the end of queue and returns the first record with that copyID, or null.
    /// </summary>
    public User_copy GetCopyBuyID(int _cid)
    {
        for (int i = queue.Count - 1; i >= 0; i--)
        {
            if (queue[i].copyID == _cid)
            {
                return queue[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The argument is looked up as a copyID through keys; an unknown id gives null.
    /// </summary>
    public User_copy GetSection(int section)
    {
        if (keys.ContainsKey(section))
        {
            return queue[keys[section]];
        }
        return null;
    }

    //遍历副本对应的关卡列表，并移除重复怪物
    public List<FightEnemy> GetEnemysInCopy(Base_copy data)
    {
        List<FightEnemy> enemys = new List<FightEnemy>();
        List<FightEnemy> bossList = new List<FightEnemy>();

        // Only the first fight's waves are read. Enemies are kept once per eid, in the order first
        // seen, and bosses go to a separate list appended at the end. For example, waves [A,
        // B(boss)] and [A, C] give A, C, B.
        foreach (var waves in data.fData.jData.listFights[0].listWave)
        {
            foreach (var enemy in waves.listEnemy)
            {
                if (enemy.boss)
                {
                    bool isrep = false;
                    for (int i = 0; i < bossList.Count; i++)
                    {
                        if (bossList[i].eid == enemy.eid)
                        {
                            isrep = true;
                            // Setting i past the list length ends the duplicate search early.
                            i = 10000;
                        }
                    }
                    if (!isrep)
                    {
                        bossList.Add(enemy);
                    }
                    
                }
                else
                {
                    bool isrep = false;
                    for (int i = 0; i < enemys.Count; i++)
                    {
                        if (enemys[i].eid == enemy.eid)
                        {
                            isrep = true;
                            i = 10000;
                        }
                    }
                    if (!isrep)
                    {
                        enemys.Add(enemy);
                    }
                }
            }
        }
        if (bossList.Count > 0)
        {
            enemys.AddRange(bossList);
        }
        return enemys;
    }

    public void OpenQuickCopy(string cid)
    {
    }

    public void GoFightApi(int cid, Action<JsonData> cb)
    {
        JsonData _chat = new LitJson.JsonData();
        _chat["cid"] = cid;
        SocketController.api("Copy.goFight", _chat, cb, true);
    }

    //判断副本是否开启
    public bool isOpenCopyID(int cid)
    {
        for (int i = 0; i < queue.Count; ++i)
        {
            if (queue[i].copyID == cid)
            {
                return true;
            }
        }
        return false;
    }

    //判断章节是否开启
    public bool isOpenChapterID(int cid, int copyType = 1)
    {
        for (int i = 0; i < queue.Count; ++i)
        {
            if (queue[i].chapter == cid && queue[i].copyType == copyType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false when the base table has more copies for this chapter than the player has
    /// records for. When the counts are equal, every matching record must have isPass set to a
    /// non-zero value. When the player holds more records than the table has rows, the result is
    /// true.
    /// </summary>
    public bool isPassChapterID(int chapter, int copyType = 1)
    {
        List<Base_copy> baseCopys = Singleton.Instance.DBH.SelectDB<Base_copy>("base_copy", "part=" + chapter + " and type=" + copyType, string.Empty);
        List<User_copy> userCopys = queue.FindAll((p) => { return p.chapter == chapter && p.copyType == copyType; });
        if (userCopys == null)
        {
            return false;
        }
        if (baseCopys.Count > userCopys.Count)
        {
            return false;
        }
        if (baseCopys.Count == userCopys.Count)
        {
            for (int i = 0; i < queue.Count; ++i)
            {
                if (queue[i].chapter == chapter && queue[i].copyType == copyType && queue[i].isPass == 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Picks the record with the highest chapter and, within that chapter, the highest base pass.
    /// When isComplete is true, only records with isPass 1 are considered. On a tie the earlier
    /// record in queue is kept. Returns null when nothing matches.
    /// </summary>
    public User_copy getLastCopy(int copyType, bool isComplete = false)
    {
        User_copy last = null;
        for (int i = 0; i < queue.Count; ++i)
        {
            if (queue[i].copyType != copyType)
            {
                continue;
            }
            if (isComplete && queue[i].isPass != 1)
            {
                continue;
            }
            if (last == null || last.chapter < queue[i].chapter || (last.chapter == queue[i].chapter && last.baseData.pass < queue[i].baseData.pass))
            {
                last = queue[i];
            }
        }
        return last;
    }

    /// <summary>
    /// Reads the base row with the highest pass for the chapter and type. Returns true when any
    /// record of that chapter and type has isPass 1 and a base pass at least that high.
    /// </summary>
    public bool isPassAll(int chapter, int type)
    {
        Base_copy _bd = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("base_copy", "part=" + chapter + " and type=" + type + " order by pass desc");
        for (int i = queue.Count - 1; i >= 0; i--)
        {
            if (queue[i].chapter == chapter && queue[i].copyType == type && queue[i].isPass == 1 && queue[i].baseData.pass >= _bd.pass)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 用于判断是否是副本的换地图屏障边缘点
    /// </summary>
    /// <returns><c>true</c>, if last in part was ised, <c>false</c> otherwise.</returns>
    /// <param name="cid">Cid.</param>
    public bool IsLastInPart(int cid)
    {
        // True when the copy has no next copy (nextPass is 0) or when its next copy lies in a
        // different part.
        Base_copy _bd = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + cid);
        if (_bd.nextPass == 0)
        {
            return true;
        }
        Base_copy _bd1 = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + _bd.nextPass);
        if (_bd1.part != _bd.part)
        {
            return true;
        }
        return false;
    }
}
