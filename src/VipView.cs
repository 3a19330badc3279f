/*
 * Pages through VIP levels and shows each level's rewards in a list. ShowVipUI finds the first
 * unclaimed flag at an index not above the player's level, then shows the level after it.
 * UpdateInfo fills the level title and the info text against the level 0 row read in Awake.
 * ShowPrizes fills the list from that level's awards and sets the receive buttons from the claim
 * flags. The arrows step nowVipLv between 1 and the cap. A claim response reloads the panel
 * through ShowVipUI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class VipView : DataListController<CommonCellData> {
    [SerializeField]
    private Text vipInfoText;
    [SerializeField]
    private Button m_LeftButton;
    [SerializeField]
    private Button m_RightButton;
    [SerializeField]
    private Transform itemCell;             //奖励预设
    [SerializeField]
    private GameObject m_ReceiveButton;
    [SerializeField]
    private GameObject m_HasReceiveButton;
    [SerializeField]
    private Text m_VipLvPowerText;

    private int nowVipLv;
    private bool isClick;
    Base_vip bVip;
    Transform thisT;
    /// <summary>
    /// Level whose rewards are on screen; ReceiveButton sends it as pIndex.
    /// </summary>
    int nowAwardLv = 1;


    protected override void Awake()
    {
        base.Awake();
        thisT = transform;
        // Level 0 row, passed to Func.VipInfo together with each shown level's row.
        bVip = DataPort.vip.SelectFirstBase(0);
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        // setCreate first, so the cell's CommonCell exists before data is set.
        VipAwardCell awardCell = cell.GetComponent<VipAwardCell>();
        awardCell.setCreate();
        awardCell.setData(dataList[i]);
    }

    /// <summary>
    /// 根据等级Vip数据更新整个界面
    /// </summary>
    void UpdateVipInfoList(int vipLv)
    {
        int showLv = 0;
        // Shows the level after vipLv, capped: with vipMax 11, vipLv 4 shows 5 and vipLv 11 shows
        // 11.
        if (vipLv < VipController.vipMax)
        {
            showLv = vipLv + 1;
        }
        else
        {
            showLv = vipLv;
        }
        nowVipLv = showLv;
        UpdateInfo(showLv);

        
        // Both arrows are reset to active, then disabled at the ends: level 1 has no left step and
        // the cap has no right step.
        ShowButton(m_LeftButton, true);
        ShowButton(m_RightButton, true);
        Func.SetGrey(m_LeftButton.gameObject, false, true, true);
        Func.SetGrey(m_RightButton.gameObject, false, true, true);
        if (showLv <= 1)
        {
            ShowButton(m_LeftButton, false);
            Func.SetGrey(m_LeftButton.gameObject, true, true, true);
        }
        if (showLv >= VipController.vipMax)
        {
            ShowButton(m_RightButton, false);
            Func.SetGrey(m_RightButton.gameObject, true, true, true);
        }
    }

    void UpdateInfo(int lv)
    {
        Base_vip_power set = Singleton.Instance.DBH.SelectFirstDB<Base_vip_power>("base_vip_power", "lv = " + lv);

        m_VipLvPowerText.text = Language.Get(41003, lv.ToString());
        // Without a power row only the title changes; the previous info text stays.
        if (set == null)
        {
            return;
        }
    
        Base_vip tBase = DataPort.vip.SelectFirstBase(lv);
        vipInfoText.text = Func.VipInfo(tBase, bVip);
    }

    /// <summary>
    /// 显示指定等级的奖励及领取状态
    /// </summary>
    void ShowPrizes(int lv)
    {
        this.gameObject.SetActive(true);
        // Stored before any early return, so a claim targets the level on screen.
        nowAwardLv = lv;
        m_HasReceiveButton.SetActive(false);
        m_ReceiveButton.SetActive(true);

        // Level 0 or below shows level 1's awards with a disabled, greyed receive button.
        if (lv <= 0)
        {
            Base_vip_power temp = Singleton.Instance.DBH.SelectFirstDB<Base_vip_power>("base_vip_power", "lv = " + (lv + 1));//默认显示1级的内容
            ShowAllPrizeCell(temp.award);

            ShowButton(m_ReceiveButton.GetComponent<Button>(), false);
            Func.SetGrey(m_ReceiveButton.gameObject, true, true, true);
            return;
        }

        
        string[] isGetLvList = DataPort.vip.userVipPower.isGet;         //当前玩家可领取的Vip等级数据
        
        // Levels past the flag count leave the list as it was, with the receive button visible.
        if (lv <= isGetLvList.Length)
        {
            Base_vip_power temp = Singleton.Instance.DBH.SelectFirstDB<Base_vip_power>("base_vip_power", "lv = " + lv);
            ShowAllPrizeCell(temp.award);

            // Flag index lv - 1 holds level lv. "1" means claimed, so the claimed marker replaces
            // the button.
            if (isGetLvList[lv - 1].Equals("1")) //已领取，并非今日领取
            { 
                m_HasReceiveButton.SetActive(true);
                m_ReceiveButton.SetActive(false);
                return;
            }
            else
            {
                // Unclaimed but above the player's level: the button is greyed and cannot be
                // pressed.
                if(temp.lv > DataPort.vip.VipLv())               //当前vip等级低于可领取等级
                {
                    m_HasReceiveButton.SetActive(false);
                    m_ReceiveButton.SetActive(true);
                    ShowButton(m_ReceiveButton.GetComponent<Button>(), false);
                    Func.SetGrey(m_ReceiveButton.gameObject, true, true, true);
                }
                else
                {
                    ShowButton(m_ReceiveButton.GetComponent<Button>(), true);
                    Func.SetGrey(m_ReceiveButton.gameObject, false, true, true);
                }
            }
            
        }
    }

    /// <summary>
    /// 显示当前Vip等级下奖励
    /// </summary>
    void ShowAllPrizeCell(string awards)
    {
        // One list entry per comma-separated award; the list then reloads scrolled to the top.
        string[] temp = awards.ToArray(',');

        var tempList = new List<CommonCellData>();
        for (int i = 0; i < temp.Length; i++)
        {
            tempList.Add(new CommonCellData(temp[i]));
        }
        dataList = tempList;
        ReloadToTopWithAnimation();
    }

    /// <summary>
    /// 左按钮按下
    /// </summary>
    public void LeftButton()
    {
        isClick = false;

        ShowButton(m_LeftButton, true);
        ShowButton(m_RightButton, true);
        Func.SetGrey(m_LeftButton.gameObject, false, true, true);
        Func.SetGrey(m_RightButton.gameObject, false, true, true);

        // Steps down only above level 1; the check below greys the arrow once level 1 is reached.
        if (nowVipLv > 1)
        {
            nowVipLv--;
            UpdateInfo(nowVipLv);
            ShowPrizes(nowVipLv);
        }

        if (nowVipLv <= 1)
        {
            ShowButton(m_LeftButton, false);
            Func.SetGrey(m_LeftButton.gameObject, true, true, true);
        }
    }

    //显示Vip界面
    public void ShowVipUI(int selectVip = -1)
    {
        this.gameObject.SetActive(true);
        int vipLv = 0;
        bool isFind = false;
        string[] VipList = DataPort.vip.userVipPower.isGet;
        // Flag index i stands for level i + 1. With player level 3 and flags 1,0,0, index 1 is
        // chosen and level 2 is shown.
        for (int i = 0; i < VipList.Length; i++)
        {
            if (DataPort.vip.VipLv() >= i)              //vip列表遍历顺序取当前玩家未领取vip特权的最小vip等级
            {
                if (VipList[i].Equals("0"))
                {
                    vipLv = i;
                    isFind = true;
                    break;
                }
            }
        }

        // If every checked flag is claimed, start from the player's own level, which shows the
        // next one.
        if (!isFind)
        {
            vipLv = DataPort.vip.VipLv();
        }

        // An explicit selection overrides the search.
        if (selectVip != -1)
        {
            vipLv = selectVip;
        }

        UpdateVipInfoList(vipLv);                      //根据等级Vip数据更新整个界面

        // Awards match the level UpdateVipInfoList showed: one higher below the cap, the cap
        // itself at the cap.
        if (vipLv < VipController.vipMax)
        {
            ShowPrizes(vipLv + 1);                     //显示等级vip可领取具体奖励
        }
        else
        {
            ShowPrizes(vipLv);                     //显示等级vip可领取具体奖励
        }
        
    }

    public void RightButton()
    {
        isClick = false;

        ShowButton(m_LeftButton, true);
        ShowButton(m_RightButton, true);
        Func.SetGrey(m_LeftButton.gameObject, false, true, true);
        Func.SetGrey(m_RightButton.gameObject, false, true, true);

        if (nowVipLv < VipController.vipMax)
        {
            nowVipLv++;
            UpdateInfo(nowVipLv);
            ShowPrizes(nowVipLv);
        }
        if(nowVipLv >= VipController.vipMax)
        {
            ShowButton(m_RightButton, false);
            Func.SetGrey(m_RightButton.gameObject, true, true, true);
        }
    }

    public void ReceiveButton()
    {
        JsonData jd = new JsonData();
        jd["pIndex"] = nowAwardLv;
        // The response goes to ReceivePrizeCB, which shows any added awards and rebuilds the
        // panel.
        SocketController.api("Vip.GetVipPrize", jd, ReceivePrizeCB, true);
    }


    private void ShowButton(Button target, bool isAct)
    {
        if (target == null)
        {
            return;
        }
        if (isAct)
        {
            target.interactable = true;
        }
        else
        {
            target.interactable = false;
        }
    }

    void ReceivePrizeCB(JsonData json)
    {
        // The award popup appears only when the response carries addWards. The panel reloads
        // either way, returning to the first unclaimed level rather than the one being viewed.
        if (json.Keys.Contains("addWards"))
        {
            var adds = json["addWards"].ToString();
            DataPort.tip.ViewAwardList(adds);
        }
        ShowVipUI();
    }
}
