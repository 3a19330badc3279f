/*
 * One entry in the partner list. It shows the partner's pet head, name, online state, a not-friend
 * marker and an unread dot. The dot is refreshed from the shared private-message event unless this
 * entry is selected. Turning the toggle on marks the entry read and passes it to OnClickCallBack.
 * The event handler is added in Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChatPrivateIconCell : MonoBehaviour
{
    [SerializeField]
    Sprite[] stateImage;

    [SerializeField]
    Image statusImg;
    
    [SerializeField]
    Toggle toggle;

    [SerializeField]
    private GameObject icon;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private GameObject nofri;

    [SerializeField]
    private GameObject redTip;

    [SerializeField]
    private ChatPrivateController cChatPrivateController;

    private CommonCell commonCell;
    
    private ChatUserPrivateData chatUserPrivateData;

    public Action<ChatUserPrivateData> OnClickCallBack;

    private void Awake()
    {
        DataPort.chat.onReceivedPrivate += onReceivedPrivate;
    }

    void onReceivedPrivate(string userName, string state, string channel)
    {
        // The selected entry is skipped. Its messages are already being viewed, and OnChangedValue
        // clears the dot.
        if (!toggle.isOn)
        {
            if (chatUserPrivateData.channel.Equals(channel))
            {
                redTip.SetActive(chatUserPrivateData.CheckShowRed());
            }
        }
    }

    public void SetContent(ChatUserPrivateData _chatUserPrivateData)
    {
        chatUserPrivateData = _chatUserPrivateData;

        // The toggle follows the controller's selected channel, so a recycled cell shows the right
        // selection.
        if (cChatPrivateController.curSelectFid.Equals(chatUserPrivateData.channel))
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }

        Base_pet petVo = DataPort.pet.SelectFirstBase(chatUserPrivateData.pet);
        if (commonCell == null)
            commonCell = CommonCell.Create(icon.transform);
        CommonCellData data = new CommonCellData(petVo);
        // int.Parse throws if the vip text is not a number.
        data.vip = int.Parse(chatUserPrivateData.vip);
        commonCell.Data = data;
        commonCell.enabled = false;
        nofri.SetActive(!DataPort.social.uSocial.fids.Contains(chatUserPrivateData.channel));

        setTitle();
        redTip.SetActive(chatUserPrivateData.CheckShowRed());
    }

    public void setTitle()
    {
        nameText.text = chatUserPrivateData.name;
        // The state is used as an index into stateImage, so it must be below the array length.
        // State 0 also greys the head.
        statusImg.sprite = stateImage[chatUserPrivateData.state];
        statusImg.SetNativeSize();
        commonCell.setGrey(chatUserPrivateData.state == 0);
    }

    public void OnChangedValue(bool type)
    {
        // Only the change to on counts. Turning the toggle off does nothing.
        if (OnClickCallBack != null && type)
        {
            chatUserPrivateData.UpdateRead();
            redTip.SetActive(false);
            OnClickCallBack(chatUserPrivateData);
        }
    }

    private void OnDestroy()
    {
        OnClickCallBack = null;
        if (commonCell != null)
            commonCell.Clear();
        commonCell = null;

        DataPort.chat.onReceivedPrivate -= onReceivedPrivate;
    }
}
