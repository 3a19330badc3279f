/*
 * Drives a dialog with two parts. One is a row of time-window slots where the user claims an
 * action award, or re-claims it for spar; the other is a VIP-limited purchase of extra action.
 * Awake prepares the slot config and listTimerRefresh, and each show requests action data from the
 * server. That reply, or a ReNewBuyAction push, leads to setUserActivityAction, which rebuilds
 * userAction from DataPort.actionGet and the config and then redraws both parts. Claims and
 * purchases call the server and, on reply, show the awards and redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class TipBuyActionController : UIViewController
{
    [SerializeField]
    private UserBuyActionCell[] cells;
    [SerializeField]
    private Text txt_cost;
    [SerializeField]
    private Text txt_action;
    [SerializeField]
    private Text txt_vipleast;

    List<UserActionGet> userAction;
    Base_actionGet baseAcitvity;
    [SerializeField]
    GameObject objCan, objNon, bg;
    int OpenTime = -1;
    int sparCostGet;
    int leastTime;
    int currentTimerIndex = -1;
    List<int> listTimerRefresh;

    void OnEnable()
    {
        if (ReNewBuyAction.Instance != null)
        {
            // Server pushes refresh the slots while the view is enabled; OnDisable removes the
            // same handler so a disabled view is not updated.
            ReNewBuyAction.Instance.OnServerCallBack += SetGetActionUI;
        }
    }

    void OnDisable()
    {
        if (ReNewBuyAction.Instance != null)
        {
            ReNewBuyAction.Instance.OnServerCallBack -= SetGetActionUI;
        }
    }

    void OnDestroy()
    {
        baseAcitvity = null;
        userAction = null;
        if (listTimerRefresh != null)
        {
            listTimerRefresh.Clear();
        }
        listTimerRefresh = null;
    }

    protected override void Awake()
    {
        base.Awake();
        if (userAction == null)
        {
            userAction = new List<UserActionGet>();
        }

        if (baseAcitvity == null)
        {
            baseAcitvity = new Base_actionGet();
            baseAcitvity.property = DataPort.BaseInit.actionPro;
        }

        // One slot per status entry, so the config must hold keys "0" through tmpLen - 1.
        int tmpLen = DataPort.actionGet.userActivityAction.status.Length;

        if (listTimerRefresh == null)
        {
            listTimerRefresh = new List<int>();
            for (int i = 0; i < tmpLen; i++)
            {
                int t1 = int.Parse(baseAcitvity.propertyData[i + string.Empty]["timeS"].ToString());
                int t2 = int.Parse(baseAcitvity.propertyData[i + string.Empty]["timeE"].ToString());
                listTimerRefresh.Add(t1);
                listTimerRefresh.Add(t2);
            }
            // Builds window boundaries in seconds of the day: 0, then each slot's start and end,
            // then 86400 (24 × 60 × 60).
            listTimerRefresh.Add(24 * 60 * 60);
            listTimerRefresh.Insert(0, 0);
        }
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();

        RefreshTimer();
    }

    private void RefreshTimer()
    {
        SocketController.api("ActionGet.getActionData", new JsonData(), setUserActivityAction, true);
    }

    private void SetGetActionUI()
    {
        setUserActivityAction(null);
    }

    void setUserActivityAction(JsonData obj)
    {
        bg.SetActive(true);
        int tmpLen = DataPort.actionGet.userActivityAction.status.Length;
        for (int i = 0; i < tmpLen; i++)
        {
            UserActionGet un = new UserActionGet();
            un.id = i + 1;
            // Each slot reads the second ':'-separated field of the cost and awards config values,
            // e.g. an awards value "x:60" gives actionNum 60.
            un.status = int.Parse(DataPort.actionGet.userActivityAction.status[i]);

            string[] tmpCost = baseAcitvity.propertyData["cost"].ToString().ToArray(':');
            un.repickSpar = int.Parse(tmpCost[1]);

            string[] temp = baseAcitvity.propertyData[i + string.Empty]["awards"].ToString().ToArray(':');
            un.actionNum = int.Parse(temp[1]);
            un.award = baseAcitvity.propertyData[i + string.Empty]["awards"].ToString();
            // Config times are seconds of the day, so 43200 becomes hour 12 in the slot title.
            int hourStart = int.Parse(baseAcitvity.propertyData[i + string.Empty]["timeS"].ToString()) / 3600;
            int hourEnd = int.Parse(baseAcitvity.propertyData[i + string.Empty]["timeE"].ToString()) / 3600;
            un.titleStr = Language.Get(42001, new string[] { hourStart.ToString(), hourEnd.ToString() });

            // The first call appends one entry per slot; later calls overwrite those entries by
            // index.
            if (userAction.Count >= tmpLen)
            {
                userAction[i] = un;
            }
            else
            {
                userAction.Add(un);
            }
        }
        UpdateGetActionUI();
        UpdateBuyActionUI();
    }

    public void UpdateGetActionUI()
    {
        // Assumes userAction has at least as many entries as there are cells. The click handler is
        // attached only once per cell.
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].SetData(userAction[i], i);
            if (cells[i].OnClickCell == null)
            {
                cells[i].OnClickCell = OnClickBuyTimeAction;
            }
        }

        DataPort.redMessage.UpdateMessageByName("actionGet");
    }

    public void UpdateBuyActionUI()
    {
        Base_vip vipData = DataPort.vip.ListBase.Find(d => DataPort.user.GetUser().vip == d.lv);

        int addTime = vipData.buyPhyT;
        // Remaining purchases are the VIP level's allowance minus the purchases already made, e.g.
        // buyPhyT 5 and numAddAction 2 leave 3.
        leastTime = addTime - DataPort.user.data.numAddAction;
        if (leastTime <= 0)
        {
            objCan.SetActive(false);
            objNon.SetActive(true);
            return;
        }
        objCan.SetActive(true);
        objNon.SetActive(false);
        // The cost of the next purchase comes from the row whose num is one past the purchases
        // made; if there is no such row, no purchase is offered.
        Base_cost_get cost = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + (DataPort.user.data.numAddAction + 1).ToString(), "");
        if (cost == null)
        {
            objCan.SetActive(false);
            objNon.SetActive(true);
            return;
        }
        // Kept for the balance check in OnClickBuyAction.
        sparCostGet = cost.cost;
        txt_cost.text = cost.cost.ToString("N0");
        txt_action.text = cost.get.ToString("N0");
        txt_vipleast.text = Language.Get(42002, new string[] { DataPort.user.GetUser().vip.ToString(), leastTime.ToString() });
    }

    public void UpdateUI()
    {
        SetGetActionUI();
        UpdateBuyActionUI();
    }

    public void OnClickBuyTimeAction(UserActionGet uua, int index)
    {
        // Status 0 claims the slot, status 1 asks to pay repickSpar for actionNum before
        // re-claiming, and any other status does nothing.
        switch (uua.status)
        {
            case 0:
                JsonData jd = new JsonData();
                // The server receives the zero-based cell index, while UserActionGet.id is
                // one-based.
                jd["id"] = index;
                SocketController.api("ActionGet.getActionAwards", jd, (JsonData js) =>
                {
                    DataPort.tip.ViewAwardList(userAction[index].award);
                    setUserActivityAction(null);
                }, false);
                break;
            case 1:
                DataPort.tip.ViewAnswer(Language.Get(42003, new string[] { uua.repickSpar.ToString(), uua.actionNum.ToString() }), () =>
                {
                    JsonData jdRepick = new JsonData();
                    jdRepick["id"] = index;
                    SocketController.api("ActionGet.repick", jdRepick, (JsonData js) =>
                    {
                        DataPort.tip.ViewAwardList(userAction[index].award);
                        setUserActivityAction(null);
                    }, false);
                }, null);
                break;
            default:
                break;
        }
    }

    public void OnClickBuyAction()
    {
        long sparCount = DataPort.user.GetUser().spar;
        // The spar check comes before the remaining-purchase check, and each failure opens a
        // prompt that leads to Charge or VIP.
        if (sparCount < sparCostGet)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
            {
                MainController.OpenUI("Charge");
            });

            return;
        }
        if (leastTime <= 0)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(42004), Language.Get(42005), () =>
            {
                MainController.OpenUI("VIP");
            });

            return;
        }
        SocketController.api("Main.addAction", null, (JsonData js) =>
        {
            // Unlike UpdateBuyActionUI, this looks up the row whose num equals numAddAction
            // itself, not numAddAction + 1, and shows its get value as the action award.
            Base_cost_get cost = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + DataPort.user.data.numAddAction, "");
            DataPort.tip.ViewAwardList("action:" + cost.get);
            UpdateBuyActionUI();
        }, true);
    }

    public void OnClickOpenVIPUI()
    {
        MainController.CloseUI("TipBuyAction");
        MainController.OpenUI("VIP");
    }

    public void OnClickCloseUI()
    {
        MainController.CloseUI("TipBuyAction");
    }
}

public class UserActionGet
{
    public int id;
    public int status;
    public int actionNum;
    public int repickSpar;
    public string titleStr = string.Empty;
    public string award = string.Empty;
}
