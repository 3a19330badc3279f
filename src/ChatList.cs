/*
 * Holds one chat channel's message list: SendMsg queues incoming messages, and the MsgBuffer
 * coroutine drains them one per frame into ChatBubble objects. Bubbles are pooled up to the
 * configured limit and recycled oldest first. The list also toggles its channel panel and tracks
 * unread flags for the world and system channels. It keeps the scrollbar at the bottom when the
 * user is already there, and handles private-chat titles, friend removal and the guild dice button
 * with its saved cooldown. Bubbles get their emoji sprites and colours from ChatAll's config
 * through this class.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ChatList : MonoBehaviour
{
    #region UI

    [SerializeField]
    private ChatAll chatAll;//全部频道
    [SerializeField]
    private ChatBubble chatBubble;//聊天泡泡
    [SerializeField]
    private Transform chatContent;//聊天列表
    [SerializeField]
    private GameObject chat;//聊天列表
    [SerializeField]
    private Scrollbar bar;//下拉滚动条
    [SerializeField]
    private GameObject newMsg;//新消息
    [SerializeField]
    private Text titleName;//标题频道名
    [SerializeField]
    private InputField input;
    [SerializeField]
    private GameObject expressionPanel;
    [SerializeField]
    private Button btnGuildDics;

    [SerializeField]
    private Text TxtOnlineNum;

    public GameObject Icon;
    public GameObject Title;
    public ChatPrivate chatPrivate;
    #endregion

    #region 频道数据

    private string channel;//频道
    public string Channel
    {
        get { return channel; }
    }
    /// <summary>
    /// Server time before which the dice button stays locked; saved in PlayerPrefs so the lock
    /// survives reopening the chat.
    /// </summary>
    private int curChatServerTime;//触发骰子时间限制
    private bool isChoose = false;//Toggle点击点亮
    private bool isStart = false;//开始按钮

    /// <summary>
    /// False after a dice roll until SetGuildDicsStatus sees that the lock time has passed.
    /// </summary>
    private bool isInteractable = true;
    private int diceCD = 3;
    #endregion

    #region 数据
    private Color chooseColor = new Color(133f / 255f, 89f / 255f, 37f / 255f);

    public Sprite GetIcon(string _key)
    {
        return chatAll.config.GetIcon(_key);
    }
    public float GetOffset(string _key)
    {
        return chatAll.config.GetOffset(_key);
    }
    public Color GetBubbleColor(ChatMsgType _type)
    {
        return chatAll.config.GetBubbleColor(_type);
    }
    #endregion

    #region Unity
    void Awake()
    {
        // A stored lock still in the future greys the button; SendGuildDice also checks the time,
        // so a roll is refused even though isInteractable starts true.
        curChatServerTime = PlayerPrefs.GetInt("curChatServerTime");

        if (curChatServerTime > Singleton.Instance.curServerTime && btnGuildDics != null)
        {
            Func.SetGrey(btnGuildDics.gameObject, true, true, true);
        }
    }
    #endregion
    #region 频道开启
    public void CreateChannel(string _channel)
    {
        channel = _channel;
        // StartCoroutine needs an active object; when this one is inactive, the drain for channels
        // other than world and sys is started by OnEnable instead.
        if (this.isActiveAndEnabled)
        {
            StartCoroutine("MsgBuffer");
        }
    }

    void OnEnable()
    {
        // Disabling the object stops its coroutines, so the drain restarts here; world and sys
        // restart only through CreateChannel.
        if (channel != "world" && channel != "sys")
        {
            this.StartCoroutine("MsgBuffer");
        }
    }
    #endregion
    #region 频道选择
    bool isFirstOpen = true;
    /// <summary>
    /// 开启关闭频道面板
    /// </summary>
    /// <param name="_isChoose">是否点击</param>
    public void IsChoose(bool _isChoose)
    {
        // The online count is cleared on every call and refilled only by the guild request below.
        if(TxtOnlineNum != null)
        {
            TxtOnlineNum.text = string.Empty;
        }
        
        // Acts only on a change, so repeated toggle events with the same value do nothing.
        if (isChoose != _isChoose)
        {
            isChoose = _isChoose;
            if (isChoose)
            {
                chatAll.CurChannel = channel;
                SetNew();//消除新消息的提示
                if (newMsg != null)
                {
                    newMsg.SetActive(false);
                }
            }

            chat.SetActive(isChoose);

            if (channel.Equals("guild"))
            {
                // A player without a guild (gid 0) never sees the guild panel, even when it is
                // selected.
                if (DataPort.user.data.gid != 0)
                {
                    if (TxtOnlineNum != null && isChoose)
                    {
                        JsonData json = new JsonData();
                        json["gid"] = DataPort.user.data.gid;
                        
                        SocketController.api("Guild.onlineNum", json, d =>
                        {
                            TxtOnlineNum.text = Language.Get(15016, null, '#') + d["num"].ToString();
                        }, true);
                    }
                }
                else
                {
                    chat.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 设置世界和系统频道为已读状态
    /// </summary>
    public void SetNew()
    {
        // Only the world and system channels keep unread flags; other channels are unaffected.
        if (channel == "world" && DataPort.chat.HaveWorldNew)
        {
            DataPort.chat.HaveWorldNew = false;
        }
        else if (channel == "sys" && DataPort.chat.HaveSysNew)
        {
            DataPort.chat.HaveSysNew = false;
        }
    }
    /// <summary>
    /// 频道是否有新消息
    /// </summary>
    /// <returns></returns>
    public bool IsNew()
    {
        return (channel == "world" && DataPort.chat.HaveWorldNew) || (channel == "sys" && DataPort.chat.HaveSysNew);
    }

    /// <summary>
    /// Checks the channel currently shown in ChatAll, not this list's own channel.
    /// </summary>
    public bool IsPrivate()
    {
        return chatAll.CurChannel == "private";
    }
    #endregion
    #region 发送
    /// <summary>
    /// Four parallel queues, filled together by SendMsg and dequeued together by MsgBuffer, so
    /// their counts match and entries stay paired by position.
    /// </summary>
    private Queue<string> msgBuffer = new Queue<string>();
    private Queue<string> nameBuffer = new Queue<string>();
    private Queue<ChatMsgType> typeBuffer = new Queue<ChatMsgType>();
    private Queue<int> jumpBuffer = new Queue<int>();
    /// <summary>
    /// Bubbles in display order, oldest first; the count stops growing once it reaches
    /// config.ChatNum.
    /// </summary>
    private Queue<ChatBubble> bubbleList = new Queue<ChatBubble>();
    /// <summary>
    /// 回话缓冲
    /// </summary>
    private IEnumerator MsgBuffer()
    {
        // At most one queued message becomes a bubble per frame, spreading the instantiation cost
        // over frames.
        while (true)
        {
            if (msgBuffer.Count != 0)
            {
                // The badge can appear only for the world and system channels, since IsNew is
                // false for all others.
                if (chatAll.CurChannel != channel)
                {
                    //新消息提示当前频道有新消息
                    if (IsNew() && newMsg != null)
                    {
                        newMsg.SetActive(true);
                    }
                }
                //给聊天GameObject赋值添加到列表
                SendMsg2(nameBuffer.Dequeue(), msgBuffer.Dequeue(), typeBuffer.Dequeue(),jumpBuffer.Dequeue());
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 向聊天列表发送数据
    /// </summary>
    /// <param name="name">id,时间,称谓,等级</param>
    /// <param name="msg">发送文本</param>
    public void SendMsg(string name, string msg, ChatMsgType type, int jump = 0)
    {
        nameBuffer.Enqueue(name);
        msgBuffer.Enqueue(msg);
        typeBuffer.Enqueue(type);
        jumpBuffer.Enqueue(jump);
    }
    ChatBubble _temp;
    private void SendMsg2(string name, string msg, ChatMsgType type, int jump)
    {
        //超出限制
        if (bubbleList.Count >= chatAll.config.ChatNum)
        {
            // At the limit, the oldest bubble is reset and reused instead of creating a new one;
            // SetAsLastSibling below moves it to the bottom of the list.
            _temp = bubbleList.Dequeue();
            _temp.reset();
        }
        else//新建chatItem
        {
            _temp = Instantiate(chatBubble).GetComponent<ChatBubble>();
            _temp.gameObject.SetActive(true);
            _temp.transform.SetParent(chatContent, false);
        }
        _temp.CreateChatBubble(name, msg, type, IsPrivate(), jump);
        _temp.transform.SetAsLastSibling();
        bubbleList.Enqueue(_temp);

        //如果是第一次打开,滚动条delay
        if (isFirstOpen)
        {
            // Scrolling waits until the queue is empty, so a backlog scrolls once at the end,
            // applied 0.1 s later through Invoke.
            if (msgBuffer.Count == 0)
            {
                Invoke("UpdateBar", 0.1f);
                isFirstOpen = false;
            }
        }
        //bar值为0,进度条一直为底部
        else if (bar.value == 0 && msgBuffer.Count == 0)
        {
            Invoke("UpdateBar", 0.1f);
        }

        bar.gameObject.SetActive(bubbleList.Count > 0);

        // Sending one's own message also clears the input field.
        if (type == ChatMsgType.MyMsg)
        {
            chatAll.CleanInput();
        }
    }

    private void UpdateBar()
    {
        bar.value = 0f;
    }

    #endregion
    #region 私聊
    public void setTitle(ChatUserData data, string channel)
    {
        Icon.GetComponent<ChatPrivateName>().setIcon(data, channel, chat, chatAll.SetPrivateChannel);
    }

    public void updateTitleNew()
    {
        Icon.GetComponent<ChatPrivateName>().updateTitle(chatAll.curPrivateChannel);
    }

    public ChatUserData getChatUserData()
    {
        return Icon.GetComponent<ChatPrivateName>().Data;
    }

    public void deleteFriend()
    {
        // Removal happens only after the server callback.
        DataPort.social.DelFriend(channel, _d =>
        {
            // DestroyImmediate takes the title out of titleParent before OnRemoveChat reads its
            // child count and selects the first remaining title.
            DestroyImmediate(Icon.gameObject);
            DestroyImmediate(this.gameObject);
            chatPrivate.OnRemoveChat(channel);
        }
        );
    }

    public void removeChannel()
    {
        DestroyImmediate(Icon.gameObject);
        DestroyImmediate(this.gameObject);
        chatPrivate.OnRemoveChat(channel);
    }

    #endregion
    #region 发送按钮
    public void SendPrivate()
    {
        if (input == null) return;
        string msg = input.text;
        chatAll.OnClickSendPrivate(msg, () =>
        {
            input.text = string.Empty;
        });

    }

    public void SendGuild()
    {
        if (input == null) return;
        string msg = input.text;
        chatAll.OnClickSendGuild(msg, () =>
        {
            input.text = string.Empty;
        },0);
    }

    /// <summary>
    /// A roll sends the text "1" with a final argument of 1, where normal guild messages pass 0.
    /// </summary>
    public void SendGuildDice()
    {
        if(!isInteractable)
        {
            return;
        }

        if(curChatServerTime <= Singleton.Instance.curServerTime)
        {
            chatAll.OnClickSendGuild("1", () =>
            {
                input.text = string.Empty;
                Func.SetGrey(btnGuildDics.gameObject, true, true, true);
                isInteractable = false;
                // Example: rolled at server time 1000, the button unlocks once the time reaches
                // 1003.
                curChatServerTime = Singleton.Instance.curServerTime + diceCD;
                PlayerPrefs.SetInt("curChatServerTime", curChatServerTime);
            },1);
        }
    }

    public void OnClickJoinGuild()
    {
        MainController.OpenUI("GuildMain");
        MainController.CloseUI("Chat");
    }

    /// <summary>
    /// Unlocks the button once the stored lock time has passed; does nothing while a roll is still
    /// allowed.
    /// </summary>
    public void SetGuildDicsStatus()
    {
        if(btnGuildDics == null)
        {
            return;
        }

        if(curChatServerTime <= Singleton.Instance.curServerTime && !isInteractable)
        {
            Func.SetGrey(btnGuildDics.gameObject, false, true, true);
            isInteractable = true;
        }
    }

    public void OnInputExpressionClick()
    {
        if(expressionPanel != null)
        {
            expressionPanel.SetActive(!expressionPanel.activeInHierarchy);
        }
    }
    #endregion

    void OnDestroy()
    {
        // Queues are emptied and dropped; the drain coroutine stops with the destroyed object.
        chatAll = null;

        _temp = null;

        msgBuffer.Clear();
        nameBuffer.Clear();
        typeBuffer.Clear();
        jumpBuffer.Clear();
        bubbleList.Clear();

        msgBuffer = null;
        nameBuffer = null;
        typeBuffer = null;
        jumpBuffer = null;
        bubbleList = null;
    }
}
