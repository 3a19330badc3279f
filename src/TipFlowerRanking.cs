/*
 * Shows the flower-giving ranking panel: a ranked list padded to 50 rows, the player's own rank
 * and prize tier, the weekly prize and a claim button. Show requests Social.Open and opens the
 * panel with the reply. OnBeforeShow reads data stored under the panel's name and hands it to
 * setData. setData loads the base_flower_ranking tiers once, fills the list and updates the
 * labels. Update runs a once-per-second countdown to endTime and halfTime and asks the server to
 * reset awards or refresh the ranking when either passes, at most one request per 60 seconds. The
 * static instance marks an open panel and is cleared in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 送花排名
/// </summary>
public class TipFlowerRanking : DataListController<SocialUI.RankingVo>
{
    [SerializeField] private Text txt_time;
    [SerializeField] private Text txt_timeTip;
    [SerializeField] private GameObject timeTipObj;
    [SerializeField] private Text txt_rank;
    [SerializeField] private Text txt_getNum;
    [SerializeField] private Text txt_prizeNum;
    [SerializeField] private Text txt_getNumWeek;
    [SerializeField] private GameObject layoutPrize;
    [SerializeField] private Transform contAwardMy;
    [SerializeField] private Transform contAwardWeek;
    [SerializeField] private Text txt_tip;
    [SerializeField] private Button btn_get;
    [SerializeField] private Text txt_btnGet;
    [SerializeField] private GameObject noRankObj;
    /// <summary>
    /// Starts at 1, so the first Update runs a tick at once instead of waiting a second.
    /// </summary>
    private float t = 1;
    private SocialUI.FlowerRankVO_My myRank;
    private SocialUI.FlowerRankVO rankVo;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; Show refuses to open a second panel while it is set.
    /// </summary>
    public static TipFlowerRanking instance;
    int endTime;
    /// <summary>
    /// endTime is the award reset time and halfTime the next ranking refresh, both in server
    /// seconds, copied from myRank in setData.
    /// </summary>
    int halfTime;
    CommonCell cellCurr;
    CommonCell cellWeek;
    private List<Base_flower_ranking> listRankBase;
    /// <summary>
    /// Server time of the last reset or refresh request. Both requests share it, so one blocks the
    /// other for 60 seconds.
    /// </summary>
    private int currTime;

    protected override void Awake()
    {
        // The prefab is hidden before base.Awake runs; OnUpdateCell activates each cell it fills.
        prefabCell.gameObject.SetActive(false);
        base.Awake();
        instance = this;
    }

    void Start()
    {
    }


    void Update()
    {
        // Nothing ticks until setData has supplied myRank.
        if (myRank == null)
        {
            return;
        }
        t += Time.deltaTime;
        // Accumulated frame time limits the work to about once per second; t drops back to 0 on
        // each tick.
        if (t > 1)
        {
            t = 0;
            int outTime = endTime - Singleton.Instance.curServerTime;
            if (outTime >= 0)
            {
                txt_time.text = Language.Get(34067) + Func.dateFormat("d/h/m/s", outTime, false);
            }
            if (outTime <= 0)
            {
                // If a request went out less than 60 seconds ago, the whole tick is skipped,
                // including the refresh check and updataTime below. For example, a reset sent at
                // 1000 blocks ticks until 1060.
                if (Singleton.Instance.curServerTime - currTime < 60)
                {
                    return;
                }
                currTime = Singleton.Instance.curServerTime;
                // endTime is moved to now, so the countdown stays at zero until ResetAwardCB
                // supplies the new awardTime.
                endTime = Singleton.Instance.curServerTime;

                SocketController.api("Social.ResetAward", new LitJson.JsonData(), ResetAwardCB);
            }


            int outTimeHalf = halfTime - Singleton.Instance.curServerTime;
            if (outTimeHalf <= 0)
            {
                print("刷新5分钟榜");
                if (Singleton.Instance.curServerTime - currTime < 60)
                {
                    return;
                }
                currTime = Singleton.Instance.curServerTime;
                // The next refresh is scheduled 300 seconds ahead, but setData later reloads
                // halfTime from myRank.refreshTime.
                halfTime = Singleton.Instance.curServerTime + 300;
                SocketController.api("Social.RefreshRank", new LitJson.JsonData(), RefreshRankCB);
            }

            // outTime can be negative here; updataTime ignores negative values.
            if (instance)
            {
                instance.updataTime(outTime);
            }
        }
    }


    void ResetAwardCB(LitJson.JsonData obj)
    {
        // Without awardTime in the reply, endTime stays at the request time and another request
        // follows once 60 seconds pass.
        if (obj.Contains("awardTime"))
        {
            endTime = (int)obj["awardTime"];
            myRank.endTime = endTime;
        }
    }

    void RefreshRankCB(LitJson.JsonData obj)
    {
        if (obj.Contains("flowerList"))
        {
            // rankVo is reused and refilled from flowerList.
            if (rankVo == null)
            {
                rankVo = new SocialUI.FlowerRankVO();
            }
            rankVo.setData(obj["flowerList"]);
            if (obj.Contains("refreshTime"))
            {
                myRank.refreshTime = (int)obj["refreshTime"];
            }
            myRank.rankList = rankVo;
            if (instance)
            {
                // setData reloads the list and copies myRank.refreshTime into halfTime, replacing
                // the value Update set.
                instance.setData(myRank);
            }
        }
    }


    /// <summary>
    /// The parameter shadows the currTime field. Only a non-negative remaining time with a loaded
    /// ranking is shown, formatted as d/h/m/s.
    /// </summary>
    public void updataTime(int currTime)
    {
        if (rankVo != null && currTime >= 0)
        {
            txt_time.text = Language.Get(34067) + Func.dateFormat("d/h/m/s", currTime, false);
        }
    }

    protected override void OnBeforeShow()
    {
        // With no stored data, the panel keeps its current content.
        object dataNew = UIViewPipeline.Get("TipFlowerRanking", false);
        if (dataNew == null)
        {
            return;
        }
        setData(dataNew as SocialUI.FlowerRankVO_My);
    }

    public void setData(SocialUI.FlowerRankVO_My _obj)
    {
        if (listRankBase == null)
        {
            // The tier table is read from the database once per panel instance; OnDestroy clears
            // it.
            listRankBase = Singleton.Instance.DBH.SelectDB<Base_flower_ranking>("base_flower_ranking", "1", string.Empty);
        }
        myRank = _obj;
        rankVo = _obj.rankList;
        dataList = rankVo.list;
        endTime = myRank.endTime;
        halfTime = myRank.refreshTime;
        // Short lists are padded with placeholder rows numbered by rank: 47 entries get
        // placeholders for ranks 48, 49 and 50, giving 50 rows.
        if (rankVo.list.Count < 50)
        {
            for (int i = rankVo.list.Count; i < 50; i++)
            {
                dataList.Add(new SocialUI.RankingVo(i + 1));
            }
        }
        // Reload redraws the list before updataUI refreshes the labels.
        Reload();
        updataUI();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        SocialUI.FlowerRankingCell rankCell = cell.GetComponent<SocialUI.FlowerRankingCell>();
        // The prefab was hidden in Awake, so each filled cell is activated explicitly.
        cell.gameObject.SetActive(true);
        rankCell.SetData(dataList[i]);
    }
    void updataUI()
    {
        // The rank and flower labels are filled before myRank is checked, so they update even
        // without ranking data.
        txt_rank.text = DataPort.user.data.flowerRank + "t";
        txt_getNum.text = DataPort.user.data.flower.ToString();
        if (myRank != null)
        {
            // Picks the tier whose min..max range contains flowerRank. With no tier, the own-prize
            // block is hidden and the prize shows 0.
            Base_flower_ranking myvo = getLayerBuyRankVO(DataPort.user.data.flowerRank);
            if (myvo != null)
            {
                contAwardMy.gameObject.SetActive(true);
                // The award string is split on ':' and its second part is shown as the prize
                // amount.
                txt_prizeNum.text = myvo.award.ToArray(':')[1];
                if (cellCurr == null)
                    cellCurr = CommonCell.Create(contAwardMy);
                CommonCellData data1 = new CommonCellData(myvo.award) { num = 0 };
                cellCurr.Data = data1;
            }
            else
            {
                contAwardMy.gameObject.SetActive(false);
                txt_prizeNum.text = "0";
            }

            // The weekly prize uses the first tier whose id is at least rankid; see
            // getLayerBuyIDVO.
            Base_flower_ranking WeekVo = getLayerBuyIDVO(DataPort.social.uSocial.rankid);
            if (WeekVo != null)
            {
                txt_getNumWeek.text = string.Empty + WeekVo.award.ToArray(':')[1];
                if (cellWeek == null)
                    cellWeek = CommonCell.Create(contAwardWeek);
                CommonCellData data1 = new CommonCellData(WeekVo.award) { num = 0 };
                cellWeek.Data = data1;
            }
            else
            {
                txt_getNumWeek.text = "X0";
            }

            if (DataPort.social.uSocial.isGet)
            {
                txt_btnGet.text = Language.Get(34068);
            }
            else
            {
                txt_btnGet.text = Language.Get(34062);
            }

            // A rank of 0 swaps the rank label for noRankObj.
            if (myRank.rank == 0)
            {
                txt_rank.gameObject.SetActive(false);
                noRankObj.gameObject.SetActive(true);
            }
            else
            {
                noRankObj.gameObject.SetActive(false);
                txt_rank.gameObject.SetActive(true);
            }

            // A rankid of 0 hides the prize layout, shows the tip and overrides the button text
            // chosen from isGet above.
            if (DataPort.social.uSocial.rankid == 0)
            {
                txt_tip.gameObject.SetActive(true);
                layoutPrize.gameObject.SetActive(false);
                txt_btnGet.text = Language.Get(34062);
            }
            else
            {
                txt_tip.gameObject.SetActive(false);
                layoutPrize.gameObject.SetActive(true);
            }
            // The claim button is enabled and un-greyed only when rankid is above 0 and isGet is
            // false.
            if (DataPort.social.uSocial.rankid > 0 && DataPort.social.uSocial.isGet == false)
            {
                btn_get.interactable = true;
                Func.SetGrey(btn_get.gameObject, false, true);
            }
            else
            {
                btn_get.interactable = false;
                Func.SetGrey(btn_get.gameObject, true, true);
            }
        }
        UpdateRedMessage();
    }

    void UpdateRedMessage()
    {
        // Red-dot paths are updated from the deepest node up to the root menu.
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/weekAward/get", null);
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/weekAward", null);
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord", null);
        DataPort.redMessage.UpdateMessageByName("menu/social", null);
        DataPort.redMessage.UpdateMessageByName("menu", null);
    }

    /// <summary>
    /// Returns the first tier in table order with min &lt;= rank &lt;= max; a rank of 5 matches a
    /// tier with min 4 and max 10. Returns null before the table is loaded or when no tier fits.
    /// </summary>
    public Base_flower_ranking getLayerBuyRankVO(int _rank)
    {
        if (listRankBase == null)
        {
            return null;
        }
        for (int i = 0; i < listRankBase.Count; i++)
        {
            if (listRankBase[i].max >= _rank && listRankBase[i].min <= _rank)
            {
                return listRankBase[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first tier in table order whose id is greater than or equal to _id, so an id of
    /// 0 returns the first row; null when none qualifies.
    /// </summary>
    public Base_flower_ranking getLayerBuyIDVO(int _id)
    {
        if (listRankBase == null)
        {
            return null;
        }
        for (int i = 0; i < listRankBase.Count; i++)
        {
            if (listRankBase[i].id >= _id)
            {
                return listRankBase[i];
            }
        }
        return null;
    }

    public void OnClickGetBox()
    {
        // GetAwardCB shows the awards and refreshes the labels only when the reply contains
        // boxaward.
        SocketController.api("Social.GetAward", new LitJson.JsonData(), GetAwardCB);
    }

    public void OnClickClose()
    {
        UIViewSwitcher.LoadToState(null, "TipFlowerRanking", ViewState.Hide);
    }

    void GetAwardCB(LitJson.JsonData obj)
    {
        if (obj.Contains("boxaward"))
        {
            DataPort.tip.ViewAwardList((string)obj["boxaward"]);
            updataUI();
        }
    }
    /// <summary>
    /// 初始化面板信息
    /// </summary>
    public static void Show()
    {
        // An open panel blocks a second Social.Open request.
        if (instance)
        {
            return;
        }

        SocketController.api("Social.Open", new LitJson.JsonData(), (LitJson.JsonData obj) =>
        {
            // The panel opens only when the reply has awardTime; myRank, refreshTime and
            // flowerList are then read from the same reply.
            if (obj.Contains("awardTime"))
            {
                SocialUI.FlowerRankVO_My myData = new SocialUI.FlowerRankVO_My(obj["myRank"]);
                myData.refreshTime = (int)obj["refreshTime"];
                myData.endTime = (int)obj["awardTime"];
                myData.rankList = new SocialUI.FlowerRankVO();
                myData.rankList.setData(obj["flowerList"]);
                // myData is passed as the open data of the TipFlowerRanking view in the top
                // container.
                MainController.OpenUI("TipFlowerRanking", MainController.ContainerTop, myData);
            }
        });
    }

    void OnDestroy()
    {
        if (cellCurr)
        {
            cellCurr.Clear();
        }
        if (cellWeek)
        {
            cellWeek.Clear();
        }
        if (listRankBase != null)
        {
            listRankBase.Clear();
        }
        listRankBase = null;
        // Clearing the static instance lets Show open the panel again.
        instance = null;
    }
}
