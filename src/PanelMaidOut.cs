/*
 * Runs the maid travel screen, which shows friend maids as models in fixed slots, the headoff
 * count and the progress of the maid currently out. Its buttons send maids out, collect rewards,
 * speed up, refresh friends and buy more headoff uses. SetData either reuses cached friends or
 * asks the server through getMaidFriend, whose reply fills the static name table before the models
 * are rebuilt. updataUI reloads the outgoing maid, the VIP row and the travel list, then forces an
 * immediate Update tick. Update polls once per second, switches between the in-progress cell and
 * the one-key cell, and calls toJava at step boundaries. User and maid data change events re-run
 * updataUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using Maid;

public class PanelMaidOut : MonoBehaviour
{
    [SerializeField]
    private GameObject cellOneKeyOut;

    [SerializeField]
    private CellMaidOutIng cellOutIng;

    [SerializeField]
    private GameObject btnOneKeyImg;

    [SerializeField]
    private GameObject btnOneKey;

    [SerializeField]
    private GameObject btnGet;

    [SerializeField]
    private GameObject btnOneKeyDisable;

    [SerializeField]
    private GameObject btnAdd;

    [SerializeField]
    private Text txt_snatch;

    [SerializeField]
    private Text txt_travel;

    [SerializeField]
    private GameObject[] contSpines;

    [SerializeField]
    private GameObject moduleRes;

    [SerializeField]
    private GameObject modulesCont;

    private int hasTime;

    private User_maid vo;

    private Base_vip vip;

    private List<User_maidTravel> listTravel;

    private List<User_maid> listMaidFriend;

    public static PanelMaidOut instance;

    private Base_maidOther baseOther;

    /// <summary>
    /// Length of one travel step, in the same units as ET and curServerTime; onClickGetSpeed
    /// divides leftovers by 60 to get minutes, which treats these units as seconds.
    /// </summary>
    private int hours = 7200;

    private List<MaidOutModel> listModels = new List<MaidOutModel>();

    /// <summary>
    /// Static, so it is shared by all instances and outlives the panel. RefreshMaidCB fills it from
    /// other_info, and updataLoadModule reads it to label each friend model by uid.
    /// </summary>
    private static Dictionary<int, string> nameD = new Dictionary<int, string>();

    /// <summary>
    /// Server time of the last speed-up press or reply; onClickGetSpeed ignores presses within 2 of
    /// it.
    /// </summary>
    public int SpeedGetTime { get; private set; }

    void Awake()
    {
        Func.SetGrey(btnOneKeyDisable, true, true, true);

        // Single row with id 1; its speedup rate prices the speed-up.
        baseOther = Singleton.Instance.DBH.SelectFirstDB<Base_maidOther>("base_maid_other", "id=1", string.Empty);
        // Both events resolve to the setEvent overloads, which only call updataUI; OnDestroy
        // removes them.
        DataPort.user.onValueChanged += setEvent;
        DataPort.maid.onValueChanged += setEvent;
    }
    public void SetData(MaidOpenVO openVo)
    {
        // A non-null openVo without isResh reuses the friends already held in DataPort.maid. A
        // null openVo, or one asking for a refresh, goes to the server with type 1.
        if (openVo != null && !openVo.isResh)
        {
            listMaidFriend = DataPort.maid.getAllFirend();
            updataLoadModule();
            updataUI();
        }
        else
        {
            getMaidFriend(1);
        }
    }
    /// <summary>
    /// Clears the refresh cooldown flag so it cannot stay set if the panel is hidden before
    /// delayClick finishes.
    /// </summary>
    void OnDisable()
    {
        clickIng = false;
        StopCoroutine(delayClick());
    }

    /// <summary>
    /// 玩家主动请求  type基本1 刷新0
    /// </summary>
    /// <param name="type"></param>
    private void getMaidFriend(int type)
    {
        UnityEngine.Debug.Log("显示加载MaidOut:getMaidFriend()");
        // Any pending closeLoad is cancelled first, and a 20-second Invoke closes the loader if no
        // reply arrives.
        CancelInvoke();
        DataPort.loader.Open();
        Invoke("closeLoad", 20);
        JsonData data = new JsonData();
        data["type"] = type;
        SocketController.api("Maid.RefreshMaid", data, RefreshMaidCB);
    }

    private void RefreshMaidCB(JsonData obj)
    {
        UnityEngine.Debug.Log("关闭加载MaidOut:RefreshMaidCB()");
        DataPort.loader.Close();
        // The reply may arrive after the component is gone; then the check fails or throws, and
        // the empty catch lets the rest of the reply still be processed.
        try
        {
            if (gameObject)
            {
                CancelInvoke();
                Invoke("closeLoad", 1);
            }
        }
        catch (Exception)
        {
        }
        // The name table is rebuilt from scratch on every reply.
        nameD.Clear();
        if (((IDictionary)obj).Contains("other_info"))
        {
            JsonData o = obj["other_info"];
            if (o.IsArray)
            {
                for (int j = 0; j < o.Count; j++)
                {
                    nameD.Add((int)o[j]["uid"], (string)o[j]["name"]);
                }
            }
        }
        // Without other_maid, the old models stay and only the status UI refreshes.
        if (((IDictionary)obj).Contains("other_maid"))
        {
            DataPort.maid.LoadFriend(obj["other_maid"]);
            print("网友长度"+ obj["other_maid"].Count);
            listMaidFriend = DataPort.maid.getAllFirend();
            updataLoadModule();
        }
        updataUI();
    }

    public void closeLoad()
    {
        try
        {
            DataPort.loader.Close();
            CancelInvoke();
        }
        catch (Exception)
        {
        }
    }

    private void updataLoadModule()
    {
        // Old models are destroyed before new ones are built, so the slots never hold two sets.
        for (int i = 0; i < listModels.Count; i++)
        {
            Destroy(listModels[i].gameObject);
        }
        listModels.Clear();

        // Friend i goes into slot contSpines[i]. A friend beyond the slot count, or one with no
        // name in nameD, throws inside the try and gets no entry in listModels, and the loop goes
        // on.
        for (int i = 0; i < listMaidFriend.Count; i++)
        {
            GameObject temp = Instantiate(moduleRes);

            MaidOutModel model = temp.GetComponent<MaidOutModel>();
            try
            {
                model.setData(listMaidFriend[i], contSpines[i].transform, nameD[listMaidFriend[i].uid]);
                listModels.Add(model);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Accumulates frame time; Update does its work once t passes 1. Setting t to 2 makes the next
    /// Update call run the check at once.
    /// </summary>
    private float t;
    //轮询判断出战中 还是 已经出战完成 的ui显示
    private void Update()
    {
        t += Time.deltaTime;
        if (t > 1)
        {
            t = 0;
            // After toJava, the next five one-second ticks are skipped unless OneTimeAward clears
            // the pause sooner.
            if (isToJava > 0)
            {
                isToJava--;
                return;
            }
            if (vo != null)
            {
                // Remaining travel time of the outgoing maid; a positive value means a step is in
                // progress.
                hasTime = vo.ET - Singleton.Instance.curServerTime;
                if (hasTime > 0)
                {
                    if (!cellOutIng.gameObject.activeSelf)
                    {
                        cellOutIng.gameObject.SetActive(true);
                    }
                    if (cellOneKeyOut.gameObject.activeSelf)
                    {
                        cellOneKeyOut.gameObject.SetActive(false);
                    }

                    // Example: travelMaxNum 3, hours 7200 and hasTime 10000. Steps done are (21600
                    // − 10000) / 7200 = 1, overTime is 2800, p is about 0.389, and the slide shows
                    // about 0.611 of the current step.
                    int hd = ((hours * DataPort.maid.travelMaxNum) - hasTime) / hours;
                    //个位数的分钟数 只为了做滑动 ->跟除小时对齐
                    overTime = hasTime % hours;
                    //占小时的比例
                    float p = (float)(overTime) / (float)hours;

                    // Landing exactly on a step boundary asks the server for that step's award.
                    if (overTime == 0)
                    {
                        toJava();
                    }
                    cellOutIng.setSlide(1 - p, overTime, hd);
                }
                else
                {
                    // If the previous tick left overTime at 1, the final step's award is
                    // requested. overTime then becomes -1, which onClickGetSpeed treats as nothing
                    // to speed up.
                    if (overTime == 1)
                    {
                        toJava();
                    }
                    overTime = -1;
                    //再请求服务器替主角 拿一波数据
                    if (cellOutIng.gameObject.activeSelf)
                    {
                        cellOutIng.gameObject.SetActive(false);
                    }
                    if (!cellOneKeyOut.gameObject.activeSelf)
                    {
                        cellOneKeyOut.gameObject.SetActive(true);
                    }
                    // Finished travels waiting for collection show the get button, but only when
                    // no award request is pending.
                    if (listTravel.Count > 0 && isToJava == 0)
                    {
                        txt_travel.text = Language.Get(31015);
                        btnGet.gameObject.SetActive(true);
                        btnOneKey.gameObject.SetActive(false);
                        btnOneKeyImg.gameObject.SetActive(false);
                        btnOneKeyDisable.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Shows the sends left as travelMaxNum minus maidNum over travelMaxNum; 3
                        // allowed with 1 used gives 2/3. When none are left, the greyed copy
                        // replaces the one-key button.
                        txt_travel.text = Language.Get(31016) + (DataPort.maid.travelMaxNum - DataPort.user.data.maidNum) + "/" + DataPort.maid.travelMaxNum;
                        btnGet.gameObject.SetActive(false);
                        if (DataPort.user.data.maidNum >= DataPort.maid.travelMaxNum)
                        {
                            btnOneKeyDisable.gameObject.SetActive(true);
                            btnOneKey.gameObject.SetActive(false);
                            btnOneKeyImg.gameObject.SetActive(true);
                        }
                        else
                        {
                            btnOneKey.gameObject.SetActive(true);
                            btnOneKeyImg.gameObject.SetActive(true);
                            btnOneKeyDisable.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fails with a message when the headoff uses left equal zero or the maid function is not open,
    /// and returns true otherwise.
    /// </summary>
    public static bool isCanFight()
    {
        User_maid vo = DataPort.maid.GetCurrMaid();
        Base_vip _vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);

        if (_vip.headoff - DataPort.user.data.headoffNum == 0)
        {
            DataPort.tip.ViewSys(Language.Get(31017), false);
            return false;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.n女仆))
        {
            DataPort.tip.ViewSys(Language.Get(36), false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Number of one-second ticks Update still skips while an award request is pending.
    /// </summary>
    private int isToJava = 0;

    /// <summary>
    /// Pauses Update for five ticks and requests the award; the reply only clears the pause.
    /// </summary>
    private void toJava()
    {
        isToJava = 5;
        SocketController.api("Maid.OneTimeAward", new JsonData(), OneTimeAward);
    }

    private void OneTimeAward(JsonData obj)
    {
        isToJava = 0;
    }

    private void setEvent(User obj)
    {
        updataUI();
    }
    private void setEvent(User_maid obj)
    {
        updataUI();
    }

    void Start()
    {
        instance = this;
    }

    public void updataUI()
    {
        if (GameInfo.isLoadFight && !GameInfo.isFightEnd)
        {
            return;
        }
        vo = DataPort.maid.GetOutMaid();
        vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);

        listTravel = DataPort.maid.GetDataAllTravel();

        cellOutIng.setData(vo, listTravel);

        // Headoff uses left are the VIP limit minus uses spent; below 1, the add button appears.
        txt_snatch.text = Language.Get(31018) + (vip.headoff - DataPort.user.data.headoffNum) + "/" + vip.headoff;
        if (vip.headoff - DataPort.user.data.headoffNum < 1)
        {
            btnAdd.gameObject.SetActive(true);
        }
        else
        {
            btnAdd.gameObject.SetActive(false);
        }

        // Runs the timer check now instead of waiting up to a second.
        t = 2;
        Update();

        UpdateRedMessage();
    }
    private void UpdateRedMessage()
    {
        // Red-dot markers are refreshed by path, from the one-key and record entries up to the
        // menu entry.
        DataPort.redMessage.UpdateMessageByName("maid/out/onekey");
        DataPort.redMessage.UpdateMessageByName("maid/out/record");
        DataPort.redMessage.UpdateMessageByName("maid/out");
        DataPort.redMessage.UpdateMessageByName("menu/maid");
    }
    public void onClickLog()
    {
        MaidTipManage.instance.ShowLog(null);
    }

    public void onClickOneKeyOut()
    {
        // When every send slot is used, a tip is shown instead of the send dialog.
        if (DataPort.user.data.maidNum >= DataPort.maid.travelMaxNum)
        {
            DataPort.tip.ViewSys(Language.Get(31019), false);
            return;
        }
        MaidTipManage.instance.ShowOut(null);
    }

    public void onClickGet()
    {
        MaidTipManage.instance.ShowOutGet(vo);
    }
    /// <summary>
    /// -1 means no step is in progress; otherwise it holds the time left in the current step.
    /// </summary>
    private int overTime = -1;
    /// <summary>
    /// Active only while a step is in progress, with presses within 2 of SpeedGetTime ignored.
    /// </summary>
    public void onClickGetSpeed()
    {
        if (overTime != -1)
        {
            if (Singleton.Instance.curServerTime - SpeedGetTime < 2)
            {
                return;
            }
            SpeedGetTime = Singleton.Instance.curServerTime;

            int temp = overTime / 60;
            // Cost is the whole minutes left in the step times speedup, rounded up. Example:
            // overTime 2800 gives 46 minutes, and with speedup 2 the cost is 92.
            int cost = (int)Math.Ceiling(((double)(temp * baseOther.speedup)));
            DataPort.tip.ViewAnswer(Language.Get(31020, new string[] { cost.ToString() }), () =>
            {
                JsonData jd = new JsonData();
                jd["mid"] = vo.mid;
                SocketController.api("Maid.EndOnceTravel", jd, EndOnceTravel);
            });
        }
    }
    private void EndOnceTravel(JsonData obj)
    {
        // The reply resets the press window and forces an immediate refresh.
        SpeedGetTime = Singleton.Instance.curServerTime;
        t = 2;
        updataUI();
    }

    private bool clickIng;

    public void onClickRefresh()
    {
        // With no headoff uses left, refresh switches to the purchase flow.
        if (vip.headoff - DataPort.user.data.headoffNum < 1)
        {
            onClickAdd();
            return;
        }
        if (clickIng)
        {
            DataPort.tip.ViewSys(Language.Get(31021), false);
            return;
        }
        // clickIng blocks further refreshes for 4 seconds through delayClick; manual refreshes use
        // type 0.
        clickIng = true;
        StartCoroutine(delayClick());
        getMaidFriend(0);
    }

    public void onClickAdd()
    {
        Base_vip _vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        // Every purchase for this VIP level is used. The first higher level in ListBase order with
        // a larger buyHeadOff is suggested, or a limit message is shown if there is none.
        if (_vip.buyHeadOff == DataPort.user.data.buyHeadoff)
        {
            List<Base_vip> vips = DataPort.vip.ListBase.FindAll(v => (v.lv > DataPort.user.data.vip));
            if (vips != null && vips.Count > 0)
            {
                for (int i = 0; i < vips.Count; i++)
                {
                    if (vips[i].buyHeadOff > _vip.buyHeadOff)
                    {
                        DataPort.tip.ViewAnswer(Language.Get(31022, new string[] { vips[i].lv.ToString(), vips[i].buyHeadOff.ToString() }) + "\n" +
                            Language.Get(31023), () =>
                        {
                            // i still holds the matched index when this runs because the method
                            // returns right after showing the dialog.
                            MainController.OpenUI("VIP", null, new VipSelectType(vips[i].lv), false, false, null);
                        });
                        return;
                    }
                }
            }
            DataPort.tip.ViewSys(Language.Get(31024), false);
            return;
        }
        // Price row for the next purchase: type 2 with num equal to purchases made plus one.
        Base_cost_get baseGet = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=2 and num=" + (DataPort.user.data.buyHeadoff+1), string.Empty);

        // Purchases left for this VIP level, written in red when 0.
        int p = _vip.buyHeadOff - DataPort.user.data.buyHeadoff;

        DataPort.tip.ViewAnswer(Language.Get(31025, new string[] { baseGet.cost.ToString(), baseGet.get.ToString() }) + "\n" +
            Language.Get(31026) + (p == 0 ? "<color=#ff0000>0</color>" : p.ToString()) + "/" + _vip.buyHeadOff,
            ()=>
            {
                // The balance is checked only on confirmation; too little opens a prompt that
                // leads to the Charge UI.
                if (baseGet.cost > DataPort.user.data.spar)
                {
                    DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
                    {
                        MainController.OpenUI("Charge");
                    });
                    return;
                }
                JsonData jd = new JsonData();
                SocketController.api("Maid.BuyHeadOff", jd, BuyHeadOff);

            });
    }

    private void BuyHeadOff(JsonData obj)
    {
    }

    public void onClickFormat()
    {
        ForamtionData _data = new ForamtionData();
        _data.curFormationType = FormationType.MAID;
        // The friend models are hidden while the formation view is open, and formatCB shows them
        // again once that view's second state transform finishes entering.
        UIViewSwitcher.LoadToState(MainController.ContainerNormal.transform, "Formation", ViewState.Show, _data, true, false, false, (o) =>
        {
            modulesCont.gameObject.SetActive(false);
            UIView view = o.GetComponent<UIView>();
            view.stateTransform[1].callAfterEnterState.AddListener(formatCB);
        });
    }
    private void formatCB()
    {
        modulesCont.gameObject.SetActive(true);
    }

    public void onClickRule()
    {
        DataPort.tip.ViewExplain(2);
    }

    /// <summary>
    /// Cooldown for onClickRefresh: clickIng clears after 4 seconds.
    /// </summary>
    private IEnumerator delayClick()
    {
        yield return new WaitForSeconds(4);
        clickIng = false;
    }

    /// <summary>
    /// Cancels the pending loader close, unsubscribes the data handlers and clears instance.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
        StopCoroutine(delayClick());
        DataPort.user.onValueChanged -= setEvent;
        DataPort.maid.onValueChanged -= setEvent;
        instance = null;
    }
}
