/*
 * Runs a prize wheel activity screen. SetData stores the plan, applies the saved skip choice and
 * requests Plan.get. The reply sets free spins, costs, total spar and logs, then refreshes the
 * countdown, buttons and record tables. A single or ten spin sends Plan.getWheelPrize, blocks
 * input and animates the wheel to each value in the reply's nums. OnAnimationComplete then shows
 * the award popup and repeats the same refresh on that reply. Log entries arriving through the log
 * store's OnInsertData become marquee messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using System;

public class LuckyGameController : MonoBehaviour
{
    
    [SerializeField]
    private Text txt_time;//剩余时间
    
    [SerializeField]
    private Text txt_awards;//累计获得
    
    [SerializeField]
    private Text txt_info;//信息
    
    [SerializeField]
    private Text txt_free;//免费次数
    
    [SerializeField]
    private Button button_free;//免费按钮
    
    [SerializeField]
    private Button button_play;//摇奖按钮
    
    [SerializeField]
    private TableView tableView_myRecord;//记录
    
    [SerializeField]
    private TableView tableView_allRecord;//记录
    
    private List<CommonCell> listCells;//奖励
    
    [SerializeField]
    private LuckyGameAwardsController awardsController;

    [SerializeField]
    private LuckyGameDataRecord pref;

    [SerializeField]
    private LuckyGameDataRecordAll prefAll;

    [SerializeField]
    private GameObject obj_Mask;

    #region init data
    /// <summary>
    /// Set by SetData; the table delegates read its id, so the tables must not reload before it is
    /// set.
    /// </summary>
    Base_plan basePlan;//计划表对象
    /// <summary>
    /// Plan end in server time; spins are refused once the current server time passes it.
    /// </summary>
    int endTime = -1;

    /// <summary>
    /// Wheel targets still to animate during a ten spin, consumed from the front.
    /// </summary>
    List<int> listTenData= new List<int>();

    JsonData JsonDataOne;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; UpdateView and the test handlers reach the marquee
    /// through it.
    /// </summary>
    public static LuckyGameController Instance;

    private void OnEnable() {
        DataPort.activityYY.planLuckGameLog.OnInsertData = UpdateView;
    }
    /// <summary>
    /// Stops receiving log inserts and clears the loaded logs while the screen is hidden.
    /// </summary>
    private void OnDisable () {
        DataPort.activityYY.planLuckGameLog.OnInsertData -= UpdateView;
        DataPort.activityYY.planLuckGameLog.ClearData();
    }
    /// <summary>
    /// Each new log becomes marquee text from string 48044 with its name and data; the full-record
    /// table reloads only when entries arrived.
    /// </summary>
    private void UpdateView(List<GetLuckyGameAwardsVo> list) {
        if(list != null) {
            var tempList = new List<LuckyGameRunningMessageVo>();
            for (int i = 0; i < list.Count; i++) {
                var tempVo = new LuckyGameRunningMessageVo();
                tempVo.content = Language.Get(48044, new string[] { list[i].name, list[i].data }, '*');
                tempList.Add(tempVo);
            }
            if(list.Count>0) {
                tableView_allRecord.ReloadData();
            }
            Instance.runningMessageController.InsertData(tempList);
        }
    }

    void Awake()
    {
        Instance = this;
        // Count and content are re-read from the log store on every call, so a reload reflects the
        // current lists; rows are fixed at 52 high.
        tableView_myRecord.delegateNumberOfCells = (t) => { return DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.MY).Count; };
        tableView_myRecord.delegateSizeOfIndex = (t, i) => { return 52; };
        tableView_myRecord.delegateTransformOfIndex = (t, i) =>
        {
            // Reuses a pooled row when the table has one, otherwise instantiates the row prefab.
            RectTransform trans = t.DequeueReusabelCell(i);
            LuckyGameDataRecord cell;
            if (trans == null)
            {
                trans = Instantiate(pref).gameObject.GetComponent<RectTransform>();
                cell = trans.gameObject.GetComponent<LuckyGameDataRecord>();
            }
            else
            {
                cell = trans.gameObject.GetComponent<LuckyGameDataRecord>();
            }
            cell.Data = DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.MY)[i];
            return trans;
        };

        tableView_allRecord.delegateNumberOfCells = (t) => { return DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.ALL).Count; };
        tableView_allRecord.delegateSizeOfIndex = (t, i) => { return 52; };
        tableView_allRecord.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform trans = t.DequeueReusabelCell(i);
            LuckyGameDataRecordAll cell;
            if (trans == null)
            {
                trans = Instantiate(prefAll).gameObject.GetComponent<RectTransform>();
                cell = trans.gameObject.GetComponent<LuckyGameDataRecordAll>();
            }
            else
            {
                cell = trans.gameObject.GetComponent<LuckyGameDataRecordAll>();
            }
            cell.Data = DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.ALL)[i];
            return trans;
        };
        // Lets the award popup start another spin through OnClickOnceAgain.
        OnClickAction = OnClickOnceAgain;
        // The marquee starts with the default config: speed 200 and interval 5.
        var vo = new LuckyGameRunningMessagePlayVo();
        runningMessageController.SetData(vo);
    }
    private void UpdateTextInfo() {
        var list = DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.ALL);
        // Shows entry 0 of the full log, or string 48046 when that log is empty.
        if (list.Count > 0) {
            var log = list[0];
            txt_info.text = Language.Get(48045, new string[] { log.name, log.content }, '*');
        }
        else {
            txt_info.text = Language.Get(48046);
        }
    }
    void Start()
    {
        obj_Mask.SetActive(false);
    }

    public void SetData(Base_plan basePlan)
    {
        this.basePlan = basePlan;
        JsonData requestData = new JsonData();
        requestData["pid"] = basePlan.id;
        // Skip state is applied before the request so the buttons already match the saved
        // preference.
        SetSkipStatus();

        SocketController.api("Plan.get", requestData, DataCallBack);
    }

    private void DataCallBack(JsonData obj)
    {
        // handlerData runs first because it fills the counts, costs and logs that the later
        // refreshes read.
        handlerData(obj);
        tableView_myRecord.ReloadData();
        // The wheel's prizes come from the second '#' field of the plan property.
        awardsController.SetAwardsData(HandlerAwards(basePlan.property.ToArray('#')[1]));
        TimerAdd();
        UpdateTotal();
        UpdateCountButton();
        UpdateTableView();
    }
    /// <summary>
    /// Normalises each comma entry to name:amount: a lone id gets amount 1 and a third part is
    /// dropped. For example, "5,1:300,2:7:9" becomes "5:1,1:300,2:7", and entries with more than
    /// three parts add nothing.
    /// </summary>
    private string HandlerAwards(string data) {
        var str = string.Empty;
        var array = data.ToArray(',');//范围和道具
        for (int i = 0; i < array.Length; i++) {
            var element = string.Empty;
            var items = array[i].ToArray(':');
            switch (items.Length) {
                case 1://道具奖励
                    element = items[0] + ":1,";
                    break;
                case 2://货币奖励
                case 3://物品奖励
                    element = items[0] + ":" + items[1] + ",";
                    break;
            }
            str += element;
        }
        // Removes the trailing comma.
        str = str.Substring(0, str.Length - 1);
        return str;
    }
    private void UpdateTotal() {
        txt_awards.text = totalSpar.ToString("N0");
    }
    private void UpdateTableView() {
        tableView_allRecord.ReloadData();
        tableView_myRecord.ReloadData();
    }
    private void UpdateCountButton() {
        // While free spins remain, the free button shows with its count; otherwise the paid button
        // shows.
        if(freeCount > 0) {
            button_free.gameObject.SetActive(true);
            button_play.gameObject.SetActive(false);
            txt_free.text = Language.Get(48047, new string[] { freeCount.ToString() });
        }
        else {
            button_free.gameObject.SetActive(false);
            button_play.gameObject.SetActive(true);
        }
    }
    public int freeCount { get; private set; }

    int freeTimes, totalSpar;
    /// <summary>
    /// Reads free spins from '#' field 3 of the user plan property, and the one and ten costs from
    /// the part after ':' in fields 4 and 5. freeTimes 3 with sum 1 gives 2 free spins; sum 5 gives
    /// -2, which is clamped to 0.
    /// </summary>
    private void handlerData(JsonData obj)
    {
        var user_plan = DataPort.activity.GetUserPlan(basePlan.id);
        freeTimes = int.Parse(user_plan.property.ToArray('#')[3]);
        var vCount = freeTimes - user_plan.sum;
        freeCount = vCount > 0 ? vCount : 0;
        
        // Spin replies also pass through here, so they must carry total too.
        totalSpar = (int)obj["total"];

        endTime = int.Parse(basePlan.time_e);
        costOne = int.Parse(user_plan.property.ToArray('#')[4].ToArray(':')[1]);
        costTen = int.Parse(user_plan.property.ToArray('#')[5].ToArray(':')[1]);
        // Each log key is optional; any exception while loading them is swallowed so the refresh
        // continues.
        try {
            if (((IDictionary)obj).Contains("myLog")) {
                DataPort.activityYY.planLuckGameLog.Load(obj["myLog"], LuckGameLogType.MY);
            }
            if (((IDictionary)obj).Contains("luckLog")) {
                DataPort.activityYY.planLuckGameLog.Load(obj["luckLog"], LuckGameLogType.MY);
            }
            if (((IDictionary)obj).Contains("specialLog")) {
                DataPort.activityYY.planLuckGameLog.LoadSpecialLog(obj["specialLog"]);
            }
        } catch {
        }

    }



    private void TimerAdd()
    {
        // Avoids stacking a second repeating timer when data is reloaded.
        if (!IsInvoking("TimerUpdate"))
        {
            InvokeRepeating("TimerUpdate", 1f, 1);
        }
    }

    private void TimerUpdate()
    {
        // Seconds left, clamped at 0; endTime 5000 at server time 4700 gives 300.
        var count = endTime - Singleton.Instance.curServerTime;
        count = count > 0 ? count : 0;
        txt_time.text = Language.Get(48048, new string[] { 
            Func.dateFormat("d/h/m/s", count) });
    }

    private void UpdateAwards(string awards,int index = -1) {
        awardsController.SetAwardsData(awards,index);
    }

    private void Update()
    {

    }
    #endregion
    
    [SerializeField]
    public LuckyGameRunningMessageController runningMessageController;

    [SerializeField]
    private GameObject btnSkipOn, btnSkipOff;

    public void OnClickBtnSkipOn() {
        SetSkipValue(false);
        awardsController.IsSkip = false;
        SetSkip();
    }
    private void SetSkipStatus() {
        var v =  PlayerPrefs.GetInt(DataPort.user.GetUser().uid + ":LuckyGame",-1);
        // Pref 0 turns skip off and 1 turns it on; a missing key (-1) turns skip on for now and
        // then stores 0.
        if (v == 0) {
            OnClickBtnSkipOn();
        }
        else if(v == 1) {
            OnClickBtnSkipOff();
        }
        else if (v == -1) {
            OnClickBtnSkipOff();
            PlayerPrefs.SetInt(DataPort.user.GetUser().uid + ":LuckyGame", 0);
        }
    }
    private void SetSkipValue(bool value) {
        // Stored per user under uid + ":LuckyGame".
        PlayerPrefs.SetInt(DataPort.user.GetUser().uid + ":LuckyGame", value ? 1 : 0);
    }

    public void OnClickBtnSkipOff() {
        SetSkipValue(true);
        awardsController.IsSkip = true;
        SetSkip();
        
    }

    /// <summary>
    /// btnSkipOn is visible while skipping is enabled, and clicking it disables skipping.
    /// </summary>
    private void SetSkip() {
        btnSkipOn.SetActive(awardsController.IsSkip);
        btnSkipOff.SetActive(!awardsController.IsSkip);
    }
    #region onClick

    #region call for one time
    public int costOne { get; private set; }
    public int costTen { get; private set; }

    public void OnClickBtnOneTime()
    {
        // The expiry check comes first. Free spins then go straight to the request, while paid
        // spins confirm the cost and check spar inside the prompt's callback.
        if (endTime - Singleton.Instance.curServerTime < 0) {
            DataPort.tip.ViewSys(Language.Get(48049));
            return;
        }
        if (freeCount > 0) {
            CallForOneTime();
        }
        else {
            DataPort.tip.ViewAnswer(Language.Get(48050, new string[] { costOne.ToString("N0") }), delegate {
                if (DataPort.user.data.spar >= costOne) {
                    CallForOneTime();
                }
                else {
                    DataPort.tip.ViewSys(Language.Get(48051));
                }
            });
        }
    }

    public void AwardsControllerOnePlayAnimation(JsonData data)
    {
        string str_awards = (string)data["nums"];
        // A single spin passes only the first value in nums to Run.
        var array = str_awards.ToArray(',');
        awardsController.Run(int.Parse(array[0]), delegate {
            DataPort.tip.ViewUnblock();
            OnAnimationComplete(data);
        });
    }

    public void OnAnimationComplete(JsonData data)
    {
        // Unblocks again, which also covers the ten-spin path that calls this directly.
        DataPort.tip.ViewUnblock();
        OpenAwards(data);//show单次抽奖奖励
        handlerData(data);
        UpdateTotal();
        UpdateCountButton();
        UpdateTableView();
    }

    private void OpenAwards(JsonData data)
    {
        var dic = data as IDictionary;
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        List<LuckyGameTipCellVo> list = new List<LuckyGameTipCellVo>();
        // wheelAwards and types are paired by index, so types needs an entry for each award.
        if (dic.Contains("wheelAwards")) {
            var strs = (string)data["wheelAwards"];
            var array = strs.ToArray(',');
            var strsTypes = (string)data["types"];
            var arrayType = strsTypes.ToArray(',');
            for (int i = 0;i< array.Length; i++) {
                var element = new LuckyGameTipCellVo();
                element.award = array[i];
                element.type = int.Parse(arrayType[i]);
                list.Add(element);
            }
        }
        // The popup type is 1 when more than two awards came back, otherwise 0.
        dictionary.Add("type",(list.Count>2)?1:0);
        dictionary.Add("data",list);
        // Handed to the popup so it can spin again through OnClickOnceAgain.
        dictionary.Add("OnClickAction", OnClickAction);
        
        tableView_myRecord.ReloadData();

        UIViewSwitcher.LoadToState(ActivityYYSpecialPanelController.Instance.transform, "TipLuckyGameAwards", ViewState.Show, dictionary, false, false, false, delegate (GameObject o) {
        });
    }
    private Action<int> OnClickAction;
    /// <summary>
    /// 0 repeats a single spin and 1 a ten spin; both send the request directly, without the expiry
    /// check and prompts of the button handlers.
    /// </summary>
    private void OnClickOnceAgain(int d) {
        switch (d) {
            case 0:
                CallForOneTime();
                break;
            case 1:
                OnClickCallForTenTime();
                break;
        }
    }



    private void CallForOneTime()
    {
        JsonData data = new JsonData();
        data["type"] = 0;
        data["pid"] = basePlan.id;
        SocketController.api("Plan.getWheelPrize", data, delegate (JsonData d){
            // Input stays blocked until the animation completion unblocks it.
            DataPort.tip.ViewBlock();
            AwardsControllerOnePlayAnimation(d);
        });
    }
    #endregion

    #region call for ten times
    /// <summary>
    /// Reply of the last ten spin, kept for the refresh after the final animation.
    /// </summary>
    JsonData tenData;

    public void OnClickBtnTenTime()
    {
        if (endTime - Singleton.Instance.curServerTime < 0) {
            DataPort.tip.ViewSys(Language.Get(48049));
            return;
        }
        // Ten spins have no free path and always confirm the cost.
        DataPort.tip.ViewAnswer(Language.Get(48052, new string[] { costTen.ToString("N0") }), delegate {
            if (DataPort.user.data.spar >= costTen) {
                OnClickCallForTenTime();
            }
            else {
                DataPort.tip.ViewSys(Language.Get(48051));
            }
        });

    }

    private void OnClickCallForTenTime() {
        JsonData data = new JsonData();
        data["type"] = 1;
        data["pid"] = basePlan.id;
        SocketController.api("Plan.getWheelPrize", data, delegate (JsonData d) {
            tenData = d;
            DataPort.tip.ViewBlock();
            AwardsControllerTenPlayAnimation(d);
        });
    }

    private void AwardsControllerTenPlayAnimation(JsonData jd)
    {
        var strAwardsAll = (string)jd["nums"];
        var arrayAwards = strAwardsAll.ToArray(',');

        // Without skip, each target animates in turn; with skip, only the first value is passed to
        // Run. For nums "3,7,1" without skip, it runs 3, then 7 and 1 each after a 1 s delay, then
        // OnAnimationComplete.
        if (!awardsController.IsSkip) {
            listTenData.Clear();
            foreach (var str in arrayAwards) {
                listTenData.Add(int.Parse(str));
            }
            OpenTenAwards(jd);
        }
        else {
            awardsController.Run(int.Parse(arrayAwards[0]), OnAnimationTenComplete);
        }

    }

    private void OpenTenAwards(JsonData data) {
        var first = listTenData[0];
        listTenData.RemoveAt(0);
        awardsController.Run(first, OnAnimationTenComplete);
    }

    private void OnAnimationTenComplete() {
        if (listTenData.Count > 0) {
            // The head is passed before removal, since the coroutine takes its value at call time.
            StartCoroutine(DelayRun(listTenData[0], OnAnimationTenComplete));
            listTenData.RemoveAt(0);
        }
        else {
            OnAnimationComplete(tenData);
        }
    }

    /// <summary>
    /// Waits one second, then runs the next target with OnAnimationTenComplete as the callback,
    /// continuing the chain.
    /// </summary>
    private IEnumerator DelayRun(int v, Action onAnimationTenComplete) {
        yield return new WaitForSeconds(1f);
        awardsController.Run(v, OnAnimationTenComplete);
    }
    #endregion

    /// <summary>
    /// Counter that keeps test marquee messages distinct.
    /// </summary>
    int i = 0;
    /// <summary>
    /// Pushes one numbered test message into the marquee.
    /// </summary>
    public void OnClickTestOne() {//test one
        if(Instance != null) {
            var lsit = new List<LuckyGameRunningMessageVo>();
            var vo1 = new LuckyGameRunningMessageVo();
            vo1.content = "test One" + "+" + i;
            i++;
            lsit.Add(vo1);
            Instance.runningMessageController.InsertData(lsit);
        }
    }
    /// <summary>
    /// Pushes two numbered test messages in a single insert.
    /// </summary>
    public void OnClickTestTwo() {//test two
        if (Instance != null) {
            var lsit = new List<LuckyGameRunningMessageVo>();
            var vo1 = new LuckyGameRunningMessageVo();
            vo1.content = "test two 1 " + "+" + i;
            i++;
            lsit.Add(vo1);
            var vo2 = new LuckyGameRunningMessageVo();
            vo2.content = "test two 2 " + "+" + i;
            i++;
            lsit.Add(vo2);
            Instance.runningMessageController.InsertData(lsit);
        }
    }
    #endregion

    public void OnClickInfo()
    {
        // Opens the explanation tip with the current plan as its data.
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipLuckyGameExplain", ViewState.Show, basePlan, false, false, false, delegate (GameObject o) {
        });
    }

    /// <summary>
    /// Clears spin state, tells the server the wheel is closed and releases the static Instance.
    /// </summary>
    private void OnDestroy()
    {
        if (!IsInvoking("TimerUpdate"))
        {
            CancelInvoke("TimerUpdate");
        }
        listTenData.Clear();
        basePlan = null;
        JsonDataOne = null;
        tenData = null;
        OnClickAction = null;
        OnClickClose();
        Instance = null;
    }
    public void OnClickClose() {
        JsonData data = new JsonData();
        // Sends an empty payload and ignores the reply.
        SocketController.api("Plan.quitWheel", data, (d) => { });
    }
}
