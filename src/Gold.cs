/*
 * Runs the gold-pointing panel. On Start it creates the shared static model, requests today's list
 * from the server, and refreshes the views whenever user data or the record list changes.
 * GoldPointingModel works from the user's goldenNum: it reads the daily total from the VIP table
 * and computes the diamond cost and gold yield per use, plus totals for a batch of up to five
 * uses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class GoldPointingController : MonoBehaviour
{
    [SerializeField]
    private GoldPointingView goldPointingView;
    [SerializeField]
    private RecordGoldView recordGoldView;
    [SerializeField]
    private GameObject effect;

    /// <summary>
    /// Static and replaced on every Start, so other code reading it sees the model of the latest
    /// panel.
    /// </summary>
    public static GoldPointingModel goldPointingModel;

    public static void Open(Transform parentUI)
    {
        UIViewSwitcher.LoadToState(parentUI, "GoldPointing", ViewState.Show);
    }

    public void HideBeforEnter()
    {
        effect.SetActive(false);
    }

    void Start()
    {
        goldPointingModel = new GoldPointingModel();
        JsonData data = new JsonData();
        // The reply is handled by GetTodayGoldPointingListCB, which shows the main view and picks
        // the record view mode.
        SocketController.api("GoldPointing.GetTodayGoldPointingList", data, GetTodayGoldPointingListCB);
        
        // These subscriptions are removed in OnDestroy; without that, the events would keep
        // calling a destroyed panel.
        DataPort.user.onValueChanged += ChangeUserValue;
        DataPort.goldPointting.onValueChanged += ChangeListLength;
    }

    /// <summary>
    /// A record count of zero or less shows the FIRST layout; any other count shows DEFAULT.
    /// </summary>
    void ChangeListLength(int obj)
    {
        if (obj <= 0)
        {
            recordGoldView.Show(GoldPointingModel.GoldenType.FIRST);
        }
        else
        {
            recordGoldView.Show(GoldPointingModel.GoldenType.DEFAULT);
        }
    }

    void GetTodayGoldPointingListCB(JsonData obj)
    {
        goldPointingView.Show();
        List<User_gold_pointing> list = DataPort.goldPointting.GetAllUserGoldPoint();
        if (list.Count <= 0)
        {
            recordGoldView.Show(GoldPointingModel.GoldenType.FIRST);
        }
        else
        {
            recordGoldView.Show(GoldPointingModel.GoldenType.DEFAULT);
        }
    }

    void ChangeUserValue(User obj)
    {
        goldPointingView.Show();
    }

    void OnDestroy()
    {
        DataPort.user.onValueChanged -= ChangeUserValue;
        DataPort.goldPointting.onValueChanged -= ChangeListLength;
    }

    //监听器
    /// <summary>
    /// 查看vip特权
    /// </summary>
    public void ViewVipPrivilege()
    {
        VipController.Open(transform.parent);
    }

    /// <summary>
    /// 【关闭】点石成金
    /// </summary>
    public void ClosePanel()
    {
        MainController.CloseUI("GoldPointing");
    }

    /// <summary>
    /// 销毁整个预设
    /// </summary>
    public void DestoryThePanel()
    {
        Destroy(this.gameObject);
    }
}

/// <summary>
/// 点石成金数据模块
/// </summary>
public class GoldPointingModel
{
    public static readonly int initSpar = 5;
    public static readonly int addSpar = 5;
    public static readonly int initGold = 20000;
    public static readonly double goldX = 1.02d;

    public bool isRefushFinish = true;

    public enum GoldenType
    {
        FIRST = 0,
        DEFAULT
    }

    Base_vip nowVip;
    /// <summary>
    /// 总次数
    /// </summary>
    public int GoldenTotal
    {
        // The VIP row is loaded once and cached, so later reads keep that level's total even if
        // the user's VIP level changes.
        get
        {
            if (nowVip == null)
            {
                nowVip = Singleton.Instance.DBH.SelectFirstDB<Base_vip>(
                    "base_vip",
                    "lv = " + DataPort.user.data.vip,
                    string.Empty
                    );
            }
            return nowVip.goldenTotal;
        }
    }

    int needSpar;
    /// <summary>
    /// 所需钻石
    /// </summary>
    public int NeedSpar
    {
        get
        {
            needSpar = getNeedSpar(DataPort.user.data.goldenNum);
            return needSpar;
        }
        set
        {
            needSpar = value;
        }
    }

    /// <summary>
    /// The argument is the number of uses already made, so the next use is n = count + 1. Normally
    /// the cost is 5 + floor(n/2 + 0.5) * 5: counts 0, 1, 2 cost 10, 10, 15. With canSuper the cost
    /// is tiered: 50 up to n = 10, then 100, 200, and 500 from 31.
    /// </summary>
    int getNeedSpar(int _goldenNum)
    {
        _goldenNum += 1;
        int sparNum = 50;

        if (!GameConfig.canSuper)
            sparNum = GoldPointingModel.initSpar + Mathf.FloorToInt((float)_goldenNum * 0.5f + 0.5f) * GoldPointingModel.addSpar;
        else
        {
            if (_goldenNum >= 1 && _goldenNum <= 10)
            {
                sparNum = 50;
            }
            else if (_goldenNum >= 11 && _goldenNum <= 20)
            {
                sparNum = 100;
            }
            else if (_goldenNum >= 21 && _goldenNum <= 30)
            {
                sparNum = 200;
            }
            else if (_goldenNum >= 31)
            {
                sparNum = 500;
            }
        }


        return sparNum;
    }

    /// <summary>
    /// 获得金币
    /// </summary>
    int getGold;
    public int GetGold
    {
        get
        {
            getGold = getNeedGold(DataPort.user.data.goldenNum);
            return getGold;
        }
        set
        {
            getGold = value;
        }
    }

    /// <summary>
    /// Gold grows 2% per use: 20000 * 1.02^count, truncated, e.g. counts 0, 1, 2 give 20000, 20400,
    /// 20808.
    /// </summary>
    int getNeedGold(int _goldenNum)
    {

        double x = System.Math.Pow(goldX, (double)_goldenNum);
        int num = (int)((double)initGold * x);
        return num;
    }

    /// <summary>
    /// 获取所需要的钻石
    /// </summary>
    /// <returns></returns>
    public int[] getSparGold()
    {
        // Returns remaining uses capped at 5, and the diamond and gold totals for those uses. E.g.
        // total 10 and 3 used gives 5 uses, summed over counts 3 to 7. If the remaining count is
        // negative, it stays negative and both sums are 0.
        int[] re = new int[3];

        int totalcount = GoldenTotal;
        int curCount = DataPort.user.data.goldenNum;
        re[0] = totalcount - curCount;
        int endGound;

        //算次数
        if (re[0] > 5)
        {
            re[0] = endGound = 5;
        }
        else
        {
            endGound = re[0];
        }
        endGound += curCount;
        //算钻石
        for (int i = curCount; i < endGound; i++)
        {
            re[1] += getNeedSpar(i);
            re[2] += getNeedGold(i);
        }
        return re;
    }

}
