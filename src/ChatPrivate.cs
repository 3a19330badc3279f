/*
 * Runs the private chat tab: for each conversation partner in DataPort.chat it clones
 * privateChannel into one ChatList, kept in chatList by channel. That list's chat panel goes under
 * chatParent and its title toggle under titleParent. getUserData loads private chats from the
 * server on first use, and the init coroutine then creates one partner list per frame until every
 * partner has one. Once the lists are built, the title named by FriendOpenChannel (or else the
 * first title) is selected and the title bar scrolled to it. When there are no partners, the
 * addFriend prompt replaces the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class ChatPrivate : MonoBehaviour
{
    #region ui
    public ChatAll chatAll;
    public ChatList privateChannel;
    public Transform chatParent;
    public Transform titleParent;
    public Scrollbar titleBar;
    public GameObject IconList;
    public GameObject addFriend;

    [SerializeField]
    private Text titleName;//标题频道名
    #endregion

    private Color chooseColor = new Color(133f / 255f, 89f / 255f, 37f / 255f);

    public Dictionary<string, ChatList> chatList = new Dictionary<string, ChatList>();
    bool isChoose = false;
    bool isNoChat = false;

    List<ChatData> _chat;
    #region 数据更新
    public bool IsInit
    {
        get { return isInit; }
    }
    /// <summary>
    /// True until the init coroutine is first started; after that, OnEnable restarts it.
    /// </summary>
    private bool isInit = true;
    public void getUserData(bool _isInit= false)
    {
        // The server request is made only while DataPort.chat.isInitPrivate is unset; socialData
        // also asks for social data when it is not loaded yet.
        if (!DataPort.chat.isInitPrivate)
        {
            DataPort.chat.isInitPrivate = true;
            JsonData json = new JsonData();
            if (!DataPort.social.isInitData)
            {
                json["socialData"] = 1;
                              
            }
            SocketController.api("Chat.getPrivateChat", json, d =>
            {
                DataPort.chat.privateNumForLogin = 0;
                // A reply with a noMsg key has no chats to store, but the private count is
                // refreshed either way.
                if (!d.Keys.Contains("noMsg"))
                {
                    DataPort.chat.SetPrivate(d["Chat"]);
                }
                chatAll.SetPrivateNum();
            }, true);
        }
        else if(_isInit)
        {
            chatAll.SetPrivateNum();
        }
        else if (isInit)
        {
            isInit = false;
            StartCoroutine("init");
        }

        // Calls made only for initialisation skip the empty-state check.
        if (!_isInit)
            SetNoChat();
    }
    void OnEnable()
    {
        if (!isInit)
            StartCoroutine("init");
    }
    void SetNoChat()
    {
        // isNoChat is set only here; updatePrivateScreen clears it and then selects the first
        // title.
        addFriend.SetActive(DataPort.chat.privateChatUser.Count == 0);
        if (addFriend.activeSelf)
        {
            isNoChat = true;
        }

        IconList.SetActive(!addFriend.activeSelf);
    }

    public void OnRemoveChat(string _channel)
    {
        DataPort.chat.removePrivateChat(_channel);
        chatList.Remove(_channel);
        // If titles remain, the first is selected and the bar scrolled to the top; if none remain,
        // the add-friend prompt is shown.
        if (titleParent.childCount != 0)
        {
            titleParent.GetChild(0).GetComponent<Toggle>().isOn = true;
            titleBar.value = 1;
        }
        else
        {
            SetNoChat();
        }
    }

    public void OnClickFriend()
    {
        MainController.OpenUI("Social");
    }
    #endregion 
    IEnumerator init()
    {
        while (true)
        {
            // One partner list is created per frame while partners outnumber lists.
            if (DataPort.chat.privateChatUser.Count > chatList.Count)
            {
                SendMsg();
            }
            //创建view成功,设置默认打开的显示
            else if (titleParent.childCount != 0 && DataPort.chat.FriendOpenChannel != string.Empty)
            {
                for (int i = 0; i < titleParent.childCount; i++)
                {
                    if (titleParent.GetChild(i).GetComponent<ChatPrivateName>().Channel == DataPort.chat.FriendOpenChannel)
                    {
                        titleParent.GetChild(i).GetComponent<Toggle>().isOn = true;
                        if (titleParent.childCount > 1)
                            barValue = (titleParent.childCount - 1f - i) / (titleParent.childCount - 1f);
                        else
                            barValue = 1f;
                        // The bar value is applied 0.1 s later by SetBar.
                        Invoke("SetBar", 0.1f);
                        break;
                    }
                }
                // The request is cleared even when no title matches, so it is tried only once.
                DataPort.chat.FriendOpenChannel = string.Empty;
            }

            yield return new WaitForEndOfFrame();
        }

    }
    #region view


    public void IsPrivateChoose(bool _isChoose)
    {
        if (isChoose != _isChoose)
        {
            isChoose = _isChoose;
            this.gameObject.SetActive(isChoose);
            if (isChoose)
            {
                chatAll.CurChannel = "private";
                getUserData();
            }
        }
    }
    string _index;
    private float barValue = 0f;
    #endregion

    public void SendMsg()
    {
        // Partners are built in privateIndex order: the next one sits at the index equal to the
        // number of lists already created.
        _index = DataPort.chat.privateIndex[chatList.Count];
        _chat = DataPort.chat.privateChat[_index];
        for (int j = 0; j < _chat.Count; j++)
        {
            SendMsg(_chat[j].channel, _chat[j].name, _chat[j].msg, _chat[j].type);
        }
        // A partner with no stored messages still gets a list and title, through an empty message.
        if (_chat.Count == 0)
        {
            SendMsg(_index, string.Empty, string.Empty, ChatMsgType.OtherMsg);
        }
        
        // A title is selected only once the last partner's list exists.
        if (titleParent.childCount != 0 && chatList.Count == DataPort.chat.privateChatUser.Count)
        {
            if (DataPort.chat.FriendOpenChannel != string.Empty)
            {
                for (int i = 0; i < titleParent.childCount; i++)
                {
                    if (titleParent.GetChild(i).GetComponent<ChatPrivateName>().Channel == DataPort.chat.FriendOpenChannel)
                    {
                        titleParent.GetChild(i).GetComponent<Toggle>().isOn = true;
                        if (titleParent.childCount > 1)
                            barValue = (titleParent.childCount - 1f - i) / (titleParent.childCount - 1f);
                        else
                            barValue = 1f;
                        Invoke("SetBar", 0.1f);
                        DataPort.chat.FriendOpenChannel = string.Empty;
                        break;
                    }
                }
            }
            else
            {
                titleParent.GetChild(0).GetComponent<Toggle>().isOn = true;
                titleBar.value = 1;
                
            }
        }
    }

    public void SetBar()
    {
        titleBar.value = barValue;
    }


    public void SendMsg(string channel, string _name, string _msg, ChatMsgType _type)
    {
        // Lists are created on first use; the channel needs an entry in privateChatUser for its
        // title.
        if (!chatList.ContainsKey(channel))
        {
            chatList.Add(channel, Instantiate(privateChannel));
            chatList[channel].gameObject.SetActive(true);
            chatList[channel].setTitle(DataPort.chat.privateChatUser[channel], channel);
            chatList[channel].transform.SetParent(chatParent, false);
            chatList[channel].Icon.transform.SetParent(titleParent, false);//titleView

            chatList[channel].CreateChannel(channel);
        }
        // An empty message only makes sure the list exists.
        if (_msg != string.Empty)
        {
            chatList[channel].SendMsg(_name, _msg, _type);
            chatList[channel].updateTitleNew();
        }
    }

    public void updatePrivateScreen()
    {
        if (chatAll.CurChannel == "private" && isNoChat)
        {
            isNoChat = false;
            if (titleParent.childCount > 0)
            {
                titleParent.GetChild(0).GetComponent<Toggle>().isOn = true;
                titleBar.value = 1f;
            }
        }
    }
}
