/*
 * Fills one row of the flower record list in one of two modes: a received flower when a
 * User_social_flower is given, otherwise a sent-flower log entry. In received mode the row offers
 * a give button, whose label and grey state depend on whether that sender is already in the social
 * data's sent-friend ids. Clicking the head opens the user's info. The give button opens the send
 * flower view, and when that view enters its second state the row raises sendFlowerCB so the
 * owning list can rebuild.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SocialFlowerRecordCell : MonoBehaviour
{
    [SerializeField]
    private Image imgHead;

    [SerializeField]
    private Text txtTime;

    [SerializeField]
    private Text txtTimeLog;

    [SerializeField]
    private Text txtInfo;

    [SerializeField]
    private Text txtBtnName;

    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Button btnGive;

    private string fid = string.Empty;

    private User_social_flower userSocialFlower;

    private User_social_flower_log userSocialFlowerLog;

    private CommonCell commonCell;

    private Base_flower baseFlower;

    public Action sendFlowerCB;

    /// <summary>
    /// The log entry must be non-null whenever the flower record is null, because the second branch
    /// reads it directly.
    /// </summary>
    public void SetContent(User_social_flower _userSocialFlowe, User_social_flower_log _userSocialFlowerLog)
    {
        userSocialFlower = _userSocialFlowe;
        userSocialFlowerLog = _userSocialFlowerLog;
        // The button and both time texts are reset first, so a recycled row from the other mode
        // keeps no stale button or time.
        btnGive.gameObject.SetActive(false);
        txtTime.text = string.Empty;
        txtTimeLog.text = string.Empty;
        Base_pet pet;
        CommonCellData param;
        if (userSocialFlower != null)
        {
            pet = DataPort.pet.SelectFirstBase(userSocialFlower.socialFriendInfo.iconId);
            param = new CommonCellData(pet, 0);
            param.lv = userSocialFlower.socialFriendInfo.lv;
            fid = userSocialFlower.socialFriendInfo.uid.ToString();
            baseFlower = Singleton.Instance.DBH.SelectFirstDB<Base_flower>("base_flower", "id = " + userSocialFlower.flowerid, string.Empty);
            btnGive.gameObject.SetActive(true);
            if (DataPort.social.uSocial.sendflowerfids.Contains(userSocialFlower.fid.ToString()))
            {
                txtBtnName.text = Language.Get(34057, null, '#');
                Func.SetGrey(btnGive.gameObject, true, true, true);
            }
            else
            {
                txtBtnName.text = Language.Get(34058, null, '#');
                Func.SetGrey(btnGive.gameObject, false, true, true);
            }
            txtName.text = userSocialFlower.socialFriendInfo.name;
            // The flower's give value is split on ':' and its second part is shown; for example, a
            // value of "a:10" would show "10".
            txtInfo.text = Language.Get(34034, null, '#') + StringExtensions.ToArray(baseFlower.give, ':', true, true, new char[0])[1];
            // Elapsed time is server time minus the record's time, formatted as an approximate
            // age.
            txtTime.text = Func.dateFormat("about", Singleton.Instance.curServerTime - userSocialFlower.time, false, true);
        }
        else
        {
            pet = DataPort.pet.SelectFirstBase(userSocialFlowerLog.socialFriendInfo.iconId);
            param = new CommonCellData(pet, 0);
            param.lv = userSocialFlowerLog.socialFriendInfo.lv;
            fid = userSocialFlowerLog.socialFriendInfo.uid.ToString();
            baseFlower = Singleton.Instance.DBH.SelectFirstDB<Base_flower>("base_flower", "id = " + userSocialFlowerLog.flowerid, string.Empty);
            txtName.text = Language.Get(34059, null, '#') + "<color=#ffcb3f>[" + userSocialFlowerLog.socialFriendInfo.name + "]</color>";
            txtInfo.text = Language.Get(34060, null, '#') + StringExtensions.ToArray(baseFlower.give, ':', true, true, new char[0])[1];
            txtTimeLog.text = Func.dateFormat("about", Singleton.Instance.curServerTime - userSocialFlowerLog.time, false, true);
        }
        // The head cell is created once, on the first row with a known pet, and is then reused
        // with new data. With no pet and no existing cell, no head is shown.
        if (pet != null && commonCell == null)
        {
            commonCell = CommonCell.Create(imgHead.transform);
            commonCell.onPointerClick += click;
        }
        if (commonCell != null)
        {
            commonCell.Data = param;
            commonCell.setStar(false);
        }
    }

    private void click(CommonCell item)
    {
        TipUserInfoVo tipUserInfoVo = new TipUserInfoVo();
        tipUserInfoVo.uid = fid;
        DataPort.tip.ViewUserInfo(tipUserInfoVo);
        WeakTip.NextStep("XXOOa", false);
    }

    public void OnClickSendFlower()
    {
        Action<GameObject> action = delegate (GameObject o)
        {
            UIView component = o.GetComponent<UIView>();
            // Hooks the second state of the opened view; entering that state calls
            // OnSocialSendFlowerHide, which forwards to sendFlowerCB.
            component.stateTransform[1].callAfterEnterState.AddListener(OnSocialSendFlowerHide);
        };
        // Works only in received mode, where userSocialFlower is set; the give button is shown
        // only in that mode.
        MainController.OpenUI("SocialSendFlower", null, userSocialFlower.socialFriendInfo, true, false, action);
    }

    private void OnSocialSendFlowerHide()
    {
        if (sendFlowerCB != null)
        {
            sendFlowerCB();
        }
    }

    private void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}
