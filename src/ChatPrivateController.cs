/*
 * Drives the private-chat tab. The partner list is shown through ChatPrivateIcon, whose click
 * callback calls OnClickIcon. OnClickIcon records the selected partner, points chatAll at that
 * channel and rebuilds the bubbles for that conversation. UpdateUI sorts the shared partner list
 * so entries with unread marks come first, then reloads the list, scrolling to a channel requested
 * from the friend screen. Bubbles are rebuilt from scratch on each refresh, and the view is
 * scrolled to the newest message after a short delay so layout has sized the content.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ChatPrivateController : MonoBehaviour
{
    [SerializeField]
    private InputField input;

    [SerializeField]
    private ChatAll chatAll;

    [SerializeField]
    private GameObject expressionPanel;

    [SerializeField]
    private ChatPrivateIcon chatPrivateIcon;

    [SerializeField]
    private GameObject chatPrivateContent;

    [SerializeField]
    private GameObject chatPrivateContentR;

    [SerializeField]
    private GameObject contentObj;

    [SerializeField]
    RectTransform verticalTableView;

    [SerializeField]
    RectTransform contentObjRect;

    bool isChoose = false;

    /// <summary>
    /// Viewport height cached in Awake. DelayTime uses it to work out how far to scroll.
    /// </summary>
    float verticalTableViewHeight;
    
    /// <summary>
    /// Channel that list cells compare against to decide which toggle is on.
    /// </summary>
    [HideInInspector]
    public string curSelectFid = string.Empty;

    /// <summary>
    /// Bubbles currently shown. All of them are destroyed on the next rebuild.
    /// </summary>
    private List<ChatPrivateContent> listContent = new List<ChatPrivateContent>();

    [SerializeField]
    public Text nameText;
    [SerializeField]
    private GameObject ChatPrivatePanel;
    [SerializeField]
    private Button btnAddFriend;
    [SerializeField]
    private GameObject addFriendObjTip;
    [SerializeField]
    private Text txtAddFriendObjTipInfo;
    [SerializeField]
    private Button btnAddFriendObjTipInfo;
    [SerializeField]
    private Button btnClose;

    public ChatUserPrivateData selectChatUserPrivateData;//当前私聊的对象数据

    /// <summary>
    /// The list starts on the tip with the chat panel hidden. If any partners exist, the add-friend
    /// button is hidden and the other prompt text is shown.
    /// </summary>
    private void Awake()
    {
        chatPrivateIcon.OnClickCallBack = OnClickIcon;
        verticalTableViewHeight = verticalTableView.rect.height;
        
        addFriendObjTip.SetActive(true);
        ChatPrivatePanel.SetActive(false);
        
        if (DataPort.chat.ListChatUserPrivate != null && DataPort.chat.ListChatUserPrivate.Count > 0)
        {
            btnAddFriendObjTipInfo.gameObject.SetActive(false);
            txtAddFriendObjTipInfo.text = Language.Get(15020);
        }
        else
        {
            btnAddFriendObjTipInfo.gameObject.SetActive(true);
            txtAddFriendObjTipInfo.text = Language.Get(15021);
        }
    }
    
    void OnClickIcon(ChatUserPrivateData obj)
    {
        selectChatUserPrivateData = obj;
        // chatAll needs the channel set before sending works; OnClickSendPrivate checks it.
        chatAll.curPrivateChannel = selectChatUserPrivateData.channel;

        UpdateDatalist();
        addFriendObjTip.SetActive(false);
        ChatPrivatePanel.SetActive(true);
        
        // The add-friend and close buttons appear only when the partner is not yet in the friend
        // list.
        bool isFriend = DataPort.social.uSocial.fids.Contains(selectChatUserPrivateData.channel);
        btnAddFriend.gameObject.SetActive(!isFriend);
        btnClose.gameObject.SetActive(!isFriend);
    }

    /// <summary>
    /// 点击角色
    /// </summary>
    public void UpdateDatalist()
    {
        UpdateChatContent();

        if (selectChatUserPrivateData != null)
        {
            nameText.text = selectChatUserPrivateData.name + Language.Get(15022) + selectChatUserPrivateData.lv;
        }
    }

    /// <summary>
    /// 选择私聊
    /// </summary>
    public void IsPrivateChoose(bool _isChoose)
    {
        // Acts only when the choice changes, so repeated calls with the same value do nothing.
        if (isChoose != _isChoose)
        {
            isChoose = _isChoose;
            gameObject.SetActive(isChoose);


            if (isChoose)
            {
                chatAll.CurChannel = "private";
            }

            // A channel requested from the friend screen is copied into curSelectFid. UpdateUI
            // reads the request to scroll to it, so the request is cleared only after UpdateUI has
            // run.
            if (!DataPort.chat.FriendOpenChannel.Equals(string.Empty))
            {
                curSelectFid = DataPort.chat.FriendOpenChannel;
            }
            UpdateUI();
            DataPort.chat.FriendOpenChannel = string.Empty;
        }
    }

    /// <summary>
    /// 私聊发送
    /// </summary>
    public void OnClickSendPrivate()
    {
        if (input == null) return;

        // Nothing is sent until a partner has been chosen and set the channel.
        if (chatAll.curPrivateChannel == string.Empty)
        {
            return;
        }

        string sendMsg = input.text;

        // The input is cleared only in the callback that chatAll runs, so text stays in the box
        // until then.
        chatAll.OnClickSendPrivate(sendMsg, () =>
        {
            input.text = string.Empty;
        });
    }

    public void OnClickClose()
    {
        JsonData jd = new JsonData();
        jd["fid"] = selectChatUserPrivateData.channel;
        // The partner is removed from the list and the panel is hidden only in the server response
        // callback.
        SocketController.api("Chat.closeChat", jd, (d) =>
        {
            DataPort.chat.ListChatUserPrivate.Remove(selectChatUserPrivateData);
            ChatPrivatePanel.SetActive(false);
            UpdateUI();
        });
    }

    public void OnClickAddFriend()
    {
        DataPort.social.MakeFriendAskFor(selectChatUserPrivateData.channel, () =>
        {
            DataPort.tip.ViewSys(Language.Get(34027));
        });
    }

    public void OnClickExpressionClick()
    {
        if (expressionPanel != null)
        {
            expressionPanel.SetActive(!expressionPanel.activeInHierarchy);
        }
    }
    
    /// <summary>
    /// 前往好友界面
    /// </summary>
    public void OnClickOpenFriend()
    {
        MainController.OpenUI("Social", null, (object)SocialJumpType.ADDFRIEND);
    }


    /// <summary>
    /// 刷新聊天内容
    /// </summary>
    void UpdateChatContent()
    {
        // Does nothing until a partner with chat data is selected.
        if (selectChatUserPrivateData != null && selectChatUserPrivateData.chatData != null)
        {
            ChatPrivateContent bubble;

            int index;
            int dataCount = listContent.Count;
            for (index = 0; index < dataCount; index++)
            {
                Destroy(listContent[index].gameObject);
            }

            listContent = new List<ChatPrivateContent>();

            dataCount = selectChatUserPrivateData.chatData.Count;
            string name = string.Empty;

            for (index = 0; index < dataCount; index++)
            {
                name = string.Empty;
                // Messages whose uid matches the user's own uid use the right-side prefab and the
                // user's own pet. Other messages use the left prefab and the partner's pet.
                if (selectChatUserPrivateData.chatData[index].uid.Equals(DataPort.user.data.uid.ToString()))
                {
                    bubble = Instantiate(chatPrivateContentR).GetComponent<ChatPrivateContent>();
                    // The sender string is name, time and pet joined by commas. The phase suffix
                    // is added only above 1: pid 12 at phase 2 gives "p_12_2:0", and at phase 1
                    // gives "p_12:0".
                    name = selectChatUserPrivateData.chatData[index].name + ","
                    + Func.GetTime(selectChatUserPrivateData.chatData[index].chatTime.ToString()).ToString("HH:mm")
                        + ",p_" + DataPort.user.Role.pid + (DataPort.user.Role.BGrow.phase > 1 ? "_" + DataPort.user.Role.BGrow.phase : string.Empty) + ":0";
                }
                else
                {
                    bubble = Instantiate(chatPrivateContent).GetComponent<ChatPrivateContent>();
                    name = selectChatUserPrivateData.chatData[index].name + ","
                        + Func.GetTime(selectChatUserPrivateData.chatData[index].chatTime.ToString()).ToString("HH:mm")
                        + ",p_" + selectChatUserPrivateData.pet + (selectChatUserPrivateData.phase > 1 ? "_" + selectChatUserPrivateData.phase : string.Empty) + ":0";
                }

                string[] userName = selectChatUserPrivateData.chatData[index].name.ToArray();
                // When the stored name already yields more than one element, it is passed through
                // unchanged in place of the built string.
                if (userName.Length > 1)
                {
                    name = selectChatUserPrivateData.chatData[index].name;
                }

                bubble.gameObject.SetActive(true);
                bubble.transform.SetParent(contentObj.transform, false);
                bubble.CreateChatBubble(name, selectChatUserPrivateData.chatData[index].msg, selectChatUserPrivateData.chatData[index].type, selectChatUserPrivateData.chatData[index].jump);
                listContent.Add(bubble);
            }

            // Scrolling waits 0.1 s so the layout has resized the content to fit the new bubbles.
            Invoke("DelayTime", 0.1f);
        }
    }

    void DelayTime()
    {
        // Scrolls to the bottom. Content 900 high in a 600 viewport gives 300. Content shorter
        // than the viewport is clamped to 0.
        float verticalTableHeight = contentObjRect.rect.height - verticalTableViewHeight;
        verticalTableHeight = verticalTableHeight < 0 ? 0 : verticalTableHeight;
        contentObjRect.SetAnchorPositionY(verticalTableHeight);
    }
    
    void UpdateUI()
    {
        if (DataPort.chat.ListChatUserPrivate != null)
        {
            // Sorts in place on the shared list. Entries whose CheckShowRed is true come first,
            // and ties go to the higher state, because both comparisons are negated.
            DataPort.chat.ListChatUserPrivate.Sort((x, y) =>
            {
                if (x.CheckShowRed() == y.CheckShowRed())
                {
                    return -x.state.CompareTo(y.state);                    
                }
                return -x.CheckShowRed().CompareTo(y.CheckShowRed());
            });
        }

        chatPrivateIcon.dataList = DataPort.chat.ListChatUserPrivate;

        if (!DataPort.chat.FriendOpenChannel.Equals(string.Empty) && DataPort.chat.ListChatUserPrivate != null)
        {
            // When a friend channel was requested, the list reloads positioned at that entry's
            // index.
            int index = DataPort.chat.ListChatUserPrivate.FindIndex(x => x.channel.Equals(DataPort.chat.FriendOpenChannel));
            chatPrivateIcon.tbView.ReloadData(index);
        }
        else
        {
            chatPrivateIcon.Reload();
        }
    }

    public Sprite GetIcon(string _key)
    {
        return chatAll.config.GetIcon(_key);
    }

    public Color GetBubbleColor(ChatMsgType _type)
    {
        return chatAll.config.GetBubbleColor(_type);
    }

    private void OnDestroy()
    {
    }
}
