/*
 * Drives a treasure-plan panel that stays hidden until the server answers Plan.init. It then shows
 * the player's remaining throws, the cost and gain of the next tier, a countdown and the newest
 * log line. The first reply subscribes to planTreasure and planTreasureLog changes, which redraw
 * the whole panel or just the log; OnDestroy removes both handlers. Tiers load once from
 * base_plan_treasure, and maxNum is their highest num. Update redraws the countdown about once a
 * second while user data exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

public class ActivityPlanPanelTreasure : MonoBehaviour
{
    [SerializeField]
    Text txt_day;
    [SerializeField]
    Text txt_num;
    [SerializeField]
    Text txt_in;
    [SerializeField]
    Text txt_out;
    [SerializeField]
    Text txt_get;
    [SerializeField]
    Text txt_getInfo;
    [SerializeField]
    Button btnEnter;

    [SerializeField]
    GameObject obj_get;



    /// <summary>
    /// Highest tier num, computed once on the first setInfo; a player whose num reaches it has no
    /// throws left.
    /// </summary>
    int maxNum = 0;
    User_planTreasure dataUser;
    Base_plan_treasure currBase;
    List<Base_plan_treasure> listBaseData;
    Base_plan basePlan;
    /// <summary>
    /// Ensures the change handlers are added only on the first reply, even if setData is called
    /// again.
    /// </summary>
    bool isInit;
	// Use this for initialization
    void Awake()
    {
        txt_day.text = string.Empty;
        txt_num.text = string.Empty;
        txt_in.text = string.Empty;
        txt_out.text = string.Empty;
        txt_get.text = string.Empty;
        txt_getInfo.text = string.Empty;
        // Hidden until the Plan.init reply arrives in callback.
        gameObject.SetActive(false);
    }

    void Start()
    {

    }

    public void onEnterBefof()
    {

    }

    void callbackTreasure(User_planTreasure data)
    {
        setInfo();
    }

    void callbackTreasureLog(User_planTreasureLog data)
    {
        updataLog();
    }

    public void setData(Base_plan p)
    {
        basePlan = p;
        JsonData sendData = new JsonData();
        sendData ["pid"] = p.id;
        SocketController.api("Plan.init",sendData,callback,false);
    }

    void callback(JsonData param)
    {
		// Without this guard every reply would add the handlers again, and each change would
		// redraw several times.
		if (!isInit) {
			DataPort.activityYY.planTreasure.onValueChanged += callbackTreasure;
			DataPort.activityYY.planTreasureLog.onValueChanged += callbackTreasureLog;
			isInit = true;
		}
        gameObject.SetActive(true);
        setInfo();
    }

    float t;



    void Update()
    {
        if (dataUser != null)
        {
            t += Time.deltaTime;
            // t sums frame times; once it passes 1 second it resets and redraws, e.g. 0.3-second
            // frames trigger on the fourth frame at 1.2.
            if (t > 1)
            {
                t = 0;
                setTimerUI();
            }
        }
    }

    void setTimerUI()
    {
        int left = dataUser.ETNow;
        // A negative ETNow shows the ended text 48025 instead of a day count.
        if (left < 0)
        {
            left = 0;
            txt_day.text = Language.Get(48025);
        }
        else
            txt_day.text = left.dateFormatDay();
    }

    void setInfo()
    {
        if (listBaseData == null)
        {
            // Condition "1" selects every tier row; e.g. rows with num 1 to 5 give maxNum 5.
            listBaseData = Singleton.Instance.DBH.SelectDB<Base_plan_treasure>("base_plan_treasure","1",string.Empty);
            for (int i = 0; i < listBaseData.Count; i++)
            {
                if (listBaseData[i].num > maxNum)
                    maxNum = listBaseData[i].num;
            }
        }
        dataUser = DataPort.activityYY.planTreasure.GetUserOne(basePlan.id);
        // Once every tier is done, the throw button is disabled and greyed.
        if (dataUser.num >= maxNum)
        {
            btnEnter.interactable = false;
            btnEnter.gameObject.SetGrey(true, true);
        }
        setTimerUI();
        // Remaining throws, e.g. maxNum 5 and num 3 give 2; the result is clamped at 0.
        int i1 = maxNum - dataUser.num;
        i1 = i1 < 0 ? 0 : i1;
        txt_num.text = i1.ToString();
        // The next tier is the one whose num is one above the player's; if none exists, the reward
        // block hides and the log is not refreshed here.
        currBase = getNumBase(dataUser.num + 1);
        if (currBase == null)
        {
            obj_get.SetActive(false);
            return;
        }
        obj_get.SetActive(true);
        txt_in.text = Language.Get(48026, new string[] { currBase.cost.ToString("N0") });
        txt_out.text = Language.Get(48027);
        txt_get.text = currBase.obtain.ToString();
        updataLog();
    }

    void updataLog()
    {
        List<User_planTreasureLog> plogs = DataPort.activityYY.planTreasureLog.GetDataAll(basePlan.id);
        if (plogs.Count > 0)
        {
            // Only the first entry returned is shown.
            User_planTreasureLog log = plogs[0];
            txt_getInfo.text = Language.Get(48028, new string[] { log.name, log.content });
        }
        else
            txt_getInfo.text = string.Empty;
    }

    Base_plan_treasure getNumBase(int num)
    {
        for (int i = 0; i < listBaseData.Count; i++)
        {
            if (num == listBaseData[i].num)
                return listBaseData[i];
        }
        return null;
    }

    public void onClickThrow()
    {
        // Refuses with message 48029 when no tiers remain, then checks spar against the next
        // tier's cost before sending.
        if (dataUser != null && dataUser.num >= maxNum)
        {
            DataPort.tip.ViewSys(Language.Get(48029), false);
            return;
        }
        if (currBase == null) return;
        if (currBase.cost > DataPort.user.data.spar)
        {
            // If spar is short, offers to open the Charge panel.
            DataPort.tip.ViewAnswerGo(Language.Get(8),
                  Language.Get(4), delegate
                  {
                MainController.OpenUI("Charge");
            }, null);
            return;
        }
        JsonData sendData = new JsonData();
        sendData["pid"] = basePlan.id;
        SocketController.api("Plan.Add", sendData, addCb,false);

    }

    void addCb(JsonData param)
    {
        // Awards are shown only when the reply holds addWards; panel refresh comes through the
        // onValueChanged handlers.
        if (param != null && param.Keys.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(param["addWards"].ToString());
        }
    }

    void OnDestroy()
    {
        DataPort.activityYY.planTreasure.onValueChanged -= callbackTreasure;
        DataPort.activityYY.planTreasureLog.onValueChanged -= callbackTreasureLog;
    }
}
