/*
 * Runs a paged carousel of activity pictures taken from DataPort.noticeAct.listData. The static
 * Idx selects the current entry, and the static isFirst switches between a step-through mode that
 * stops at both ends and a wrapping mode. init sets the toggle from the stored isAuto and loads
 * the first picture. The arrow handlers move Idx, call updateBtn and then reload the sprite. Know,
 * Close and Open each send the toggle to the server when it differs, clear isFirst, reset Idx to 0
 * and hide the panel. Because both fields are static, their values persist across panel instances.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Activity carousel. On the first entry it steps through each activity in order and cannot wrap;
/// after that the left and right buttons wrap around.
/// </summary>
public class NoticeAct_Controller : MonoBehaviour {

    /// <summary>
    /// Mirrors the server's isAuto flag; its state is saved when the panel is left through Know,
    /// Close or Open.
    /// </summary>
    [SerializeField]private Toggle isShow;
    [SerializeField]private Image pic;
    [SerializeField]private Button leftBtn;
    [SerializeField]private Button rightBtn;
    //是否第一次进入
    public static int isFirst = 1;
    int show;
    /// <summary>
    /// Index into listData shared by every handler, and it must stay between 0 and Count - 1
    /// because each sprite callback reads listData[Idx]. Every exit path resets it to 0.
    /// </summary>
    public static int Idx;
    public static int openLV = 15;//开启条件LV


    public void OnBeforeEnter()
    {
        init();
    }

    public void init()
    {
        // Idx is not reset here, so the picture shown is whichever index is current, normally 0
        // after the last exit. This is the only loader that activates the picture object, and it
        // does so only when the sprite is found; the other loaders just swap the sprite.
        AppLoad.LoadAsset("town/notice", "noticeact_pic", delegate
        {
            // The callback reads Idx at the moment it runs, so a quick page change shows the
            // newest index.
            Sprite s = LoadManager.GetBundleAsset<Sprite>("town/notice", DataPort.noticeAct.listData[Idx].pic);
            if (s != null)
            {
                pic.sprite = s;
                pic.gameObject.SetActive(true);
            }
        });
        // Choosing auto-show on the server ends the first-entry mode at once.
        if (DataPort.noticeAct.userData.isAuto == 1)
        {
            isShow.isOn = true;
            isFirst = 0;
        }
        else
        {
            isShow.isOn = false;
        }
        
        // Runs after isFirst may have been cleared above, so users with auto-show get wrapping
        // buttons on the very first draw.
        updateBtn();
    }

    /// <summary>
    /// Sets interactable and grey together for both arrows. The single-item check comes first
    /// because with one item Idx is both the first and the last index. For example, with three
    /// items in first-entry mode, Idx 0 disables left, Idx 2 disables right, and Idx 1 enables
    /// both.
    /// </summary>
    void updateBtn()
    {
        if (isFirst == 1)
        {
            if (DataPort.noticeAct.listData.Count == 1)
            {
                leftBtn.interactable = false;
                Func.SetGrey(leftBtn.gameObject, true);
                rightBtn.interactable = false;
                Func.SetGrey(rightBtn.gameObject, true);
            }
            else if (Idx == 0)
            {
                leftBtn.interactable = false;
                Func.SetGrey(leftBtn.gameObject, true);
                rightBtn.interactable = true;
                Func.SetGrey(rightBtn.gameObject, false);
            }
            else if (Idx == DataPort.noticeAct.listData.Count - 1)
            {
                leftBtn.interactable = true;
                Func.SetGrey(leftBtn.gameObject, false);
                rightBtn.interactable = false;
                Func.SetGrey(rightBtn.gameObject, true);
            }
            else
            {
                leftBtn.interactable = true;
                Func.SetGrey(leftBtn.gameObject, false);
                rightBtn.interactable = true;
                Func.SetGrey(rightBtn.gameObject, false);
            }
        }
        else
        {
            if (DataPort.noticeAct.listData.Count == 1)
            {
                leftBtn.interactable = false;
                Func.SetGrey(leftBtn.gameObject, true);
                rightBtn.interactable = false;
                Func.SetGrey(rightBtn.gameObject, true);
            }
            else
            {
                leftBtn.interactable = true;
                Func.SetGrey(leftBtn.gameObject, false);
                rightBtn.interactable = true;
                Func.SetGrey(rightBtn.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Example on first entry with three activities: the first click moves Idx from 0 to 1, the
    /// second moves it to 2, and the third falls through to saving and closing.
    /// </summary>
    public void OnClickKnow()
    {
        if (isFirst == 1){
            // On the first entry, Know moves to the next activity until the last one; only there
            // does it save and close.
            if (Idx < DataPort.noticeAct.listData.Count - 1)
            {
                Idx++;
                // This callback does not activate the picture; it relies on init having shown it
                // already.
                AppLoad.LoadAsset("town/notice", "noticeact_pic", delegate
                {
                    Sprite s = LoadManager.GetBundleAsset<Sprite>("town/notice", DataPort.noticeAct.listData[Idx].pic);
                    if (s != null)
                    {
                        pic.sprite = s;
                    }
                });
                updateBtn();
                return;
            }
        }
        // The object is created before the branch but is filled and sent only when the toggle
        // differs from the stored value.
        JsonData bd = new JsonData();
        // The server is called only when the toggle differs from the stored isAuto; the reply is
        // ignored and userData is not updated here.
        if (isShow.isOn)
        {
            if (DataPort.noticeAct.userData.isAuto != 1)
            {
                bd["isAuto"] = 1;
                SocketController.api("NoticeAct.updateNoticeAct",bd,delegate(JsonData resNoticeAct) {
                    return;
                },true);
            }
        }
        else {
            if (DataPort.noticeAct.userData.isAuto != 0)
            {
                bd["isAuto"] = 0;
                SocketController.api("NoticeAct.updateNoticeAct", bd, delegate(JsonData resNoticeAct)
                {
                    return;
                }, true);
            }
        }
        // Closing after the first entry then opens the sign-in panel that applies.
        if (isFirst == 1)
        {
            isFirst = 0;
            // The check with argument 0 is made first, so Activity tab 3 takes precedence over the
            // month sign-in panel; if neither check passes, nothing opens.
            if (DataPort.sign.HasSignBuyServerOrDay(0))
            {
                MainController.OpenUI("Activity", null,3);
            }
            else if (DataPort.sign.HasSignBuyMth())
            {
                MainController.OpenUI("SignMthPanel", null);
            }
        }

        // Idx is reset so the next opening starts at the first activity.
        Idx = 0;
        UIViewSwitcher.SetState("NoticeAct", ViewState.Hide);
    }

    /// <summary>
    /// Does the same save and close as the final part of Know, but without stepping. Closing early
    /// on the first entry therefore skips the remaining activities, yet it still clears isFirst and
    /// opens the sign-in panel that applies.
    /// </summary>
    public void OnClickClose()
    {
        
        JsonData bd = new JsonData();
        if (isShow.isOn)
        {
            if (DataPort.noticeAct.userData.isAuto != 1)
            {
                bd["isAuto"] = 1;
                SocketController.api("NoticeAct.updateNoticeAct",
                    bd,
                    delegate(JsonData resNoticeAct) { return; },
                    true);
            }
        }
        else
        {
            if (DataPort.noticeAct.userData.isAuto != 0)
            {
                bd["isAuto"] = 0;
                SocketController.api("NoticeAct.updateNoticeAct",
                    bd,
                    delegate(JsonData resNoticeAct)
                    {
                        return;
                    },
                    true);
            }
        }
        if (isFirst == 1)
        {
            isFirst = 0;
            if (DataPort.sign.HasSignBuyServerOrDay(0))
            {
                MainController.OpenUI("Activity", null, 3);
            }
            else if (DataPort.sign.HasSignBuyMth())
            {
                MainController.OpenUI("SignMthPanel", null);
            }
        }
        Idx = 0;
        UIViewSwitcher.SetState("NoticeAct", ViewState.Hide);
    }

    public void OnClickOpen()
    {
        // An unknown func returns before anything else runs, so the panel stays open and nothing
        // is saved.
        switch (DataPort.noticeAct.listData[Idx].func)
        {
            // Each func string maps to a panel name, optionally with a tab number or a string key.
            // Several cases share the "Activity" panel with different numbers.
            case "Charge":
                MainController.OpenUI("Charge", null);
                break;
            case "OneYuan":
                MainController.OpenUI("ActivityYY", null, "snatch");
                break;
            case "SignNew":
                MainController.OpenUI("Activity", null, 3);
                break;
            case "Sign":
                MainController.OpenUI("SignMthPanel", null);
                break;
            case "Bank":
                MainController.OpenUI("Activity", null, 2);
                break;
            case "NewRank":
                MainController.OpenUI("Activity", null, 11);
                break;
            case "NewHappy":
                MainController.OpenUI("ActivityCrazy", null);
                break;
            case "Lucky":
                MainController.OpenUI("ActivityYY", null, "luckyGame");         
                break;
            case "Puzzle":
                MainController.OpenUI("Activity", null, 10);    
                break;
            case "LimitShop":
                MainController.OpenUI("ActivityYY", null, "limitShop");
                break;
            case "TurnDisc":
                MainController.OpenUI("ActivityYY", null, "TurnDisc");
                break;
            default:
                return;

        }
        // Reset and hide happen here, after the target panel has been opened and before the toggle
        // is saved.
        Idx = 0;
        UIViewSwitcher.SetState("NoticeAct", ViewState.Hide);
        JsonData bd = new JsonData();
        if (isShow.isOn)
        {
            if (DataPort.noticeAct.userData.isAuto != 1)
            {
                bd["isAuto"] = 1;
                SocketController.api("NoticeAct.updateNoticeAct",
                    bd,
                    delegate(JsonData resNoticeAct) { return; },
                    true);
            }
        }
        else
        {
            if (DataPort.noticeAct.userData.isAuto != 0)
            {
                bd["isAuto"] = 0;
                SocketController.api("NoticeAct.updateNoticeAct", bd, delegate(JsonData resNoticeAct)
                {
                    return;
                }, true);
            }
        }
        // Opening an activity ends the first-entry mode without opening the sign-in panels.
        if (isFirst == 1)
        {
            isFirst = 0; 
        }
       
    }

    /// <summary>
    /// In first-entry mode, Left at index 0 returns before updateBtn and the sprite load, so
    /// nothing changes on screen.
    /// </summary>
    public void OnClickLeft()
    {
        if (isFirst == 1)
        {
            if (Idx == 0)
            {
                return;
            }
            else
            {
                Idx--;
            }
        }
        else
        {
            // Example: with four items, Idx 0 becomes 3.
            if (Idx == 0)
            {
                // After the first entry, moving left from the first item wraps to the last.
                Idx = DataPort.noticeAct.listData.Count - 1;
            }
            else
            {
                Idx--;
            }
        }
        // The buttons are updated at once, while the sprite changes only when the load callback
        // runs.
        updateBtn();
        
        AppLoad.LoadAsset("town/notice", "noticeact_pic", delegate
        {
            Sprite s = LoadManager.GetBundleAsset<Sprite>("town/notice", DataPort.noticeAct.listData[Idx].pic);
            if (s != null)
            {
                pic.sprite = s;
            }
        });     

    }

    /// <summary>
    /// Mirrors OnClickLeft. In first-entry mode, Right at the last index returns silently.
    /// Afterwards, with four items, Idx 3 wraps to 0.
    /// </summary>
    public void OnClickRight()
    {
        if (isFirst == 1)
        {
            if (Idx == DataPort.noticeAct.listData.Count - 1)
            {
                return;
            }
            else {
                Idx++;
            }
        }
        else
        {
            if (Idx == DataPort.noticeAct.listData.Count - 1)
            {
                Idx = 0;
            }
            else
            {
                Idx++;
            }
        }
        updateBtn();

        AppLoad.LoadAsset("town/notice", "noticeact_pic", delegate
        {
            Sprite s = LoadManager.GetBundleAsset<Sprite>("town/notice", DataPort.noticeAct.listData[Idx].pic);
            if (s != null)
            {
                pic.sprite = s;
            }
        });

       
    }

    /// <summary>
    /// Releases the "noticeact_pic" bundle group that the sprite callbacks load from, when this
    /// component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        //图片加载控制
        LoadManager.UnloadAssetBundleGroup("noticeact_pic", true);
    }

    public static bool IsOpen_NoticeAct()
    {
        // open starts true and is cleared only by the null-or-empty check. The || short-circuits,
        // so Count is not read when the list is null.
        bool open = true;
        // The carousel opens only when at least one activity is loaded.
        if (DataPort.noticeAct.listData == null||
            DataPort.noticeAct.listData.Count <= 0)
        {
            open = false;
        }
        return open;
    }
    

    
}
