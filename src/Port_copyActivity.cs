/*
 * Keeps activity copy records and chapter unlock records from the server, each in its own list
 * with its own id index. Load and LoadNum insert a record or update it in place and then raise
 * onValueChanged or onValueChangedNum. Records are never removed, so each dictionary index keeps
 * pointing at the same list slot. The query methods scan these lists, and GoFightApi sends a fight
 * request for a copy id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class Port_copyActivity
{
    ~Port_copyActivity()
    {
        onValueChanged = null;
    }
    public Action<User_copyActivity> onValueChanged;
    public Action<User_copyActNum> onValueChangedNum;

    /// <summary>
    /// copyID to index in queue, added only on append.
    /// </summary>
    Dictionary<int, int> keys = new Dictionary<int, int>();
    List<User_copyActivity> queue = new List<User_copyActivity>();
    //活动章节解锁
    Dictionary<int, int> keysNum = new Dictionary<int, int>();
    List<User_copyActNum> queueNum = new List<User_copyActNum>();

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
        int id = (int)jsonData["copyID"];

        if (keys.ContainsKey(id))
        {
            User_copyActivity _uc = queue[keys[id]];
            _uc.setData(jsonData);
            if (onValueChanged != null) onValueChanged(_uc);
        }
        else
        {
            keys.Add(id, queue.Count);
            User_copyActivity _uc = new User_copyActivity(jsonData);
            queue.Add(_uc);
            if (onValueChanged != null) onValueChanged(_uc);
        }
    }

    public List<User_copyActivity> GetCopyAll()
    {
        return queue;
    }

    //获取最大的副本
    public User_copyActivity GetCopyLast()
    {
        // 刚连上服务器就return null
        if (queue.Count == 0)
            return null;
        // Scans backwards with a strict greater-than, so among equal maximum pass values the
        // record with the highest index wins. If no pass is above zero, the first record is
        // returned.
        int maxC = 0;
        int maxI = 0;
        for (int i = queue.Count - 1; i >= 0; i--)
        {
            if (queue[i].baseData.pass > maxC)
            {
                maxI = i;
                maxC = queue[i].baseData.pass;
            }
        }
        return queue[maxI];
    }

    public User_copyActivity GetCopyBuyID(int _cid)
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
    /// Returns every record in that chapter, in reverse queue order; the list is empty when none
    /// match.
    /// </summary>
    public List<User_copyActivity> GetCopyBuyChapterID(int _cid)
    {
        List<User_copyActivity> _temp = new List<User_copyActivity>();
        for (int i = queue.Count - 1; i >= 0; i--)
        {
            if (queue[i].chapter == _cid)
            {
                _temp.Add(queue[i]);
            }
        }
        return _temp;
    }

    /// <summary>
    /// The argument is looked up as a copyID through keysNum's counterpart keys; an unknown id
    /// gives null.
    /// </summary>
    public User_copyActivity GetSection(int section)
    {
        if (keys.ContainsKey(section))
        {
            return queue[keys[section]];
        }
        return null;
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
    public bool isOpenChapterID(int cid)
    {
        for (int i = 0; i < queue.Count; ++i)
        {
            if (queue[i].chapter == cid)
            {
                return true;
            }
        }

        return false;
    }

    //遍历副本对应的关卡列表，并移除重复怪物
    public List<FightEnemy> GetEnemysInCopy(Base_copyActivity data)
    {
        List<FightEnemy> enemys = new List<FightEnemy>();
        List<FightEnemy> bossList = new List<FightEnemy>();

        // Same de-duplication as the main copy port: only the first fight is read, each eid is
        // kept once in first-seen order, and bosses are appended after regular enemies.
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

    #region 活动章节解锁
    public void LoadNum(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserCopyNum(jsonData[i]);
            }
        }
        else
        {
            AddUserCopyNum(jsonData);
        }
    }

    private void AddUserCopyNum(JsonData jsonData)
    {
        // Unlock records are keyed by their "id" field, not by copyID.
        int id = (int)jsonData["id"];

        if (keysNum.ContainsKey(id))
        {
            User_copyActNum _uc = queueNum[keysNum[id]];
            _uc.setData(jsonData);
            if (onValueChangedNum != null) onValueChangedNum(_uc);
        }
        else
        {
            keysNum.Add(id, queueNum.Count);
            User_copyActNum _uc = new User_copyActNum(jsonData);
            queueNum.Add(_uc);
            if (onValueChangedNum != null) onValueChangedNum(_uc);
        }
    }

    public List<User_copyActNum> GetCopyAllNum()
    {
        return queueNum;
    }

    /// <summary>
    /// Returns the first unlock record for the chapter, or null.
    /// </summary>
    public User_copyActNum GetCopyNumBuyChapter(int _cid)
    {
        for (int i = 0; i < queueNum.Count; i++)
        {
            if (queueNum[i].chapter == _cid)
            {
                return queueNum[i];
            }
        }
        return null;
    }

    public void GoFightApi(int cid, Action<JsonData> cb)
    {
        JsonData _chat = new LitJson.JsonData();
        _chat["cid"] = cid;
        SocketController.api("CopyActivity.goFight", _chat, cb, true);
    }

    #endregion
}
