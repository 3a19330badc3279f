/*
 * Stores the user's daily missions keyed by mission id and the activity boxes keyed by uid. Both
 * are filled from server JSON that can be a single object or an array. Each entry added or updated
 * raises its event with a null argument, so listeners have to read state again through
 * GetAllUserMission, GetUserMission or box. isHaveNew and HasGetBox compute the red-dot flags.
 * HasGetBox pairs box.status entries by index with the activity table sorted by sort.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_missionDaily : IPort
{
    public event Action<User_mission_daily> onValueChanged;
    public event Action<User_mission_box> onValueChangedBox;
    private List<Base_mission_lively> _listBaseMissionLively;

    /// <summary>
    /// Returns null only while no box has been loaded. After that it indexes by the current user's
    /// uid, so an entry for that uid has to be present.
    /// </summary>
    public User_mission_box box
    {
        get
        {
            if (queueBox.Count > 0)
            {
                return queueBox[DataPort.user.data.uid];
            }
            return null;
        }
    }

    /// <summary>
    /// Keyed by mid; an entry that is loaded again updates the existing object, so references held
    /// elsewhere stay current.
    /// </summary>
    private Dictionary<int, User_mission_daily> queue = new Dictionary<int, User_mission_daily>();
    private Dictionary<int, User_mission_box> queueBox = new Dictionary<int, User_mission_box>();

    public Port_missionDaily() { }
    ~Port_missionDaily()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// 任务状态
    /// </summary>
    /// <param name="jsonData"></param>
    public void Load(JsonData jsonData)
    {
        // An array is applied element by element, so a three-element array raises onValueChanged
        // three times.
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserMission(jsonData[i]);
            }
        }
        else
        {
            AddUserMission(jsonData);
        }
    }

    /// <summary>
    /// The "mid" field is required and cast straight to int.
    /// </summary>
    private void AddUserMission(JsonData jsonData)
    {
        int mid = (int)jsonData["mid"];
        if (queue.ContainsKey(mid))
        {
            User_mission_daily mission = queue[mid];
            mission.SetData(jsonData);

        }
        else
        {
            queue.Add(mid, new User_mission_daily(jsonData));
        }

        // Listeners receive null rather than the mission that changed.
        if (onValueChanged != null)
            onValueChanged(null);
    }

    public void LoadBox(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserMissionBox(jsonData[i]);
            }
        }
        else
        {
            AddUserMissionBox(jsonData);
        }
    }

    private void AddUserMissionBox(JsonData jsonData)
    {
        // Boxes are keyed by the "uid" field, which box later reads back using
        // DataPort.user.data.uid.
        int uid = (int)jsonData["uid"];
        if (queueBox.ContainsKey(uid))
        {
            User_mission_box box = queueBox[uid];
            box.SetData(jsonData);

        }
        else
        {
            queueBox.Add(uid, new User_mission_box(jsonData));
        }

        if (onValueChangedBox != null)
            onValueChangedBox(null);
    }

    /// <summary>
    /// 删除用户某个每日任务
    /// </summary>
    /// <param name="mid"></param>
    public void RemoveUserMission(int mid)
    {
        // No event is raised on removal, and an unknown mid is ignored.
        queue.Remove(mid);
    }

    /// <summary>
    /// 获取用户所有每日任务
    /// </summary>
    /// <returns></returns>
    public List<User_mission_daily> GetAllUserMission()
    {
        // Returns a new list, so callers can change it without touching queue; the order follows
        // dictionary enumeration.
        List<User_mission_daily> list = new List<User_mission_daily>();
        foreach (var item in queue.Values)
        {
            list.Add(item);
        }
        return list;
    }

    public User_mission_daily GetUserMission(int mid)
    {
        if (queue.ContainsKey(mid))
        {
            return queue[mid];
        }
        return null;
    }

    /// <summary>
    /// 每日任务是否新任务完成（红点提示）
    /// </summary>
    /// <returns></returns>
    public bool isHaveNew()
    {
        foreach (User_mission_daily temp in queue.Values)
        {
            // Status 1 is what counts as a finished, unclaimed mission for the red dot.
            if (temp.status == 1)
            {
                return true;
            }
        }
        return false;
    }

    public List<Base_mission_lively> ListBaseMissionLively
    {
        get
        {
            if (_listBaseMissionLively == null)
            {
                _listBaseMissionLively = Singleton.Instance.DBH.SelectDB<Base_mission_lively>("base_mission_lively", string.Empty, string.Empty);
            }
            return _listBaseMissionLively;
        }
        // Assigning null makes the next get reload the table from the database.
        set { _listBaseMissionLively = value; }
    }

    /// <summary>
    /// 是否有活跃度宝箱可以领取
    /// </summary>
    /// <returns></returns>
    public bool HasGetBox()
    {
        // The cached table is sorted in place, so other readers also see it in sort order. Status
        // index i is matched to the i-th row, and status "1" marks a box already taken. For
        // example, lively 50, status {"1","0"} and rows needing 30 and 60: index 0 is skipped and
        // 60 > 50, so the result is false.
        int liveVal = DataPort.user.data.lively;
        ListBaseMissionLively.Sort((x, y) =>
        {
            return x.sort.CompareTo(y.sort);
        });

        // Needs box to be loaded and the table to have at least as many rows as box.status.
        for (int i = 0; i < box.status.Length; i++)
        {
            if (box.status[i].Equals("1"))
                continue;
            Base_mission_lively bml = ListBaseMissionLively[i];
            if (bml.lively <= liveVal)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only onValueChanged and the table are reset; the missions, boxes and onValueChangedBox stay.
    /// </summary>
    public void Destroy()
    {
        onValueChanged = null;
        if (_listBaseMissionLively != null)
        {
            _listBaseMissionLively = null;
        }
    }
}
