/*
 * Every two seconds, finds the user's rides at level 0 whose hatch time has passed and reports
 * them to the server with "Ride.hatchEnd", at most once per 60 seconds of server time. A non-null
 * reply is passed to OnActionCall subscribers. AddCompAction attaches the component to the
 * Singleton's game object only while no instance is registered. Awake registers it, and OnDestroy
 * clears the callbacks, the static instance and the repeating invoke.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class RideHatchReNew : MonoBehaviour
{
    public static RideHatchReNew instance;

    /// <summary>
    /// When false, due rides are still found on each tick but never sent.
    /// </summary>
    public bool requestToServer = true;

    public Action timeAction;
    private float tmpT;

    public Action<JsonData> OnActionCall;
    /// <summary>
    /// Server time of the last sent request; it starts at 0.
    /// </summary>
    private int toJavaTime;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InvokeRepeating("UpdateTime", 0, 2);
    }

    void UpdateTime()
    {
        if (DataPort.user == null)
        {
            return;
        }

        if (DataPort.ride.GetUserRides(true).Count <= 0)
        {
            return;
        }

        int curTime = Singleton.Instance.curServerTime;

        List<User_ride> list = DataPort.ride.GetUserRides(true).FindAll(
            (d) =>
            {
                // A ride is due when hatchTime is at or before curTime: hatchTime 1000 with
                // curTime 1000 gives 0, which is not above 0, so it counts.
                return d.lv == 0 && !(d.hatchTime - curTime > 0);
            }
        );

        if (list.Count > 0
            && requestToServer)
        {
            toSeverAction(list);
        }

    }

    public void Play()
    {

    }

    public void Stop()
    {

    }

    private void toSeverAction(List<User_ride> listRides)
    {
        if (MainController.instance == null)
        {
            return;
        }

        //该方法最后调用时间是60秒以内的话，不继续执行。
        if (Singleton.Instance.curServerTime - toJavaTime < 60)
        {
            return;
        }

        // Stamped before the call, so the next request waits 60 seconds whatever the reply.
        toJavaTime = Singleton.Instance.curServerTime;

        JsonData jd = new JsonData();
        List<string> stringArray = new List<string>();
        foreach (var item in listRides)
        {
            stringArray.Add(item.rid + "");
        }
        jd["rid"] = stringArray.ToArray().ToString(",");

        SocketController.api("Ride.hatchEnd", jd, cbSever, false);
    }

    /// <summary>
    /// 服务器返回
    /// </summary>
    private void cbSever(JsonData p)
    {
        if (p == null)
        {
            return;
        }

        if (OnActionCall != null)
        {
            OnActionCall(p);
        }
    }

    void OnDestroy()
    {
        timeAction = null;
        instance = null;
        OnActionCall = null;

        CancelInvoke();
    }

    /// <summary>
    /// 添加组件
    /// </summary>
    public static void AddCompAction()
    {
        if (instance)
        {
            return;
        }

        // Awake on the new component then sets instance.
        Singleton.Instance.gameObject.AddComponent<RideHatchReNew>();
    }


}
