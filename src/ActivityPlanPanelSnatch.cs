/*
 * Shows a snatch-plan panel with three parts: a table of prize rows parsed from the plan's
 * property text, a draw log that switches between everyone's entries and the player's own, and the
 * player's point-exchange progress. setData stores the plan, builds the rows, then asks the server
 * to init the plan. Both the reply and any later planSnatch change reload the table and rebuild
 * the log, while a planSnatchLog change rebuilds only the log. Handlers are attached in OnEnable
 * and removed in OnDisable. setView runs in Awake so the table's delegates exist before any reload
 * asks for cells.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class ActivityPlanPanelSnatch : MonoBehaviour {
    [SerializeField]
    TableView view;
    [SerializeField]
    GameObject cellRes;
    [SerializeField]
    Text txt_info;
    [SerializeField]
    GameObject btnAll;
    [SerializeField]
    GameObject btnMy;
    [SerializeField]
    Text txt_title;
    [SerializeField]
    Text txt_today_point;
    [SerializeField]
    Text txt_total_point;
    [SerializeField]
    Text txt_myPoint;
    [SerializeField]
    GameObject obj_top;

    List<Base_planSnatch> listData;
    /// <summary>
    /// Server time of the last accepted point-shop click, used as a throttle; starting at -1 lets a
    /// first click through once server time is above zero.
    /// </summary>
    int curTim = -1;

    /// <summary>
    /// isMyLog picks which log setInfo shows: false lists every entry, true lists only the player's
    /// own.
    /// </summary>
    bool isRech = false, isMyLog = false;
    Base_plan _basePlan;

    void Awake()
    {
        txt_info.text = string.Empty;
        txt_today_point.text = Language.Get(48065);
        btnAll.gameObject.SetActive(true);
        btnMy.gameObject.SetActive(false);
        cellRes.gameObject.SetActive(false);
        // Only installs the table delegates; no cell is built until callback calls ReloadData
        // after setData has filled listData.
        setView();
    }

    // Use this for initialization
    void Start()
    {

    }
    void OnEnable()
    {
        DataPort.activityYY.planSnatch.onValueChanged += changData;
        DataPort.activityYY.planSnatchLog.onValueChanged += changDataLog;
    }

    void OnDisable()
    {
        DataPort.activityYY.planSnatch.onValueChanged -= changData;
        DataPort.activityYY.planSnatchLog.onValueChanged -= changDataLog;
    }

    public void onEnterBefof()
    {
    }

    void changData(User_Plan_Snatch p)
    {
        // callback ignores its argument, so passing null reuses the server-reply path: reload the
        // table, then redraw log and points.
        callback(null);
    }

    void changDataLog(User_planSnatchLog p)
    {
        setInfo();
    }

	public void setData (Base_plan basePlan)
	{
        _basePlan = basePlan;
        GetBaseData();
		JsonData sendData = new JsonData();
		sendData ["pid"] = _basePlan.id;
		// The reply goes to callback; rows were already parsed by GetBaseData, so the reload can
		// build cells right away.
		SocketController.api ("Plan.Init", sendData,callback,false);
	}

    void GetBaseData()
    {
        if (listData == null)
            listData = new List<Base_planSnatch>();
        // Cleared first so a second setData replaces the rows instead of appending to them.
        listData.Clear();
        // Each line of the plan's property text becomes one row, so a three-line property gives
        // three table cells.
        string[] ss = _basePlan.property.ToArray('\n');
        for (int i = 0; i < ss.Length; i++)
        {
            listData.Add(new Base_planSnatch(ss[i]));
        }
    }

	void callback(JsonData param)
    {
        view.ReloadData(-2,false);
        setInfo();
    }

    void setInfo()
    {
        string str = string.Empty;
        // Each button switches to the other view, so in "my" mode the All button is shown and the
        // My button is hidden.
        btnAll.gameObject.SetActive(isMyLog);
        btnMy.gameObject.SetActive(!isMyLog);

        List<User_planSnatchLog> log;
        if (isMyLog)
        {
            txt_title.text = Language.Get(48012);
            // The fetched list is filtered by pid again, so only this plan's entries are kept.
            log = DataPort.activityYY.planSnatchLog.GetDataMy(_basePlan.id).FindAll(d => d.pid == _basePlan.id);
        }
        else
        {
            txt_title.text = Language.Get(48013);
            log = DataPort.activityYY.planSnatchLog.GetDataAll(_basePlan.id).FindAll(d => d.pid == _basePlan.id);
        }
        // Sorts by id with the highest first, e.g. ids 3, 7, 5 become 7, 5, 3.
        log.Sort((a, b) => {
            if (a.id > b.id)
                return -1;
            else if (a.id < b.id)
                return 1;
            else
                return 0;
        });
        for (int i = 0; i < log.Count; i++)
        {
            if (isMyLog)
            {
                // Own entries that were collected use text 48014; the rest use 48015 with one
                // extra status string chosen by isOpen.
                if (log[i].isGet)
                    str += Language.Get(48014, new string[] { log[i].num.ToString(), log[i].content, log[i].period.ToString() }, '*');
                else
                {
                    string stri = log[i].isOpen ? Language.Get(48016) : Language.Get(48017);
                    str += Language.Get(48015, new string[] { log[i].num.ToString(), log[i].content, log[i].period.ToString(), stri }, '*');
                }
            }
            else
                str += Language.Get(48018, new string[] { log[i].name, log[i].content, log[i].period.ToString() });
        }
        txt_info.text = str;
        SetPointInfo();
    }

    void SetPointInfo()
    {
        User_snatch ssatna = DataPort.activityYY.planSnatch.userSnatch;
        // Takes the first type-1 tier by id whose num is above today's count, e.g. today_times 4
        // with tiers 3, 5, 10 in id order gives the tier with num 5; no such tier shows text
        // 48019.
        Base_point_exchange bpe = Singleton.Instance.DBH.SelectFirstDB<Base_point_exchange>("base_point_exchange", "type=1 AND num>" + ssatna.today_times, "id");
        if (bpe == null)
            txt_today_point.text = Language.Get(48019);
        else
            txt_today_point.text = Language.Get(48020, new string[] { ssatna.today_times.ToString(), bpe.num.ToString(), bpe.exchange.ToString() });

        // Same lookup for type-2 tiers against the total count.
        bpe = Singleton.Instance.DBH.SelectFirstDB<Base_point_exchange>("base_point_exchange", "type=2 AND num>" + ssatna.total_times, "id");
        if (bpe == null)
            txt_total_point.text = Language.Get(48021);
        else
            txt_total_point.text = Language.Get(48022, new string[] { ssatna.total_times.ToString(), bpe.num.ToString(), bpe.exchange.ToString() });

        txt_myPoint.text = DataPort.user.GetUser().point.NumAddUint();

    }

    void setView()
    {
        view.delegateNumberOfCells = t => listData.Count;
        // Every row has a fixed height of 190.
        view.delegateSizeOfIndex = (t, i) =>
        {
            return 190;
        };
        view.delegateTransformOfIndex = (t, i) =>
        {
            // Reuses a cell the table gives back; otherwise clones the cellRes template, which
            // Awake hid.
            RectTransform tr = t.DequeueReusabelCell(i);
            PlanCellSnatch cell;
            if (tr == null)
            {
                tr = Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
                cell = tr.gameObject.GetComponent<PlanCellSnatch>();
            }
            else
                cell = tr.gameObject.GetComponent<PlanCellSnatch>();
            cell.setData(listData[i], _basePlan);
            return tr;
        };
    }

    /// <summary>
    /// 查看全部
    /// </summary>

    public void OnClickAll()
    {
        isMyLog = false;
        setInfo();
    }

    /// <summary>
    /// 查看我的夺宝记录
    /// </summary>

    public void OnClickMy()
    {
        isMyLog = true;
        setInfo();
    }
    void OnDestroy()
    {
        if (listData != null)
            listData.Clear();
        listData = null;
    }

    public void OnClickGoToPointShop()
    {
        // Acts only when server time has moved more than 1 since the last accepted click: with
        // curTim 100, a click at 101 is ignored and one at 102 goes through.
        if (Singleton.Instance.curServerTime - curTim > 1)
        {
            curTim = Singleton.Instance.curServerTime;
            // Closes the ActivityYY panel if it is open, then opens Exchange in point mode.
            if (UIViewManager.FindPanel("ActivityYY"))
                MainController.CloseUI("ActivityYY");
            MainController.OpenUI("Exchange", null, new ExchangeOpenVO(Exchange.TYPE_POINT, true));
        }
    }

    /// <summary>
    /// 说明
    /// </summary>

    public void OnClickQuestion()
    {
        DataPort.tip.ViewExplain(12);
    }
}
