/*
 * Groups plan-treasure entries by pid into PlanTreasureData buckets, each holding a list and an
 * id-to-index map. Loading adds or updates entries. Each load also registers a global timer keyed
 * "activityTreasure#" plus pid, and its ticks write the value into the bucket's first entry's
 * ETNow. GetUserOne removes entries of other users and returns the first one left.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_planTreasure : IPort
{
    public List<PlanTreasureData> listPlanTreasureData;

    public Action<User_planTreasure> onValueChanged;
    public Port_planTreasure()
    {

    }

    public void Load(JsonData jsonData)
    {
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
        int id = (int)jsonData["id"];
        int pid = (int)jsonData["pid"];

        // GetListData creates the bucket when the pid is new, so ptd is never null.
        PlanTreasureData ptd = GetListData(pid);

        if (ptd.keys.ContainsKey(id))
        {
            User_planTreasure data = ptd.queue[ptd.keys[id]];
            data.SetData(jsonData);
        }
        else
        {
            ptd.keys.Add(id, ptd.queue.Count);
            ptd.queue.Add(new User_planTreasure(jsonData));
        }

        // Listeners get null and have to read the buckets themselves.
        if (onValueChanged != null)
            onValueChanged(null);
        // The timer starts from the first entry's ETNow, whichever entry was just loaded.
        if (ptd.queue.Count > 0)
            Singleton.Instance.globalTimer.AddTimer("activityTreasure#" + pid, ptd.queue[0].ETNow, SingleCountDown);

    }
    private void SingleCountDown(float obj, string key)
    {
        // The pid is read back from the timer key: "activityTreasure#7" splits into
        // {"activityTreasure","7"}, which gives bucket 7.
        string[] vars = key.Split('#');
        PlanTreasureData ptd = GetListData(int.Parse(vars[1]));

        if (ptd.queue.Count > 0)
        {
            // The tick value is cast to int, so any fraction is dropped.
            ptd.queue[0].ETNow = (int)obj;
        }
    }


    public PlanTreasureData GetListData(int pid)
    {
        // The list is created on first use, so callers never see it null through this method.
        if (listPlanTreasureData == null)
        {
            listPlanTreasureData = new List<PlanTreasureData>();
        }
        PlanTreasureData ptd = listPlanTreasureData.Find((d) => { return d.pid == pid; });
        if (ptd == null)
        {
            ptd = new PlanTreasureData();
            ptd.pid = pid;
            listPlanTreasureData.Add(ptd);
        }
        return ptd;
    }

    /// <summary>
    /// Removes from the group any entries owned by other uids and then returns the first one left.
    /// Removing entries shifts indexes, so the ids in keys are updated to match.
    /// </summary>
    public User_planTreasure GetUserOne(int pid)
    {
        PlanTreasureData ptd = GetListData(pid);

        for (int i = 0; i < ptd.queue.Count; i++)
        {
            if (ptd.queue[i].uid != DataPort.user.data.uid)
            {
                ptd.queue.RemoveAt(i);
                // The keys are copied to a new list because the dictionary is changed during the
                // loop. For example, queue {A(other uid), B} with keys {10:0, 11:1} becomes queue
                // {B} with keys {11:0}.
                foreach (int k in new List<int>(ptd.keys.Keys))
                {
                    if (ptd.keys[k] == i)
                        ptd.keys.Remove(k);
                    else if (ptd.keys[k] > i)
                        ptd.keys[k]--;
                }
                // Steps back so the element that moved into index i is checked too.
                i--;
            }
        }
        if (ptd.queue.Count == 0)
            return null;
        return ptd.queue[0];
    }

    public void Destroy()
    {
    }
}

/// <summary>
/// A bucket for one pid: keys maps an entry id to its index in queue, and both have to be changed
/// together.
/// </summary>
public class PlanTreasureData
{
    public int pid;
    public Dictionary<int, int> keys = new Dictionary<int, int>();
    public List<User_planTreasure> queue = new List<User_planTreasure>();

    public PlanTreasureData() { }

}
