/*
 * Keeps the player's missions in a dictionary keyed by mid, filled and updated from server JSON
 * through Load. Each entry loaded raises onValueChanged with null, so listeners must query again,
 * and Load calls TeachStepManage.SetBgmVolume once after all entries. The getters filter missions
 * by their base record's isMain value and pick the mission to work on next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FluorineFx;
using LitJson;


public class Port_mission : IPort
{
    private Dictionary<int, User_mission> queue = new Dictionary<int, User_mission>();
	public event Action<User_mission> onValueChanged;

	public Port_mission()
	{

	}
	~Port_mission(){
		this.onValueChanged = null;
	}
    public void Load(JsonData jsonData)
    {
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

        // Called once per Load, after every entry has been merged.
        TeachStepManage.SetBgmVolume();
    }
    private void AddUserMission(JsonData jsonData)
    {
        int mid = (int)jsonData["mid"];
        if (queue.ContainsKey(mid))
        {
            User_mission umission = queue[mid];
            // An existing mission is updated in place, so references held elsewhere see the new
            // data.
            umission.SetData(jsonData);
        }
        else
        {
            queue.Add(mid, new User_mission(jsonData));
        }
        // Raised once for every entry loaded, always with null rather than the mission.
        if (onValueChanged != null)
            onValueChanged(null);
    }

    public void RemoveUserMission(int mid)
    {
        if (queue.ContainsKey(mid))
            queue.Remove(mid);
        if (onValueChanged != null)
            onValueChanged(null);
    }

    
	public List<User_mission> GetAllUserMission()
	{
		// Returns a new list each time, so changing it does not affect the stored missions.
		List<User_mission> missionList = new List<User_mission>();
		foreach( User_mission u in queue.Values)
		{
			missionList.Add(u);
		}
		return missionList;
	}


	/// <summary>
	/// Gets all mission buy type.
	/// </summary>
	/// <returns>The all mission buy type.</returns>
	/// <param name="type">1认为是任务 2认为是副本.</param>
	public List<User_mission> GetAllMissionBuyType( int type )
	{
		List<User_mission> missions = new List<User_mission> ();
		foreach( User_mission um in queue.Values ) 
		{
			// Missions with no base record are skipped.
			if( (um!=null) && (um.BaseMission!=null) &&  type == um.BaseMission.isMain)
				missions.Add(um);
		}

		return missions;
	}
    /// <summary>
    /// 任务引导相关：获取当前要做的任务
    /// </summary>
    /// <returns></returns>
    public User_mission GetCurrDoMission()
    {
        // A nonzero setmid picks the first mission whose isMain equals it and whose level
        // requirement the player meets; otherwise, or when none matches, the first mission with
        // isMain 1 is used.
        if (DataPort.user.data.setmid != 0)
        {
            foreach (User_mission um in queue.Values)
            {
                if ((um != null) && (um.BaseMission != null)
                    && um.BaseMission.lv <= DataPort.user.data.lv
                    && DataPort.user.data.setmid == um.BaseMission.isMain)
                {
                    return um;
                }
            }
        }

        foreach (User_mission um in queue.Values)
        {
            if ((um != null) && (um.BaseMission != null) && um.BaseMission.isMain == 1)
            {
                return um;
            }
        }

        return null;
    }

	public User_mission GetUserMission( int mid )
    {
        if (queue.ContainsKey(mid))
        {
            return queue[mid];
        }
        else
        {
            return null;
        }
    }

	// 判断玩家身上是否有 可以领取的任务；
	public bool isHaveNew()
	{
		// True as soon as any mission has status 1; an empty store gives false.
		foreach (User_mission um in queue.Values)
		{
			if( um.status == 1 )
				return true;
		}
		return false;
	}

	public void Destroy()
	{
		// Only the listeners are released; the stored missions stay.
		onValueChanged = null;
	}
}
