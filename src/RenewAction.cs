/*
 * Asks the server to renew action points once enough time has passed since the last renewal.
 * AddCompAction attaches the component to the Singleton object only when no instance is
 * registered. The check runs at Start and then every five seconds.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class RenewAction: MonoBehaviour
{
    public static RenewAction instance;
    private int toJavaTime;

    void Awake()
    {
        RenewAction.instance = this;
    }

    void Start()
    {
        UpdateTime();
        InvokeRepeating("UpdateTime", 0, 5);
    }

    private void UpdateTime()
    {
        if(DataPort.BaseInit==null || DataPort.user==null)
        {
            return;
        }

        // Runs only while action is below max and renewActionTime is not -1. Example: with
        // renewActionTime 300 and actionTime 1000, a request is due from server time 1310.
        if (DataPort.user.data.action < DataPort.BaseInit.actionMax && DataPort.BaseInit.renewActionTime != -1)
        {
            var offTime = Singleton.Instance.curServerTime - (int)DataPort.user.data.actionTime;
            if (offTime >= DataPort.BaseInit.renewActionTime+10)
            {
                toSeverAction();
            }
        }
    }

    private void toSeverAction()
    {
        // Allows at most one Action.Renew request per 60 seconds.
        if (Singleton.Instance.curServerTime - toJavaTime < 60)
        {
            return;
        }
        this.toJavaTime = Singleton.Instance.curServerTime;
        var jsonData = new JsonData();
        SocketController.api("Action.Renew", jsonData, cbSever);
    }

    private void cbSever(JsonData p)
    {
    }
    void OnDestroy()
    {
        RenewAction.instance = null;
        CancelInvoke();
    }

    /// <summary>
    /// 添加自动体力回复
    /// </summary>
    public static void AddCompAction()
    {
        if (RenewAction.instance)
            return;
        Singleton.Instance.gameObject.AddComponent<RenewAction>();
    }
}
