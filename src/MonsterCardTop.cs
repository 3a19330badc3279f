/*
 * Shows gold, spar and the collection counter with a regain countdown. Awake subscribes to user
 * and monster-info changes and fills both displays. A monster-info change re-picks the collection
 * row for the player's level. From Start, UpdateTime runs every second to redraw the counter and,
 * once the countdown ends, ask the server to regain. OnDestroy cancels the timer and removes both
 * handlers.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MonsterCardTop : MonoBehaviour
{

    [SerializeField]
    private Text txt_cardP;

    [SerializeField]
    private Text txt_goldP;

    [SerializeField]
    private Text txt_sparP;

    public static MonsterCardTop instances;
    // Use this for initialization
    void Awake()
    {
        DataPort.user.onValueChanged += upDataUI;
        DataPort.monsterC.onValueChangedInfo += upDataUIInfo;
        upDataUI(null);
        upDataUIInfo(null);

        instances = this;
    }

    void upDataUIInfo(User_monster_info obj)
    {
        // The table is loaded once and cached. Each call picks the row with the highest lv not
        // above the user's level, and the earliest such row wins a tie.
        if (list == null)
        {
            list = Singleton.Instance.DBH.SelectDB<Base_monster_collect>("base_monster_collect", "1", string.Empty);
        }
        baseCollect = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].lv <= DataPort.user.data.lv)
            {
                if (baseCollect == null)
                {
                    baseCollect = list[i];
                }
                else
                {
                    if (baseCollect.lv < list[i].lv)
                    {
                        baseCollect = list[i];
                    }
                }
            }
        }
        UpdateTime();
    }

    void Start()
    {
        InvokeRepeating("UpdateTime", 0, 1);
    }

    void UpdateTime()
    {
        timeCurr = string.Empty;
        // The countdown is shown only while copyNum is below the row's maxNum; when full, the
        // counter carries no time. UpdateTime relies on baseCollect having been set by
        // upDataUIInfo.
        if (DataPort.monsterC.userInfo.copyNum < baseCollect.maxNum)
        {
            if (DataPort.monsterC.userInfo.ET - Singleton.Instance.curServerTime <= 0)
            {
                timeCurr = "(00:00)";
                toJava();
            }
            else
            {
                timeCurr = "<color=#9dff55>(" + Func.dateFormat("xx:xx", (DataPort.monsterC.userInfo.ET - Singleton.Instance.curServerTime)) + ")</color>";
            }

        }
        
        this.txt_cardP.text = DataPort.monsterC.userInfo.copyNum + "/" + baseCollect.maxNum + timeCurr;
    }

    void toJava()
    {
        // Limits Monster.regain to one request per 90 seconds of server time, measured from
        // openTime, which starts at 0.
        var offTime = Singleton.Instance.curServerTime - openTime;
        if (offTime < 90)
        {
            return;
        }

        openTime = Singleton.Instance.curServerTime;
        var jsonData = new JsonData();
        SocketController.api("Monster.regain", jsonData, delegate(JsonData p)
        {
        }, true);

    }

    void upDataUI(User user)
    {
        this.txt_goldP.text = Func.NumAddUint(DataPort.user.data.gold);
        this.txt_sparP.text = Func.NumAddUint(DataPort.user.data.spar);
    }

    public void ClickAddAction()
    {
        new AddAction();
    }
    public void OnClickGold()
    {
        MainController.OpenUI("GoldPointing", GameObject.FindWithTag("CanvasFront"));
    }
    public void OnClickSpar()
    {
        MainController.OpenUI("Charge", GameObject.FindWithTag("CanvasFront"));
    }
    private void OnEnter()
    {

    }
    void OnDestroy()
    {
        CancelInvoke();
        instances = null;
        DataPort.user.onValueChanged -= upDataUI;
        DataPort.monsterC.onValueChangedInfo -= upDataUIInfo;
    }

    private Base_monster_collect baseCollect;
    private int openTime;
    private string timeCurr;
    private List<Base_monster_collect> list;
}
