/*
 * Keeps the player's raid record and sends a recovery request once the recovery period has passed.
 * Load stores the recovery duration and the local clock reading taken at load time. RecoveryFinish
 * compares the current local clock with those two values and throttles requests to one per 60
 * seconds of server time.
 */
using System;

using LitJson;
using FluorineFx;
using SimpleSQL;

/// <summary>
/// 神殿数据接口
/// </summary>
public class RaidsPort : IPort
{
    public event Action<User_Raids> onValueChange;

    public User_Raids userRaids;
    //当下时间
    public float raidsNowTime;
    //回复的时长
    public int raidsRefushTime;

    private int currTime;

    ~RaidsPort()
    {
        onValueChange = null;
    }

    public void Load(JsonData jsonData)
    {
        // The first load creates the record without raising onValueChange; only later loads notify
        // listeners.
        if (userRaids == null)
        {
            userRaids = new User_Raids(jsonData);
        }
        else
        {
            userRaids.SetData(jsonData);
            if (null != onValueChange)
            {
                onValueChange(userRaids);
            }
        }
        raidsRefushTime = userRaids.recoveryET;
        // realtimeSinceStartup counts seconds and is not affected by time scaling.
        raidsNowTime = UnityEngine.Time.realtimeSinceStartup;
    }

    public void RecoveryFinish()
    {
        // For example, a load at 100 s with recoveryET 30 allows a request after 130 s.
        if (UnityEngine.Time.realtimeSinceStartup > raidsNowTime + raidsRefushTime)
        {
            // currTime starts at 0, so the first request goes through once the server time is at
            // least 60.
            if (Singleton.Instance.curServerTime - currTime < 60)
            {
                return;
            }
            currTime = Singleton.Instance.curServerTime;

            SocketController.api("Raids.RecoveryRaids", null, delegate(JsonData obj)
            {
            }, true);
        }
    }

    public void Destroy()
    {
        onValueChange = null;
    }
}
