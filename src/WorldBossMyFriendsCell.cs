/*
 * Fills one friend row for the world-boss invite page. The row shows a pet icon from the friend's
 * iconId at their level, the name, and fight power after localized label 106. It also shows a
 * helped marker when the friend's uid is found in the player's rank fid, plus a status image.
 * Tapping the icon opens the friend's info tip, and the invite button hands the friend's uid to
 * the callback set by the owning list.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class WorldBossMyFriendsCell : MonoBehaviour
{
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_fight;
    [SerializeField]
    private Text txtHelped;

    [SerializeField]
    private Sprite[] stateImage;
    [SerializeField]
    private UnityEngine.UI.Image statusImg;

    private SocialBLL.SocialFriendInfo friendInfo;
    private CommonCell commonCell;
    /// <summary>
    /// Set by WorldBossMyFriends before each fill; when it is unset, OnClickInvite does nothing.
    /// </summary>
    public Action<string> callBackInvite;

    public void SetContent(SocialBLL.SocialFriendInfo _friendInfo)
    {
        friendInfo = _friendInfo;
        if (friendInfo != null)
        {
            Base_pet basePet = DataPort.pet.SelectFirstBase(friendInfo.iconId);
            if (basePet != null && commonCell == null)
            {
                commonCell = CommonCell.Create(icon.transform);
                commonCell.onPointerClick += Click;
            }
            if (commonCell != null)
            {
                CommonCellData basePetData = new CommonCellData(basePet, 0);
                basePetData.lv = friendInfo.lv;
                commonCell.Data = basePetData;
                commonCell.setStar(false);
            }
            txt_name.text = friendInfo.name;
            txt_fight.text = Language.Get(106) + friendInfo.fight.ToString();
            // Matches the friend's uid, as a string, against userWorldBossRank.fid. A hit shows
            // text 50035; otherwise the text is cleared, so a recycled row does not keep an old
            // marker.
            if (DataPort.worldBoss.userWorldBossRank.fid.IndexOf(friendInfo.uid.ToString()) != -1) // 是助战
            {
                txtHelped.text = Language.Get(50035);
            }
            else
            {
                txtHelped.text = string.Empty;
            }
            // status is used directly as an index, so it must lie between 0 and stateImage.Length
            // - 1. SetNativeSize then resizes the image to fit the new sprite.
            statusImg.sprite = stateImage[friendInfo.status];
            statusImg.SetNativeSize();
        }
    }
    private void Click(CommonCell item)
    {
        TipUserInfoVo tipData = new TipUserInfoVo();
        tipData.uid = friendInfo.uid.ToString();
        DataPort.tip.ViewUserInfo(tipData);
    }
    public void OnClickPrivateChat()
    {
        // 显示 私聊界面 朋友的ID 跟朋友的 名称
        DataPort.chat.AddPrivateChat(friendInfo.uid.ToString());
    }
    /// <summary>
    /// 邀请好友
    /// </summary>
    public void OnClickInvite()
    {
        if (callBackInvite != null)
        {
            callBackInvite(friendInfo.uid.ToString());
        }
    }
    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}
