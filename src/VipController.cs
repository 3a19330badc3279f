/*
 * The static Open loads the "VIP" view under a parent, or changes the state of an existing one,
 * and records the tab to show. Awake counts base_vip rows to set the static level cap. Start then
 * refreshes the level view, switches to the recorded tab, and subscribes to user and VIP data
 * changes, which OnDestroy removes. SelectPanel switches between the privilege view and the daily
 * view. OnBeforeCall can supply a level to preselect.
 */
using UnityEngine;

using DG.Tweening;
using LitJson;

/// <summary>
/// 管理vip系统的控制器
/// </summary>
public class VipController : MonoBehaviour {
    /// <summary>
    /// Static, so the tab chosen by Open is still there when Start passes it to SelectPanel.
    /// </summary>
    private static VIPType currentType = VIPType.OrdinaryVip;

    [SerializeField]
    VipLvView _vipLvView;

    [SerializeField]
    private VipView _vipView;       //vip界面切换界面
    [SerializeField]
    private VipDailyView _vipDailyView;

    string curToggleName;
    public static int vipMax;      //vip等级上限


	public static void Open(Transform par, VIPType viptype = VIPType.OrdinaryVip, ViewState state = ViewState.Show, bool additional = false, bool queued = false) {
        currentType = viptype;
        switch (currentType)
        {
            case VIPType.OrdinaryVip:
                // Find only checks direct children named "VIP", so the view is loaded once and
                // later calls just change its state.
                if (!par.Find("VIP"))
                {
                    UIViewSwitcher.LoadToState(par, "VIP", state, "VIP.VipPanel", additional, queued);
                }
                else {
                    UIViewSwitcher.SetState("VIP", state, "VIP.VipPanel", additional, queued);
                }
                
                break;
            case VIPType.DailyVip:
                if (!par.Find("VIP"))
                {
                    UIViewSwitcher.LoadToState(par, "VIP", state, "VIP.DailyVipPanel", additional, queued);
                }
                else
                {
                    UIViewSwitcher.SetState("VIP", state, "VIP.DailyVipPanel", additional, queued);
                }
                break;
        }
    }


    void Awake()
    {
        var list = Singleton.Instance.DBH.SelectDB<Base_vip>("base_vip", "", "");       //读取本地数据库 
        // Count minus one: 12 rows give vipMax 11.
        vipMax = list.Count - 1;
    }

    void Start()
    {
        _vipLvView.UpdateVipLv();      //初始化所有vip等级信息

        SelectPanel((int)currentType);           //初始化活动界面

        // Removed again in OnDestroy; otherwise these data sources would keep calling a destroyed
        // panel.
        DataPort.user.onValueChanged += UserValueChange;
        DataPort.vip.onValueChange += UserVipValueChange;
    }

    VipSelectType vipOepnType;
    public void OnBeforeCall(){
        // Only replaces vipOepnType when the pipeline holds a VipSelectType, so an earlier value
        // is kept otherwise.
        var viewData = UIViewPipeline.Get("VIP") as VipSelectType;
        if (viewData != null) {
            vipOepnType = viewData;
        }
    }
	void UserValueChange(User obj){
        //对vipRMBText；spar；vipLv 进行赋值
        _vipLvView.UpdateVipLv();
	}

    void OnDestroy()
    {
        DataPort.user.onValueChanged -= UserValueChange;
        DataPort.vip.onValueChange -= UserVipValueChange;
    }


    private void UserVipValueChange(User_vip obj)
    {
        
    }

    public void Recharge() {
        
    }

    //显示不同Vip类型界面
    public void SelectPanel(int _name)
    {
        // Compares the index as text; choosing the tab already shown returns early and does not
        // rebuild it.
        if (curToggleName == _name.ToString()) {
            return;  
        }
        curToggleName = _name.ToString();
        switch (_name)
        {
            case 0: //Vip特权
                _vipDailyView.gameObject.SetActive(false);
                if (vipOepnType != null)
                {
                    // ShowVipUI shows the level after the one it is given while below the cap, so
                    // selectVip 3 is passed as 2 and shows level 3.
                    _vipView.ShowVipUI(vipOepnType.selectVip - 1);
                }
                else {
                    _vipView.ShowVipUI(-1);
                }

                currentType = VIPType.OrdinaryVip;
                break;

            case 1: //Vip每日
                _vipView.gameObject.SetActive(false);
                _vipDailyView.ShowDailyView();
                currentType = VIPType.DailyVip;
                break;
        }
    }

    public void ClickCharge()
    {
        ClosePanel();
        MainController.OpenUI("Charge");
    }

    public void ClosePanel()
    {
        MainController.CloseUI("VIP");
    }
}
