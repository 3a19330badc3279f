/*
 * Drives the tower panel. Awake requests "Tower.Open", and openCB stores the award and
 * rank-refresh times and the friend list, then calls updataUI. updataUI reads the current layer
 * and weekly record from DataPort.tower and fills the texts, friend layers, sweep buttons, pass
 * reward tip and next unlockable ride. Update ticks about once a second, shows the countdown to
 * endTime and re-requests "Tower.ResetAward" or "Tower.RefreshRank" when endTime or halfTime pass.
 * rankVo caches ranking data shared by the timer refresh and the ranking button. The static
 * instance is set in Start and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

using LitJson;
using TowerUI;
using DarkTonic.MasterAudio;

public class TowerPanel : MonoBehaviour
{

    [SerializeField]
    private UnityEngine.UI.Text txt_Layer;

    [SerializeField]
    private UnityEngine.UI.Text txt_LayerTip;

    [SerializeField]
    private UnityEngine.UI.Text txt_rank;//排名

    [SerializeField]
    private UnityEngine.UI.Text txt_time;

    [SerializeField]
    private UnityEngine.UI.Text txt_unLock;//破阵还可获得

    [SerializeField]
    private UnityEngine.UI.Text txt_raidNum;//扫荡次数

    [SerializeField]
    private UnityEngine.UI.Text txt_LayerBetween;//当前层数区间

    [SerializeField]
    private CellItemList itemList;

    [SerializeField]
    private Transform unLockIcon;

    [SerializeField]
    private Transform tipCont;

    [SerializeField]
    private UnityEngine.UI.Button btnRaid;//扫荡按钮

    /// <summary>
    /// Shown in place of btnRaid whenever sweeping is unavailable; Awake greys it once.
    /// </summary>
    [SerializeField]
    private GameObject btnRaidDisable;//扫荡灰化
    [SerializeField]
    private TowerProgress towerProgress;



    /// <summary>
    /// Starts from the stored isNextAuto value, and every change is written back to it.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Toggle toggle;//是否自动进入下一个阵营  默认是

    [SerializeField]
    private TowerLayerView layerView;
    /// <summary>
    /// Both are re-read from DataPort.tower on every updataUI call; voMine being null makes
    /// updataUI do nothing.
    /// </summary>
    User_copyActTower voMine;//自身层数信息
    User_tower voTower;//自身周数据
    /// <summary>
    /// Layer of the last reached multiple of five, with a minimum of 5; it selects the pass reward
    /// row shown in updataUI.
    /// </summary>
    private int layerBetween = 5;

    CommonCell cellRide;

    /// <summary>
    /// Lets other views reach the open panel; it is null before Start and after OnDestroy.
    /// </summary>
    public static TowerPanel instance;



    //周逐增时间点
    private int endTime;

    //5分钟逐增时间点
    private int halfTime;


    //排行回来缓存
    private TowerUI.TowerRankVO rankVo;

    //扫荡点击间隔
    private int currTimeSweep;
    /// <summary>
    /// Server times of the last ResetAward and RefreshRank requests, used to send each at most once
    /// per 60 seconds when its deadline has passed.
    /// </summary>
    private int currTimeWeek;
    private int currTimeMin;



    /// <summary>
    /// Stored per user under the uid followed by "isNextAuto". It defaults to 1, so it reads true
    /// until the player turns the toggle off.
    /// </summary>
    public static bool isNextAuto
    {
        get { return PlayerPrefs.GetInt(DataPort.user.data.uid + "isNextAuto", 1) == 1; }
        set { PlayerPrefs.SetInt(DataPort.user.data.uid + "isNextAuto", value == true ? 1 : 0); }
    }


    //传过来的数据
    private List<TowerCellLayerVO> listFriendVo = new List<TowerCellLayerVO>();

    /// <summary>
    /// The panel stays unfilled until the Tower.Open reply reaches openCB.
    /// </summary>
    void Awake()
    {
        Func.SetGrey(btnRaidDisable.gameObject, true, true);
        SocketController.api("Tower.Open", new JsonData(), openCB, true);
    }

     
    /// <summary>
    /// isOn is assigned before the listener is added, so loading the stored value does not trigger
    /// a write back.
    /// </summary>
    void Start()
    {

        if (Copy.single)
            Copy.single.setShow(false);

        instance = this;
        
        toggle.isOn = isNextAuto;
        toggle.onValueChanged.AddListener(onChangeToggle);
    }

    private void onChangeToggle(bool arg0)
    {
        isNextAuto = arg0;
    }

    /// <summary>
    /// Without "awardTime" the old timers stay as they are; the friend list and the UI are
    /// refreshed either way.
    /// </summary>
    void openCB(JsonData obj)
    {

        if (obj.Contains("awardTime"))
        {
            halfTime = (int)obj["refreshTime"];
            endTime = (int)obj["awardTime"];
            // Setting t to 1 makes the direct Update() call pass its t > 1 check once deltaTime is
            // added, so the countdown refreshes at once instead of up to a second later.
            t = 1.0f;
            Update();//刷新回来界面时间刷新
        }
        // The list is cleared first so a repeated Open reply replaces the friends instead of
        // appending duplicates.
        this.listFriendVo.Clear();
        if (obj.Contains("friendlist"))
        {
            if (obj["friendlist"].Count > 0)
            {
                for (int i = 0; i < obj["friendlist"].Count; i++)
                {
                    this.listFriendVo.Add(new TowerCellLayerVO(obj["friendlist"][i]));
                }
            }
        }
        updataUI();
    }

    /// <summary>
    /// 更新闯塔好友层数
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    private void updataFriendLayer(int start, int end)
    {
        // Builds one entry per friend on each layer from start to end inclusive, or one empty
        // entry for a layer with no friend. For layers 6 to 10 with two friends on 7, that gives 6
        // empty, 7 A, 7 B, 8, 9 and 10 empty: six entries.
        List<TowerCellLayerVO> layerlist = new List<TowerCellLayerVO>();
        bool isHas = false;
        for (int i = start; i <= end; i++)
        {
            isHas = false;
            for (int j = 0; j < listFriendVo.Count; j++)
            {
                if (listFriendVo[j].layerFriend == i)
                {
                    layerlist.Add(new TowerCellLayerVO(listFriendVo[j], i));
                    isHas = true;
                }
            }
            if (!isHas)//没有找到相应的层
            {
                layerlist.Add(new TowerCellLayerVO(null, i));
            }
        }
        layerView.setData(layerlist);
       
    }

    /// <summary>
    /// Accumulates frame time so the body of Update runs about once per second; openCB also sets it
    /// to 1 to force an immediate tick.
    /// </summary>
    private float t = 1.0f;
    void Update()
    {
        t += Time.deltaTime;
        if (t > 1.0f)
        {
            t = 0;
            // Seconds left until the weekly award time, measured by server time rather than local
            // time.
            int remainTime = endTime - Singleton.Instance.curServerTime;
            if (remainTime >= 0)
            {
                txt_time.text = Language.Get(27015) + Func.dateFormat("d/h/m/s", remainTime);
            }
            // At exactly zero both branches run: the text shows zero and the reset request path is
            // taken.
            if (remainTime <= 0)
            {
                // An early return here also skips the rank refresh check and the ranking tip
                // update for this tick.
                if (Singleton.Instance.curServerTime - currTimeWeek < 60)//60秒内间隔不做remin
                    return;
                currTimeWeek = Singleton.Instance.curServerTime;
                // 604800 seconds is seven days. endTime moves a week ahead locally, and
                // ResetAwardCB overwrites it if the reply carries awardTime.
                endTime = Singleton.Instance.curServerTime + 604800;
                SocketController.api("Tower.ResetAward", new JsonData(), ResetAwardCB, true);
            }

            int ht = halfTime - Singleton.Instance.curServerTime;
            if (ht <= 0)
            {
                if (Singleton.Instance.curServerTime - currTimeMin < 60)//60秒内间隔不做remin
                    return;
                currTimeMin = Singleton.Instance.curServerTime;
                // halfTime moves 300 seconds ahead, and the next RefreshRank is due then.
                halfTime = Singleton.Instance.curServerTime + 300;
                SocketController.api("Tower.RefreshRank", new JsonData(), RefreshRankCB, true);
            }
            // The open ranking tip gets the same weekly countdown, but only on ticks that reach
            // this point.
            if (TipTowerRanking.instance)
            {
                TipTowerRanking.instance.updataTime(remainTime);
            }
        }
    }

    /// <summary>
    /// A reply without awardTime leaves the locally advanced week end in place.
    /// </summary>
    private void ResetAwardCB(JsonData obj)
    {
        if (obj.Contains("awardTime"))
        {
            endTime = (int)obj["awardTime"];
        }
    }



    //更新UI界面item数据
    void updataUI()
    {
        // These are fetched fresh each time, so calls after a sweep reflect the updated counts.
        voMine = DataPort.tower.getCurrLayer();
        voTower = DataPort.tower.GetMainTower();

        if (voMine == null)
            return;

        // The row for the current layer gives its part, and every layer in that part, sorted by
        // layer, gives the range. For a part covering 6 to 10 with the player on 8, the text gets
        // 6, 10 and 8, and friend layers 6 to 10 are built. This needs a row for voMine.layer and
        // a non-empty part.
        Base_copyActivityTower baseMine = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivityTower>("base_copyActivity_tower", "layer=" + voMine.layer);

        List<Base_copyActivityTower> baseList = Singleton.Instance.DBH.SelectDB<Base_copyActivityTower>("base_copyActivity_tower", "part=" + baseMine.part + " ORDER BY layer");
        txt_LayerBetween.text = Language.Get(27016, new string[] { baseList[0].layer.ToString(), baseList[baseList.Count - 1].layer.ToString(), voMine.layer.ToString() });
        updataFriendLayer(baseList[0].layer, baseList[baseList.Count - 1].layer);
        txt_Layer.text = Language.Get(27017, new string[] { voMine.layer.ToString() });//当前闯塔层数
        txt_LayerTip.text = Language.Get(27018);//每5层宝箱可开启一个新内容叠加
        // A rank of 0 shows the Language.Get(43) text instead of a number.
        txt_rank.text = Language.Get(45) + " " + (voTower.rank == 0 ? Language.Get(43) : voTower.rank.ToString());
        // Integer division rounds the weekly layer down to a multiple of five. Layer 13 gives 2,
        // so differ is 10; layer 4 gives 0, so layerBetween becomes 5.
        int curTheLayer = voTower.layer / 5;
        int differ = curTheLayer * 5;
        itemList.setData(voMine.baseData.awardShow);

        layerBetween = differ < 5 ? 5 : differ;


        //判断是否隐藏扫荡器战斗第一层隐藏扫荡
        if (voMine.layer <= 5)
        {
            //显示灰色的扫荡按钮
            this.btnRaid.gameObject.SetActive(false);
            // At layer 5 or below, only the grey button shows and the raid text uses
            // Language.Get(27020).
            this.btnRaidDisable.gameObject.SetActive(true);
            txt_raidNum.text = Language.Get(27020);
        }
        else
        {
            //显示亮色的扫荡按钮
            if (voTower.num == 0 || voTower.oldpart == 0)
            {
                // The sweep button is live only when both the remaining count num and oldpart are
                // non-zero.
                this.btnRaid.gameObject.SetActive(false);
                this.btnRaidDisable.gameObject.SetActive(true);
            }
            else
            {
                this.btnRaid.gameObject.SetActive(true);
                this.btnRaidDisable.gameObject.SetActive(false);
            }
            // The second value is oldpart times five, or 5 when oldpart is 0 or less; with oldpart
            // 3 the text gets 15, then the count as num/1.
            txt_raidNum.text = Language.Get(27021, new string[] { "1", voTower.oldpart <= 0 ? (5).ToString() : (voTower.oldpart * 5).ToString() }) + " " + voTower.num + "/1";
        }
        // After a pass, the row for layerBetween supplies the reward tip if it has an interval
        // award or a ride; closing the tip calls TipToJavaCB.
        if (voTower.isPass)
        {
            Base_copyActivityTower baseTest = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivityTower>("base_copyActivity_tower", "layer=" + layerBetween);
            if (baseTest != null)
            {
                if (baseTest.intervalAward != null ||
                    baseTest.openRide != null)
                {
                    TipInBag.Show(new TipInBagVO(baseTest.intervalAward, baseTest.openRide, Language.Get(27022, new string[] { layerBetween.ToString() })), TipToJavaCB);
                }
            }
        }

        //获取解锁的神兵

        List<Base_copyActivityTower> list = Singleton.Instance.DBH.SelectDB<Base_copyActivityTower>("base_copyActivity_tower", "1");
        // The steps below keep only rows that unlock a ride, sort them by layer and pick the first
        // one at or above the current layer.
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // After a removal, i-- keeps the loop on the element that shifted into slot i.
                if (list[i].openRide == null || list[i].openRide.Equals(string.Empty))
                {

                    list.RemoveAt(i);
                    i--;
                }

            }
            // Sorts ascending by layer so the first remaining row is the nearest ride layer.
            list.Sort(delegate(Base_copyActivityTower a, Base_copyActivityTower b)
            {
                if (a.layer > b.layer)
                {
                    return 1;
                }
                else if (a.layer < b.layer)
                {
                    return -1;
                }
                else//层高相同
                {
                    return 0;
                }
            });
            // The sorted list is copied before passed layers are dropped, so if every ride layer
            // is below the current one the highest is still shown.
            List<Base_copyActivityTower> listcopy = new List<Base_copyActivityTower>();
            listcopy.AddRange(list);
            // With ride layers 10, 20 and 30 and the player on 15, this leaves 20 and 30 and shows
            // 20. On layer 35 nothing is left, so the copy's last row, 30, is used.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].layer < voMine.layer)
                {
                    list.RemoveAt(i);
                    i--;
                }
            }
            if (list.Count == 0 && listcopy.Count > 0)
            {
                list.Add(listcopy[listcopy.Count - 1]);
            }
            if (list.Count > 0)
            {
                int index = 0;


                txt_unLock.text = Language.Get(27023, new string[] { list[index].layer.ToString() });

                // The ride cell is created once under unLockIcon and only its data is replaced on
                // later refreshes.
                if (cellRide == null)
                {
                    this.cellRide = CommonCell.Create(this.unLockIcon);
                }

                this.cellRide.Data = new CommonCellData(list[index].openRide, 0) { num = 0 };
            }
        }


        // Red dots are recomputed after every refresh, because sweeping and passes change the
        // underlying data.
        UpdateRedMessage();

    }

    /// <summary>
    /// Re-evaluates the tower red-dot keys: weekly awards, weekly, sweep and the tower root.
    /// </summary>
    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek/awards");
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek");
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/sweep");
        DataPort.redMessage.UpdateMessageByName("copyAct/tower");
    }

    //当点击破阵icon时候的功能
    public void OnClickRide()
    {
        // Opens TipTowerUnLock inside tipCont. Once loaded, the callback adds OnTowerProgress to
        // the after-enter event of the view's second state transform.
        UIViewSwitcher.LoadToState(tipCont.transform, "TipTowerUnLock", ViewState.Show, null, true, false, false, delegate (GameObject o)
        {
            UIView uiView = o.GetComponent<UIView>();
            uiView.stateTransform[1].callAfterEnterState.AddListener(OnTowerProgress);

        });
    }
    //点击排名按钮
    public void OnClickRanking()
    {
        // The first click requests the ranking and RankingCB opens the tip. Later clicks open it
        // at once with the cached rankVo, which RefreshRankCB keeps up to date.
        if (rankVo == null)
        {
            //请求排名数据
            SocketController.api("Tower.RefreshRank", new JsonData(), RankingCB, true);

        }
        else
        {

            UIViewSwitcher.LoadToState(tipCont.transform, "TipTowerRanking", ViewState.Show, rankVo, true, false, false, delegate (GameObject o)
            {
                UIView uiView = o.GetComponent<UIView>();
                uiView.stateTransform[1].callAfterEnterState.AddListener(OnTowerProgress);

            });
        }
    }

    private void OnTowerProgress()
    {
    }


    /// <summary>
    /// 点击扫荡
    /// </summary>
    public void OnClickSaoDang()
    {
        // The order of checks matters: the remaining count comes first, then oldpart, each with
        // its own message. Only then does the throttle record the click.
        if (voTower.num <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(27024));
            return;
        }
        if (voTower.oldpart <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(27025));
            return;
        }
        // A second click within two server seconds is ignored; with the last sweep at 1000 and now
        // 1001, nothing is sent.
        if (Singleton.Instance.curServerTime - currTimeSweep < 2)//2秒内间隔扫荡，不做处理
            return;
        currTimeSweep = Singleton.Instance.curServerTime;
        SocketController.api("Tower.Raids", new JsonData(), SaoDangCB, true);
    }
    /// <summary>
    /// 点击开始挑战  进入编队
    /// </summary>
    public void OnClickFight()
    {
            // Opens the formation view beside this panel and passes the current layer record.
            UIViewSwitcher.LoadToState(this.transform.parent, "TowerFormation", ViewState.Show, voMine, true);
    }
    //点击规则
    public void onClickRule()
    {
        DataPort.tip.ViewExplain(4);

    }
    //点击关闭

    public void OnClickClose()
    {

        // Re-activates Copy.single before closing, reversing the hide done in Start.
        if (Copy.single)
            Copy.single.setShowActiv(true);

        MainController.CloseUI("TowerPanel");
    }



    //扫荡回来
    void SaoDangCB(JsonData obj)
    {
        // Only a reply with boxaward opens the box tip and refreshes the panel; it passes the
        // award as a string.
        if (obj.Contains("boxaward"))
        {
            UIViewSwitcher.LoadToState(this.transform.parent, "TipTowerOpenBox", ViewState.Show, obj["boxaward"].ToString(), true, false, false, delegate (GameObject o)
            {
                UIView uiView = o.GetComponent<UIView>();
                uiView.stateTransform[1].callAfterEnterState.AddListener(OnTowerProgress);

            });
            updataUI();
        }
    }

    /// <summary>
    /// Unlike RankingCB, this only updates the cache and an already open ranking tip; it never
    /// opens the tip itself.
    /// </summary>
    void RefreshRankCB(JsonData obj)
    {
        if (obj.Contains("towerlist"))
        {
            if (rankVo == null)
            {
                rankVo = new TowerUI.TowerRankVO();
            }
            rankVo.setData(obj["towerlist"]);
            if (obj.Contains("refreshTime"))
            {
                rankVo.timeReresh = (int)obj["refreshTime"];
            }
            if (TipTowerRanking.instance)
            {
                TipTowerRanking.instance.setData(rankVo);
            }
        }

    }
    /// <summary>
    /// Fills or creates the same cached rankVo as the timer refresh, then opens the ranking tip
    /// with it.
    /// </summary>
    void RankingCB(JsonData obj)
    {
        if (obj.Contains("towerlist"))
        {
            if (rankVo == null)
            {
                rankVo = new TowerUI.TowerRankVO();
            }
            rankVo.setData(obj["towerlist"]);
            if (obj.Contains("refreshTime"))
            {
                rankVo.timeReresh = (int)obj["refreshTime"];
            }

            UIViewSwitcher.LoadToState(tipCont.transform, "TipTowerRanking", ViewState.Show, rankVo, true, false, false, delegate (GameObject o)
            {
                UIView uiView = o.GetComponent<UIView>();
                uiView.stateTransform[1].callAfterEnterState.AddListener(OnTowerProgress);

            });
        }
    }

    /// <summary>
    /// Reports the pass tip to the server; the reply is ignored.
    /// </summary>
    private void TipToJavaCB()
    {
        SocketController.api("Tower.ShowPass", new JsonData(), delegate (JsonData p)
        {
            return;
        }, true);
    }



    /// <summary>
    /// Removes the toggle listeners, resets the main bar status for this panel and clears the
    /// static instance.
    /// </summary>
    void OnDestroy()
    {
        toggle.onValueChanged.RemoveAllListeners();
        MainBarShowHide.SetStatus("TowerPanel", false);
        MainBarShowHide.SetStatusScene("TowerPanel", false);
        instance = null;
    }
}
