/*
 * Renders one task row of the seven-day event list and handles its buttons. SetContent stores the
 * row data, hides every button, builds a progress text, then reveals at most one of claim, claimed
 * mark, expired, recharge or go-to, according to status, type and event time. OnClickBtn
 * dispatches a button id to one of three actions: jump to another screen, open recharge, or claim
 * the award through the server and redraw the row. Claiming and returning from recharge both call
 * into the live ActivityCrazyController instance, to refresh red dots or to reload the current
 * day.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

public class ActivityCrazyCell : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txtTitle;
    [SerializeField]
    private LanguageLabel txtNum;
    [SerializeField]
    private CellItemList viewAward;
    [SerializeField]
    private Button btnGoto;
    [SerializeField]
    private Button btnCharge;
    [SerializeField]
    private Button btnGet;
    [SerializeField]
    private Button btnOut;
    [SerializeField]
    private GameObject completeImg;

    private User_seven userSeven;

    /// <summary>
    /// Position of this row among its task's config lines, sent back to the server as the claim
    /// index.
    /// </summary>
    private int index;

    private ActivityCrazyPanelData activityCrazyPanelData;

    //按钮点击：跳转、充值、领取奖励
    public void OnClickBtn(int _switch)
    {
        // Button ids come from the UI wiring: 1 goes to the task's screen, 2 opens recharge, 3
        // claims; any other id does nothing.
        switch (_switch)
        {
            case 1:
                JumpUI();
                break;
            case 2:
                // The callback receives the opened recharge view, so this panel can reload when
                // that view enters its state 1.
                MainController.OpenUI("Charge", null, null, false, false, CallBackRefresh);
                break;
            case 3:
                JsonData data = new JsonData();
                data["id"] = activityCrazyPanelData.id;
                data["index"] = index;
                SocketController.api("SevenAct.getAward", data, (JsonData d) =>
                {
                    // On success the row is marked claimed (status 2) locally and redrawn, so the
                    // claimed mark shows without a full reload.
                    activityCrazyPanelData.status = 2;
                    SetContent(activityCrazyPanelData);
                    // The reply may lack addWards; the reward popup appears only when the key is
                    // present.
                    if (d.Keys.Contains("addWards"))
                    {
                        string awards = d["addWards"].ToString();
                        DataPort.tip.ViewAwardList(awards, null);
                    }
                    // The controller may already be destroyed when the reply arrives, so red dots
                    // are refreshed only if it still exists.
                    if (ActivityCrazyController.instances != null)
                    {
                        ActivityCrazyController.instances.UpdateRedMessage();
                    }
                }, true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs once the recharge UI has opened; when that view enters state 1, SelectDay(-1) rebuilds
    /// the selected day so new recharge progress shows.
    /// </summary>
    private void CallBackRefresh(GameObject obj)
    {
        UIView view = obj.GetComponent<UIView>();
        view.stateTransform[1].callAfterEnterState.AddListener(() =>
        {
            if(ActivityCrazyController.instances != null)
            {
                ActivityCrazyController.instances.SelectDay(-1);
            }
        });
    }

    private void JumpUI()
    {
        // Each known jumpKey opens its screen, and the two copy keys pass the last copy entry for
        // their mode. An unknown key opens nothing, yet the event screen is still closed after the
        // switch.
        switch (activityCrazyPanelData.jumpKey)
        {
            case "Copy":
                MainController.OpenUI("CopySelect", null, MissionListController.getCopyLastVO("Copy"), false, true);
                break;
            case "CopyElite":
                MainController.OpenUI("CopySelect", null, MissionListController.getCopyLastVO("CopyElite"), false, true);
                break;
            case "EquipStrong":
                MainController.OpenUI("EquipsStrengthen");
                break;
            case "HeroPet":
                MainController.OpenUI("HeroPet");
                break;
            case "Social":
                MainController.OpenUI("Social");
                break;
            case "BuyAction":
                // Constructing AddAction is this case's whole action; no screen is opened by name.
                new AddAction();
                break;
            case "RoleGem":
                MainController.OpenUI("EquipsStone");
                break;
            case "Mission":
                MainController.OpenUI("Mission");
                break;
            case "Ladder":
                MainController.OpenUI("Ladder");
                break;
            case "Tower":
                MainController.OpenUI("TowerPanel");
                break;
            case "GuildBoss":
                MainController.OpenUI("GuildMain", null, new GuildJumpVo("GuildBoss", null));
                break;
            case "EquipRefine":
                MainController.OpenUI("EquipsRefine");
                break;
            default:
                break;
        }
        MainController.CloseUI("ActivityCrazy");
    }


    //列表控制
    public void SetContent(ActivityCrazyPanelData _activityCrazyPanelData)
    {
        activityCrazyPanelData = _activityCrazyPanelData;
        // Copied so a later claim request sends this row's index.
        index = activityCrazyPanelData.index;

        //重置按钮
        btnGoto.gameObject.SetActive(false);
        btnCharge.gameObject.SetActive(false);
        btnGet.gameObject.SetActive(false);
        btnOut.gameObject.SetActive(false);
        completeImg.SetActive(false);

        //数值
        float numCur = 0;
        // Progress by case: cumulative rows compare the user's total spent against sumMax; types 2
        // and 6 are done or not, so status 1 gives 1/1 and status 0 gives 0/1; types 4 and 16 use
        // a fixed total of 6; other rows use sum over sumMax.
        float numTotal = 0;

        //是否需要累计
        if (activityCrazyPanelData.isAddUp)
        {
            //累计
            numCur = DataPort.user.data.spartotal;
            numTotal = activityCrazyPanelData.sumMax;
        }
        else if (activityCrazyPanelData.type == 2 || activityCrazyPanelData.type == 6)
        {
            //判断是否完成
            if (activityCrazyPanelData.status > 0)
            {
                numCur = 1;
            }
            numTotal = 1;
        }
        else if (activityCrazyPanelData.type == 4 || activityCrazyPanelData.type == 16)
        {
            //副本类特殊处理
            numCur = activityCrazyPanelData.sum;
            numTotal = 6;
        }
        else
        {
            //自己判断
            numCur = activityCrazyPanelData.sum;
            numTotal = activityCrazyPanelData.sumMax;
        }

        //赋值
        txtTitle.text = activityCrazyPanelData.title;
        // Whole float values print without decimals, e.g. sum 3 and sumMax 10 give 3/10.
        txtNum.text = Language.Get(16006) + numCur + "/" + numTotal;

        //奖励赋值
        if (viewAward != null)
        {
            viewAward.setData(activityCrazyPanelData.awards);
        }

        //按钮更改
        if (activityCrazyPanelData.status == 1)
        {
            //可领取
            btnGet.gameObject.SetActive(true);
        }
        else if (activityCrazyPanelData.status == 2)
        {
            //已领取
            completeImg.SetActive(true);
        }
        else if (activityCrazyPanelData.type == 1 && !activityCrazyPanelData.isAddUp)
        {
            //1是充值判断，需要当日充，当日未开启时候都置灰控制
            //判断是否过期
            if (ActivityCrazyController.instances.openDay > activityCrazyPanelData.days || (ActivityCrazyController.instances.openDay == activityCrazyPanelData.days && DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime))
            {
                // A daily recharge row is expired once a later day is open, or on its own day
                // after the event end time; e.g. openDay 3 with days 2 shows this button.
                // ActivityCrazyController.instances is read directly here, so the controller must
                // be alive when rows are filled.
                btnOut.gameObject.SetActive(true);
            }
            else
            {
                btnCharge.gameObject.SetActive(true);
            }
        }
        else if (DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime)
        {
            //活动时间结束
            btnOut.gameObject.SetActive(true);
        }
        else if (activityCrazyPanelData.status == 0)
        {
            //不可领取
            if (activityCrazyPanelData.jumpKey.Contains("Charge"))
            {
                // Unfinished rows whose jumpKey contains Charge offer recharge; all others offer
                // go-to.
                btnCharge.gameObject.SetActive(true);
            }
            else
            {
                btnGoto.gameObject.SetActive(true);
            }
        }
    }
}
