/*
 * Drives a betting wheel screen. On show it asks the server for the wheel's state, fills the cells
 * from the user's award list, and runs a per-second countdown that asks the server to reset the
 * wheel once it runs out. A player either picks one cell or lets a free spin pick one at random,
 * and confirms any paid cost. Plan.lottery then returns the landing index, which TurnTable
 * animates while DiscLightManage lights the sector under the pointer. The isRefresh flag ties
 * these together: it is cleared for the whole spin, so neither UpdataUI nor the timed reset runs,
 * and only the lose blink or the closing award view sets it again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class ActivTurnDisc : UIViewController<ActivTurnDiscVo> {
    [SerializeField]
    private Text txtTime;//刷新时间
    [SerializeField]
    private Text txtRefresh;//刷新消耗
    [SerializeField]
    private Text txtActiv;//行动消耗

    [SerializeField]
    private ActivCellTurnDisc[] listDiscCell;

    [SerializeField]
    private Transform point;

    [SerializeField]
    private TurnTable run;

    [SerializeField]
    private GameObject noClickObj;

    [SerializeField]
    private Button btnFree;

    [SerializeField]
    private Button btnSpar;

    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private GameObject tipDialog;

    [SerializeField]
    private Text txtTiupInfo;

    [SerializeField]
    private GameObject LoseTip;
    [SerializeField]
    private RectTransform finger;

    [SerializeField]
    private Image[] faces;

    [SerializeField]// 转盘灯光管理器
    private DiscLightManage lightManage;


    [SerializeField]// 信息提示
    private GameObject tipInfo;

    [SerializeField]// 服务器提示
    private Text txtTipSeverInfo;

    [SerializeField]// 声音
    private AudioClip soundRun;

    [SerializeField]// 声音
    private AudioClip soundLose;

    [SerializeField]// 声音
    private AudioClip soundWin;


    /// <summary>
    /// Raw prize text from Plan.initBetting, passed unchanged to the TurnDiscList view by
    /// onClickAwardList.
    /// </summary>
    private string allAward;

    /// <summary>
    /// Server-time second at which the wheel resets; -1 until a response supplies it, which keeps
    /// updataTime showing dashes.
    /// </summary>
    private int time = -1;// 抽奖倒计时
    private bool isRefresh = true;// 是否可以刷新
    /// <summary>
    /// updataTime writes the remaining seconds here, and toRefrestTimeApi overwrites it with the
    /// server time of the reset request it sends.
    /// </summary>
    private int refreshTimeCurrTime;// 当前刷新时间 倒计时在1分钟内  不能刷新数据

    private User_planBetting userData;// 用户数据
    private Base_plan_betting activBaseData;// 行动消耗基础数值
    private Base_cost_get refreshBaseData;// 刷新消耗的基础数据
    private System.Action tipDialogCB;// 行动消耗 花费刺子提示层点击回调事件

    private Base_plan bp;
    private System.Action OnClose;    

    protected override void Awake()
    {
        base.Awake();
        txtActiv.text = "0";
        LoseTip.gameObject.SetActive(false);
        tipDialog.gameObject.SetActive(false);
        btnSpar.gameObject.SetActive(false);
        btnSpar.gameObject.SetActive(true);

        // A missing key reads as 1, so the extra prompt before a paid spin with no cell chosen is
        // on by default; onClickisTip writes the key back per uid.
        toggle.isOn = PlayerPrefs.GetInt(DataPort.user.data.uid + "DiscTip", 1) == 1;
        noClickObj.gameObject.SetActive(false);

        txtTime.text = Language.Get(48079) + ":--:--:--";
        txtRefresh.text = "10";

        setFace(0);
        tipInfo.gameObject.SetActive(false);
    }

    void Start()
    {
        // Ticks the countdown every second from the first frame until the object is destroyed.
        InvokeRepeating("updataTime", 0, 1);
        // Any change to the user's betting data redraws the cells; OnDestroy removes this handler
        // again.
        DataPort.planBetting.OnValueChange += onChangValue;
    }
    // 数据发生变化 
    private void onChangValue(User_planBetting obj)
    {
        UpdataUI();
    }
    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        // Both are kept from the show data so onClickClose can fire the callback once and later
        // requests can use the same id.
        this.bp = Data.bp;
        this.OnClose = Data.callBack;

        initApi();

    }

    // 初始化数据
    private void initApi()
    {
        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        SocketController.api("Plan.initBetting", jd, (JsonData p) =>
        {
            if (((IDictionary)p).Contains("bettingFreshTime"))
            {
                // The first countdown target gets ten extra seconds on top of the server value,
                // while the reset response in toRefrestTimeApi stores its value as is.
                this.time = int.Parse(p["bettingFreshTime"].ToString()) + 10;
            }

            if (((IDictionary)p).Contains("base_plan_betting"))
            {
                DataPort.planBetting.LoadBase(p["base_plan_betting"]);
            }
            if (((IDictionary)p).Contains("prize"))
            {
                allAward = p["prize"].ToString();
            }
            // Runs even when none of the keys came back, drawing from whatever
            // DataPort.planBetting already holds.
            UpdataUI();
        });
    }

    void updataTime()
    {
        if (time == -1)
        {
            txtTime.text = "--:--:--";
            return;
        }
        // Example: a time of 1000 at server time 940 leaves 60 seconds, shown through
        // Func.dateFormat; at 1000 or later the label shows zero and a reset is tried on each
        // tick.
        refreshTimeCurrTime = time - Singleton.Instance.curServerTime;
        if (refreshTimeCurrTime > 0)
        {
            txtTime.text = Language.Get(48079) + ":" + Func.dateFormat("xx:xx:xx", refreshTimeCurrTime);
        }
        else
        {
            txtTime.text = Language.Get(48079) + ":00:00:00";
            toRefrestTimeApi();
        }
    }
    // 在1分钟之内 判断为不能刷新
    private void toRefrestTimeApi()
    {
        // No reset while a spin or its result display is in progress, matching the guard in
        // UpdataUI.
        if (isRefresh == false)
        {
            return;
        }
        // Also skipped when server time minus refreshTimeCurrTime is under 60; the field is set to
        // the request time just below, before sending.
        if (Singleton.Instance.curServerTime - refreshTimeCurrTime < 60)
        {
            return;
        }
        refreshTimeCurrTime = Singleton.Instance.curServerTime;
        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        SocketController.api("Plan.resetBetting", jd, (JsonData p) =>
        {
            if (((IDictionary)p).Contains("bettingFreshTime"))
            {
                // Stores the next reset target and turns off the blinking selection light.
                this.time = int.Parse(p["bettingFreshTime"].ToString());
                lightManage.StopFlashOne();
            }
        });

    }
    // 更新UI
    public void UpdataUI()
    {
        // Skipped during a spin so the cells and lights are not redrawn under the animation; the
        // end of the spin calls this again.
        if (isRefresh == false)
        {
            return;
        }
        userData = DataPort.planBetting.GetUser();
        string[] ss = null;
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            if (userData.award.Length > i)
            {
                // Each award entry is split on '|'; field 0 and the integer field 2 go to the
                // cell, along with its position and the click handler. Cells past the end of the
                // award list keep their old data.
                ss = userData.award[i].ToArray('|', true, true);
                listDiscCell[i].setData(ss[0], int.Parse(ss[2]), i, onClickCell);
            }

        }
        // 清理选中状态
        clearSelectStatus();
        //设置按钮状态
        setBtnStatus();

        List<Base_cost_get> listRefreshCost = Singleton.Instance.DBH.SelectDB<Base_cost_get>("base_cost_get", "type=5");
        // Picks the refresh cost tier by scanning the type-5 rows from last to first; the first
        // row whose num is at most the user's count plus one wins. Example: rows with num 1, 3, 6
        // and a userData.num of 3 give 4, which skips 6 and takes 3. If no row matches, the
        // previous tier and label stay.
        int refreashMarkCurr = userData.num + 1;
        for (int i = listRefreshCost.Count - 1; i >= 0; i--)
        {
            if (refreashMarkCurr >= listRefreshCost[i].num)
            {
                refreshBaseData = listRefreshCost[i];
                break;
            }
        }
        if (refreshBaseData != null)
        {
            txtRefresh.text = refreshBaseData.cost.ToString("N0") + "";
        }
    }

    /// <summary>
    /// 设置按钮状态 
    /// </summary>
    private void setBtnStatus()
    {
        // Exactly one of the two buttons shows: the free one while free spins remain, the paid one
        // otherwise.
        btnSpar.gameObject.SetActive(userData.free == 0);
        btnFree.gameObject.SetActive(userData.free > 0);

        int index = selectIndex();
        // 如果选中
        if (index != -1)
        {
            setFace(1);
        }
        else
        {
            setFace(0);
        }

        // A light stays on for the cell picked now and for every cell marked IsSelectOld, using
        // the cell index as the light index.
        List<int> flashIndex = new List<int>();
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            if (listDiscCell[i].IsSelect || listDiscCell[i].IsSelectOld)
            {
                flashIndex.Add(i);
            }
        }
        this.lightManage.setLightBuyIndexs(flashIndex);

        // The paid button is greyed and inert only when nothing is picked now and no earlier pick
        // (areaOld) exists.
        if (btnSpar.gameObject.activeSelf && index == -1 && userData.areaOld == 0)
        {
            btnSpar.enabled = false;
            Func.SetGrey(btnSpar.gameObject, true);
        }
        else
        {
            btnSpar.enabled = true;
            Func.SetGrey(btnSpar.gameObject, false);
        }

        //行动消耗
        int num = index == -1 ? 0 : 1;
        // The cost tier counts picked areas: one for the current pick, plus areaOld, with a
        // minimum of 1. Example: an areaOld of 2 plus a current pick gives 3, so the base row with
        // num 3 sets the cost. If no row matches, the label shows 0 and activBaseData is left
        // null.
        num += userData.areaOld;
        if (num == 0)
        {
            num = 1;
        }
        activBaseData = DataPort.planBetting.ListBase().Find(p => p.num == num);
        if (activBaseData != null)
        {
            txtActiv.text = activBaseData.cost + "";
        }
        else
        {
            txtActiv.text = "0";
        }
    }

    public void onClickRefResh()
    {
        // Checks the balance locally before asking the server; a shortfall offers the Charge
        // screen instead.
        if (DataPort.user.data.spar < refreshBaseData.cost)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
            {
                MainController.OpenUI("Charge");
            });
            return;
        }

        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;

        // Only the light is reset here; no wheel data is read from this response.
        SocketController.api("Plan.refreshBetting", jd, (JsonData p) =>
        {
            // 刷新灯光
            this.lightManage.StopFlashOne();
        });
    }
    /// <summary>
    /// 点击行动
    /// </summary>
    public void onClickAction()
    {
        // 如果需要消费而刺子不足
        if (userData.free == 0 && DataPort.user.data.spar < activBaseData.cost)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
            {
                MainController.OpenUI("Charge");
            });
            return;
        }

        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        int selectIndex = -1;
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            if (listDiscCell[i].IsSelect)
            {
                selectIndex = i;
                break;
            }
        }
        // 如果有选中的
        if (selectIndex != -1)
        {
            jd["index"] = selectIndex;

            // For a paid spin on a chosen cell, the request waits for the confirm dialog, whose
            // stored callback sends the same jd. A free spin falls through to the send at the end.
            if (userData.free == 0)
            {
                txtTiupInfo.text = Language.Get(48081, new string[] { activBaseData.cost.ToString() });
                this.tipDialogCB = () =>
                {
                    toApiActiv(jd);
                };
                this.tipDialog.gameObject.SetActive(true);
                return;
            }
        }
        else
        {// 如果没有选中

            // A paid spin with nothing chosen sends no index. With the toggle on, a general prompt
            // comes before the cost dialog.
            if (userData.free == 0)
            {
                if (toggle.isOn)
                {
                    DataPort.tip.ViewAnswerGo(Language.Get(48082), Language.Get(48077), () =>
                    {
                        txtTiupInfo.text = Language.Get(48081, new string[] { activBaseData.cost.ToString() });
                        this.tipDialogCB = () =>
                        {
                            toApiActiv(jd);
                        };
                        this.tipDialog.gameObject.SetActive(true);
                    });
                }
                else
                {
                    txtTiupInfo.text = Language.Get(48081, new string[] { activBaseData.cost.ToString() });
                    this.tipDialogCB = () =>
                    {
                        toApiActiv(jd);
                    };
                    this.tipDialog.gameObject.SetActive(true);
                }
            }
            else
            {
                // For a free spin with nothing chosen, after the prompt one cell is chosen at
                // random from those neither picked now nor picked before. It is marked selected
                // and sent as the index.
                DataPort.tip.ViewAnswerGo(Language.Get(48083), Language.Get(48077), () =>
                 {
                     List<ActivCellTurnDisc> listSelect = new List<ActivCellTurnDisc>();
                     for (int i = 0; i < listDiscCell.Length; i++)
                     {
                         //如果没有选中
                         if (listDiscCell[i].IsSelectOld == false && listDiscCell[i].IsSelect == false)
                         {
                             listSelect.Add(listDiscCell[i]);
                         }
                     }
                     ActivCellTurnDisc currSelectCell = listSelect[0];
                     // 如果可选不止一个分区  则随机选中一个
                     if (listSelect.Count > 1)
                     {
                         int rndIndex = 0;
                         System.Random Rnd = new System.Random();
                         rndIndex = Rnd.Next(0, listSelect.Count);
                         currSelectCell = listSelect[rndIndex];
                     }
                     currSelectCell.IsSelect = true;
                     jd["index"] = currSelectCell.Index();
                     toApiActiv(jd);
                 });
            }
            // Every no-selection path stops here; its request is sent only from the callbacks
            // above.
            return;
        }


        // Reached only with a chosen cell on a free spin.
        toApiActiv(jd);
    }    

    // 清理选中的状态
    private void clearSelectStatus()
    {
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            listDiscCell[i].IsSelect = false;
        }
    }
    // 转盘中选中的分区下标
    private int selectIndex()
    {
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            if (listDiscCell[i].IsSelect)
            {
                return i;
            }
        }
        return -1;
    }
    // 设置表情
    public void setFace(int index)
    {
        for (int i = 0; i < faces.Length; i++)
        {
            faces[i].gameObject.SetActive(index == i);
        }
    }

    /// <summary>
    /// 调用抽奖API
    /// </summary>
    /// <param name="jd"></param>

    private void toApiActiv(JsonData jd)
    {
        tipInfo.gameObject.SetActive(false);
        // Blocks UpdataUI and timed resets until the spin result has been shown.
        isRefresh = false;
        SocketController.api("Plan.lottery", jd, (JsonData p) =>
        {
            lightManage.StopFlashOne();
            this.setFace(1);
            if (((IDictionary)p).Contains("index"))
            {
                int index = int.Parse(p["index"].ToString());
                print("去到第几个" + index);
                // Covers the screen against clicks until the result flow turns it off again.
                noClickObj.gameObject.SetActive(true);
                int currindex = 0;//当前的灯光下标
                int oldindex = 0;//上一次的灯光下标
                // Spins from the pointer's current z angle over 8 sectors, and 0 laps keeps
                // TurnTable's configured lap count. Each step rotates the pointer and lights the
                // nearest sector, playing the tick sound when that sector changes.
                run.setData(point.localEulerAngles.z, 8, 0, index, (float f) =>
                 {
                     point.localEulerAngles = new Vector3(0, 0, f);

                     currindex = lightManage.setLightBuyAngle(f);
                     if (currindex != oldindex)
                     {
                         oldindex = currindex;
                         if (soundRun != null)
                         {
                             Common.SoundManager.I.PlayKeySound2D(soundRun);
                         }
                     }
                 }, () =>
                 {
                     // Any server message is shown in the info panel, whether or not the spin won.
                     if (((IDictionary)p).Contains("info"))
                     {
                         tipInfo.gameObject.SetActive(true);
                         txtTipSeverInfo.text = p["info"].ToString();
                     }
                     // 如果有添加奖励
                     if (((IDictionary)p).Contains("addWards"))
                     {
                         ShowAward(p["addWards"].ToString());
                         setFace(3);
                         Common.SoundManager.I.PlayKeySound2D(soundWin);
                     }
                     else
                     {
                         // On a loss the landed sector blinks three times, and the end of that
                         // blink lifts the click block and redraws the wheel.
                         Common.SoundManager.I.PlayKeySound2D(soundLose);
                         // 恢复灯光
                         lightManage.StartFlashOneBuyAngle(point.localEulerAngles.z, 3, () =>
                         {
                             this.isRefresh = true;
                             noClickObj.gameObject.SetActive(false);
                             this.UpdataUI();
                         });
                         //弹提示
                         int isshow = PlayerPrefs.GetInt(DataPort.user.data.uid + "DiscLoseTip", 1);
                         // The lose tip shows once per uid because the key is cleared the first
                         // time; the finger moves depending on whether cell 5 is still unpicked.
                         if (isshow == 1)
                         {
                             PlayerPrefs.SetInt(DataPort.user.data.uid + "DiscLoseTip", 0);
                             if (listDiscCell[5].IsSelectOld == false && listDiscCell[5].IsSelect == false)
                             {
                                 finger.anchoredPosition = new Vector2(-112, -118);
                             }
                             else
                             {
                                 finger.anchoredPosition = new Vector2(0, -156);
                             }
                             LoseTip.gameObject.SetActive(true);
                         }
                     }
                     // Face 3 marks a win and face 2 a loss; on a win ShowAward has already set
                     // face 3.
                     if (((IDictionary)p).Contains("addWards"))
                     {
                         setFace(3);
                     }
                     else
                     {
                         setFace(2);
                     }
                 });
            }
        });
    }

    // 显示奖励
    private void ShowAward(string award)
    {
        // Input stays blocked while all lights alternate, and on tick count 7 the TipEggAwards
        // view opens with the award text. Once that view's second state finishes entering, the
        // lights stop, input returns and the wheel redraws.
        noClickObj.gameObject.SetActive(true);
        lightManage.StartFlashAll(7, () =>
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEggAwards", ViewState.Show, award, true, false, false, (o) =>
            {
                UIView view = o.GetComponent<UIView>();
                view.stateTransform[1].callAfterEnterState.AddListener(() =>
                {
                    noClickObj.gameObject.SetActive(false);
                    lightManage.StopFlashAll();
                    isRefresh = true;
                    this.UpdataUI();
                });
            });
        }, null);
    }

    /// <summary>
    /// 点击帮助
    /// </summary>
    public void onClickHelp()
    {
        DataPort.tip.ViewExplain(15);
    }

    public void onClickLoseTip()
    {
        LoseTip.gameObject.SetActive(false);
    }
    public void onClickAwardList()
    {
        MainController.OpenUI("TurnDiscList", MainController.ContainerFrontTop, this.allAward);
    }


    /// <summary>
    /// 行动消耗花费 点击关闭提示弹出层
    /// </summary>
    public void onClickTipClose()
    {
        // Clearing the callback means a later confirm does nothing until a new action stores one.
        this.tipDialog.gameObject.SetActive(false);
        this.tipDialogCB = null;
    }

    public void onClickTipEnter()
    {
        // Runs the stored request before closing, because closing clears it.
        if (this.tipDialogCB != null)
        {
            this.tipDialogCB();
        }
        this.onClickTipClose();
    }

    public void onClickisTip()
    {
        PlayerPrefs.SetInt(DataPort.user.data.uid + "DiscTip", toggle.isOn ? 1 : 0);
    }

    public void onClickCell(ActivCellTurnDisc _cell)
    {
        // Keeps at most one cell selected; the clicked cell's own flag is left as the cell set it.
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            // 不是当前点击的cell 则变为false
            if (_cell != listDiscCell[i])
            {
                listDiscCell[i].IsSelect = false;
            }
        }
        setBtnStatus();

        if (_cell.IsSelect)
        {
            // A count of 0 makes the selected cell's light blink until it is stopped.
            lightManage.StartFlashOneBuyIndex(_cell.Index(), 0, null);
        }
        else
        {
            lightManage.StopFlashOne();
        }

    }

    public void onClickClose()
    {
        // The close callback runs at most once, since it is cleared after the first call.
        MainController.CloseUI("ActivTurnDisc");
        if (this.OnClose != null)
        {
            this.OnClose();
        }
        this.OnClose = null;
    }
    private void OnDestroy()
    {
        DataPort.planBetting.OnValueChange -= onChangValue;        
    }
}
