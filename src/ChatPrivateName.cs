/*
 * Shows one private chat partner's title entry: avatar with level, name, VIP label, online status
 * icon and unread dot, and its toggle shows or hides that partner's chat panel. Selecting it, or a
 * new message arriving while it is the open channel, zeroes the partner's unread count and reports
 * the channel through the handler given to setIcon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class ChatPrivateName : MonoBehaviour
{
    public GameObject icon;
    public Text nameText;
    public Text nameTextS;
    public Text vip;
    public GameObject newMsg;

    private string channel;

    private CommonCell commonCell;

    [SerializeField]
    private Sprite []stateImage;
    [SerializeField]
    private Image statusImg;

    [SerializeField]
    private Toggle toggle;
    #region 设置数据
    public string Channel
    {
        get { return channel; }
    }
    ChatUserData data;
    public ChatUserData Data
    {
        get{ return data; }    
    }
    public void setIcon(ChatUserData _data, string _channel, GameObject _chat, Action<string> _ChooseHandler)
    {
        channel = _channel;
        chat = _chat;
        data = _data;
        ChooseHandler = _ChooseHandler;
        // The avatar uses the partner's first pet base, with the level parsed from data.lv, so lv
        // must be numeric.
        var temp = DataPort.pet.SelectFirstBase(data.pet);
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(icon.transform);
        }
        var cellData = new CommonCellData(temp, 0);
        cellData.lv = int.Parse(data.lv);
        commonCell.Data = cellData;
        commonCell.enabled = false;
        setTitle();

        // The handler is called right away, as soon as the title is set up.
        ChooseHandler(channel);
    }

    public void setTitle()
    {
        nameText.text = data.name;//昵称
        nameTextS.text = data.name;
        vip.text = data.vip == "0" ? string.Empty : "[贵族" + data.vip + "]";
        // data.state indexes stateImage; state 0 also greys the avatar.
        statusImg.sprite = stateImage[data.state];
        statusImg.SetNativeSize();
        setNewMsg(DataPort.chat.privateNums[channel] != 0);
        commonCell.setGrey(data.state == 0, true);

    }

    #endregion
    public void setNewMsg(bool isShow)
    {
        newMsg.SetActive(isShow);
    }

    public void updateTitle(string _channel)
    {
        // For other channels only the unread dot is refreshed; for the open channel the count is
        // zeroed and the handler called.
        if (channel != _channel)
        {
            setNewMsg(DataPort.chat.privateNums[channel] != 0);
        }
        else
        {
            DataPort.chat.privateNums[_channel] = 0;
            ChooseHandler(channel);
        }
    }
    private Action<string> ChooseHandler;
    bool isChoose = false;
    GameObject chat;
    public void IsUserChoose(bool _isChoose)
    {
        
        // The argument is ignored: the toggle's own isOn is compared with the last seen value, so
        // only changes act.
        if (isChoose != toggle.isOn)
        {
            isChoose = toggle.isOn;
            if (isChoose)
            {
                setTitle();
                setNewMsg(false);
                DataPort.chat.privateNums[channel] = 0;
                ChooseHandler(channel);
            }
            chat.SetActive(isChoose);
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
