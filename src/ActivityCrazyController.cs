/*
 * Runs the seven-day event screen: it loads state from the server and builds the day buttons, task
 * tabs, group progress slider and countdown. OnBeforeShowT calls GetData, and the SevenAct.open
 * reply triggers InitUI. InitUI picks the newest open day and continues through SelectDay,
 * SelectTab and UpdateRedMessage, which fill one of two panels. The static instances field lets
 * rows and day buttons call back into the live screen, and OnDestroy clears it. A once-per-second
 * repeat keeps the countdown text current.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections.Generic;
using Weak.Step;

public class ActivityCrazyController : MonoBehaviour
{
    public static ActivityCrazyController instances;

    /// <summary>
    /// Static, so it outlives the screen; it marks when the isFirst flag was last re-armed.
    /// </summary>
    private static long curZeroTime = 0;

    [SerializeField]
    private TabController tabController;

    [SerializeField]
    private SliderBoxsController sliderBoxsController;
    [SerializeField]
    private ActivityCrazyDayBtn[] activityCrazyDayBtns;

    [SerializeField]
    private ActivityCrazyPanelO activityCrazyPanelO;
    [SerializeField]
    private ActivityCrazyPanelT activityCrazyPanelT;

    [SerializeField]
    private Text txtFlock;
    [SerializeField]
    private Text txtTime;

    [SerializeField]
    private GameObject[] objTip;

    //标签选择index
    private int selectTabIndex = 0;
    /// <summary>
    /// Day numbers are 1-based, matching Base_seven.days.
    /// </summary>
    private int selectDayIndex = 1;

    //天数开启
    public int openDay;

    //活动倒计时
    private int timeEnd;

    //数据集
    private List<Base_seven> listSeven = new List<Base_seven>();

    [SerializeField]
    private GameObject[] redDays;

    [SerializeField]
    private GameObject[] redContent;
    
    private void Awake()
    {
        instances = this;
        // The reference time is set on first use. Once more than 24 hours of server time have
        // passed since then, isFirst is re-armed, so the next open request carries the first-open
        // flag again.
        if (curZeroTime == 0)
        {
            SetCurZeroTime();
        }
        if ((Singleton.Instance.curServerTime - curZeroTime) > 24 * 3600)
        {
            isFirst = true;
            SetCurZeroTime();
        }
    }

    private void SetCurZeroTime()
    {
        curZeroTime = Func.GetServerUnixTimestamp();
    }

    public void OnBeforeShowT()
    {
        GetData();

        DataPort.user.OnValueChanged += OnValueChanged;
    }

    private void OnValueChanged(User arg1, JsonData arg2)
    {
        SetSlider();
    }

    /// <summary>
    /// Static and initially true, so the first-open flag is sent only by the first GetData after
    /// start or after a 24-hour re-arm.
    /// </summary>
    private static bool isFirst = true;

    //获取数据
    private void GetData()
    {
        // The loader is shown with a 20-second fallback close in case the reply never comes.
        DataPort.loader.Open();
        CancelInvoke("closeLoad");
        Invoke("closeLoad", 20.0f);

        JsonData data = new JsonData();
        //加个判断 第一次打开发送协议
        if (isFirst)
        {
            isFirst = false;
            data["isFirst"] = 1;
        }
        SocketController.api("SevenAct.open", data, (JsonData d) =>
        {
            DataPort.loader.Close();
            try
            {
                // Once the reply arrives, the fallback is cut to one second; the try guards access
                // to a screen that may already be gone.
                if (this.gameObject)
                {
                    CancelInvoke("closeLoad");
                    Invoke("closeLoad", 1.0f);
                }
            }
            catch (Exception)
            {

            }
            InitUI();
        }, true);
    }

    private void InitUI()
    {
        //开启天数
        openDay = DataPort.seven.listBaseSeven.Count / 4;
        // There are four config entries per unlocked day, so 12 entries give openDay 3 by integer
        // division. During step 2 of the seven-day guide, openDay is forced to 1.
        if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null && WeakTip.instances.STEP_VO.GetType() == typeof(WeakTip_Step7DayActiv) && WeakTip.instances.CurrStep == 2)
        {
            openDay = 1;
        }

        //7日签到开关
        for (int i = 0, imax = this.activityCrazyDayBtns.Length;i< imax;i++)
        {
            // Buttons with index below openDay are unlocked, and the newest day's button is
            // toggled on.
            this.activityCrazyDayBtns[i].SetStatus((openDay > i));
            this.activityCrazyDayBtns[i].activityCrazyController = this;
            if (openDay == i+1)
            {
                this.activityCrazyDayBtns[i].SetToggle();
            }
        }

        //进度条赋值
        sliderBoxsController.OnClickCallback += OnClickCallback;

        //默认显示最新开启的一天
        selectDayIndex = openDay;
        // The newest open day is selected, which also fills the tabs and panels.
        SetSlider();
        SelectDay(selectDayIndex);

        //判断时间
        if (DataPort.seven.sevenActAwardTime <= Singleton.Instance.curServerTime)
        {
            // Once the award window has closed, the final text is set at once rather than waiting
            // for the repeat.
            txtTime.text = Language.Get(16001);
        }

        // Runs ActivityTime now and every second until CancelInvoke in OnDestroy.
        InvokeRepeating("ActivityTime", 0, 1f);
    }

    public void closeLoad()
    {
        try
        {
            DataPort.loader.Close();
            CancelInvoke("closeLoad");
        }catch(Exception)
        {

        }
    }

    //领取活动时间
    private void ActivityTime()
    {
        //剩余活动时间
        if (DataPort.seven.sevenActEndTime >= Singleton.Instance.curServerTime)
        {
            // While the event runs, shows the time left to its end. Over one day uses the day
            // format (e.g. 90000 seconds); 3600 seconds shows as h:m:s.
            timeEnd = DataPort.seven.sevenActEndTime - Singleton.Instance.curServerTime;
            txtTime.text = Language.Get(34067) + (timeEnd > 24 * 3600 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd));
        }
        
        //领取奖励时间
        if (DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime && DataPort.seven.sevenActAwardTime >= Singleton.Instance.curServerTime)
        {
            // After the end and until the award deadline, counts down to the deadline instead;
            // exactly at the deadline the closed text replaces it.
            timeEnd = DataPort.seven.sevenActAwardTime - Singleton.Instance.curServerTime;
            txtTime.text = Language.Get(16002) + (timeEnd > 24 * 3600 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd));

            //归零，定位找
            if (DataPort.seven.sevenActAwardTime == Singleton.Instance.curServerTime)
            {
                txtTime.text = Language.Get(16001);
            }
            
        }


    }

    //点击滚动领取
    private void OnClickCallback(int obj)
    {
        //发协议
        JsonData data = new JsonData();
        // The slider reports which group reward box was clicked; the server claims it, and the
        // slider is redrawn from the updated user data.
        data["index"] = obj;
        SocketController.api("SevenAct.getFlockAward", data, (JsonData d) =>
        {
            if (d.Keys.Contains("addWards"))
            {
                string awards = d["addWards"].ToString();
                DataPort.tip.ViewAwardList(awards, null);
            }

            SetSlider();
        }, true);
    }

    //切换天数
    public void SelectDay(int _selectIndex)
    {
        // -1 reloads the day already selected; this is used after returning from recharge.
        if (_selectIndex != -1)
        {
            selectDayIndex = _selectIndex;
        }
        //获取切换他的数值
        listSeven = DataPort.seven.listBaseSeven.FindAll(d => d.days == selectDayIndex);
        // The day's tasks, ordered by paging, give one entry per tab, so listSeven needs at least
        // as many entries as there are tab titles.
        listSeven.Sort((x, y) => x.paging.CompareTo(y.paging));

        int count = objTip.Length;

        for (int i = 0, imax = tabController.txtBtnTitle.Length; i < imax; i++)
        {
            //数值赋值
            tabController.txtBtnTitle[i].text = listSeven[i].name;

            if (count > i)
            {
                // The tip marker shows on tabs whose config property mentions flock.
                objTip[i].SetActive(listSeven[i].property.Contains("flock"));
            }
        }

        // The previous tab index is kept across day changes.
        SelectTab(selectTabIndex);
    }

    //标签切换
    //经典型:0 1 2
    //刷新型:3
    private void SelectTab(int _selectIndex)
    {
        selectTabIndex = _selectIndex;
        activityCrazyPanelO.gameObject.SetActive(false);
        activityCrazyPanelT.gameObject.SetActive(false);
        // Tabs 0 to 2 use the list panel, and tab 3 and above use the single-offer panel; both are
        // hidden first, so only one stays visible.
        if (selectTabIndex < 3)
        {
            //开启经典
            activityCrazyPanelO.gameObject.SetActive(true);
            activityCrazyPanelO.SetContent(listSeven[selectTabIndex]);
        }
        else
        {
            //打开刷新型
            activityCrazyPanelT.gameObject.SetActive(true);
            activityCrazyPanelT.SetContent(listSeven[selectTabIndex]);
        }

        UpdateRedMessage();
    }

    private void SetSlider()
    {
        // The group reward boxes get their thresholds, the user's per-box claim flags in sevenGet,
        // and the current flock count.
        sliderBoxsController.SetData(DataPort.seven.FlockData.awards,DataPort.seven.FlockData.flockNum, DataPort.user.data.sevenGet, DataPort.user.data.flock);
        txtFlock.text = DataPort.user.data.flock.ToString();
    }

    //切换标签
    public void OnClickSelectTab(int _selectTab)
    {
        SelectTab(_selectTab);
    }

    //返回
    public void OnClickCloseUI()
    {
        MainController.CloseUI("ActivityCrazy");
    }

    private void OnDestroy()
    {
        // Stops both the closeLoad fallback and the countdown repeat.
        CancelInvoke();

        DataPort.user.OnValueChanged -= OnValueChanged;

        if (sliderBoxsController != null)
        {
            sliderBoxsController.OnClickCallback -= OnClickCallback;
        }

        sliderBoxsController = null;

        // Cleared so callbacks arriving later find no controller.
        instances = null;
    }

    //刷新主界面红点状态
    public void UpdateRedMessage()
    {
        // The main screen badge is refreshed before the local dots.
        DataPort.redMessage.UpdateMessageByName("actSeven");

        try
        {
            // Days 1 to 7 map to redDays 0 to 6, and only the first three tabs of the selected day
            // get dots. Any exception stops the update silently, leaving the remaining dots as
            // they were.
            for (int i = 1; i <= 7; i++)
            {
                if (DataPort.seven.IsCanGetDay(i))
                {
                    this.redDays[i - 1].SetActive(true);
                }
                else
                {
                    this.redDays[i - 1].SetActive(false);
                }
            }

            for (int i = 0; i < 3; i++)
            {
                if (DataPort.seven.IsCanGetDayTab(selectDayIndex, i))
                {
                    this.redContent[i].SetActive(true);
                }
                else
                {
                    this.redContent[i].SetActive(false);
                }

            }
        }
        catch
        {
        }

    }
}
