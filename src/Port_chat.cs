/*
 * Holds the client's chat state and turns server chat messages into stored history and UI
 * callbacks. Received is the entry point for pushed messages: it routes each one by type to a
 * world, private, system or guild handler, which saves it and then raises the matching onReceived
 * callback. World and guild history keep the last 50 entries and system history keeps the last 20.
 * Private chat has two stores: per-channel dictionaries filled by SetPrivate and SavePrivate, and
 * the ListChatUserPrivate list that GetPrivateData replaces and ReceivedPrivate updates. Unread
 * counts, the HaveWorldNew and HaveSysNew flags and the private list together drive the red-dot
 * checks.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;


/// <summary>
/// 聊天
/// </summary>
public class Port_chat : IPort
{
    /// <summary>
    /// Total unread private messages: the sum of all per-channel counts in privateNums plus
    /// privateNumForLogin. For example, channels holding 3 and 1 with privateNumForLogin at 2 give
    /// 6.
    /// </summary>
    public int privateNum
    {
        get
        {
            int num = 0;
            foreach (var item in privateNums.Values)
            { 
                num+= item;
            }
            num+=privateNumForLogin;
            return num;
        }
    }
    public bool isInitPrivate;
	public Action<string,string> onReceivedWorld;
	public Action<string,string> onReceivedSys;
	public Action<string,string,int> onReceivedGuild;
    public Action<string,string,string> onReceivedPrivate;
    public Action<string> onReceivedFlower;
    public Action<string> MyReceived;
	
	public List<ChatData> worldChat;
	public List<ChatData> guildChat;
	public List<ChatData> sysChat;
	
    /// <summary>
    /// User info per channel key; SavePrivateUser adds an entry and removePrivateChat removes it.
    /// </summary>
    public Dictionary<string,ChatUserData> privateChatUser = new Dictionary<string,ChatUserData>();
	/// <summary>
	/// Channel keys in the order SavePrivateUser first saw them; kept in step with privateChatUser.
	/// </summary>
	public List<string> privateIndex = new List<string>();
    /// <summary>
    /// Per-channel message history, capped at 20 by SavePrivate; any channel with a key in
    /// privateNums also has a list here.
    /// </summary>
    public Dictionary<string, List<ChatData>> privateChat = new Dictionary<string, List<ChatData>>();
    /// <summary>
    /// Per-channel unread counter that privateNum adds up.
    /// </summary>
    public Dictionary<string, int> privateNums = new Dictionary<string, int>();

	public int privateNumForLogin;
    public string FriendOpenChannel = string.Empty;
    /// <summary>
    /// Private conversation summaries used by the red-dot checks; SetPrivateN rebuilds it and
    /// ReceivedPrivate updates or extends it, one entry per channel.
    /// </summary>
    public List<ChatUserPrivateData> ListChatUserPrivate = new List<ChatUserPrivateData>();

	public bool IsTipOnBaseCamp
	{
        get
        {
            return privateNum > 0;
        }
	}
    /// <summary>
    /// The finalizer drops the world, system, private and guild callbacks so the handlers they
    /// point to are no longer referenced.
    /// </summary>
    ~Port_chat()
    {
        onReceivedWorld = null;
        onReceivedSys = null;
        onReceivedPrivate = null;
        onReceivedGuild = null;
    }

    /// <summary>
    /// Accepts either one guild message or an array of them and runs each through ReceivedGuild, so
    /// every entry is stored and raises onReceivedGuild in array order.
    /// </summary>
    public void LoadGuildChatData(JsonData jsonData)
    {
        if(jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                ReceivedGuild(jsonData[i]);
            }
        }
        else
        {
            ReceivedGuild(jsonData);
        }
    }

	/// <summary>
	/// Sets the world or system "new" flag before that handler runs. MyReceived is raised for every
	/// type, including ones none of the branches recognise.
	/// </summary>
	public void Received(string type,JsonData jsonData)
	{
		if(type == "worldChat")
		{
            HaveWorldNew = true;
			ReceivedWorld(jsonData);
		}
		else if(type == "privateChat")
		{
			ReceivedPrivate(jsonData);
		}
		else if(type == "sysChat")
		{
            HaveSysNew = true;
			ReceivedSys(jsonData);
		}
		else if(type == "guildChat")
		{
			ReceivedGuild(jsonData);
		}

        if (MyReceived != null)
        {
            MyReceived(type);
        }
	}

    /// <summary>
    /// Opens the Social UI with the jump target that matches the flower jump type; any other value
    /// does nothing.
    /// </summary>
    public void ChatJump(SocialFlowerJumpType chatJumpType)
    {
        switch (chatJumpType)
        {
            case SocialFlowerJumpType.SOCIALNOTICE:
                MainController.OpenUI("Social", obj: SocialJumpType.NOTICE);
                break;
            case SocialFlowerJumpType.SOCIALFLOWERONE:
                MainController.OpenUI("Social", obj: SocialJumpType.FLOWERRECOEDONE);
                break;
            case SocialFlowerJumpType.SOCIALFLOWERTWO:
                MainController.OpenUI("Social", obj: SocialJumpType.FLOWERRECOEDTWO);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Asks the server for private chat data and rebuilds ListChatUserPrivate from the "Chat" field
    /// unless it equals "none". Any "blacks" field is handed to the social port. _cb runs last in
    /// every response case.
    /// </summary>
    public void GetPrivateData(Action _cb)
    {
        JsonData _chat = new LitJson.JsonData();
        // The blackData flag is added only when the local black list is empty.
        if (DataPort.social.BlackFriends.Count <= 0)
        {
            _chat["blackData"] = 1;
        }
		SocketController.api("Chat.getPrivateChat",_chat, (_d) => {
            if (!_d["Chat"].Equals("none"))
            {
                SetPrivateN(_d["Chat"]);
            }

			if (_d.Keys.Contains("blacks"))
			{
				DataPort.social.PostGetBlackFriendCb(_d["blacks"], null);
			}

            if (_cb != null) _cb();
            return;
        }, true);
    }


    /// <summary>
    /// Stores a world message and raises onReceivedWorld. The name field is split on commas, and
    /// when it has a third part that part is checked against the black list.
    /// </summary>
    private void ReceivedWorld(JsonData jsonData)
	{
        string[] strs = ((string)jsonData["name"]).ToArray(',', true, true);

        bool isBlack = false;
        // Names with two or fewer parts are never treated as blacklisted.
        if (strs.Length > 2)
        {
            isBlack = DataPort.social.CheckInBlack(strs[2]);
        }

		// Messages carrying a "horn" key are stored and raised even when the sender is
		// blacklisted, and they are also passed to the world scroll's SetHorn if a scroll instance
		// exists.
		if(((IDictionary)jsonData).Contains("horn"))
		{
			SaveWorld((string)jsonData["name"],(string)jsonData["msg"],ChatMsgType.OtherMsg);
            if (onReceivedWorld != null) onReceivedWorld((string)jsonData["name"], (string)jsonData["msg"]);
			if(ChatWorldScroll.instance != null) ChatWorldScroll.instance.SetHorn((string)jsonData["name"],(string)jsonData["msg"]);
		}
		else
		{
			if(!isBlack)SaveWorld((string)jsonData["name"],(string)jsonData["msg"],ChatMsgType.OtherMsg);
			if(onReceivedWorld != null && !isBlack) onReceivedWorld((string)jsonData["name"],(string)jsonData["msg"]);
		}
	}

    /// <summary>
    /// Appends to world history. Once 50 entries are held, the oldest is removed first, so the list
    /// never grows past 50; the list is created on first use.
    /// </summary>
    public void SaveWorld(string _name, string _msg, ChatMsgType _type = ChatMsgType.OtherMsg)
	{
		if(worldChat == null)
        {
            worldChat = new List<ChatData>();
        }
        if (worldChat.Count >= 50)
        {
			worldChat.RemoveAt(0);
        }
		worldChat.Add(new ChatData(_name,_msg,_type,"world"));
	}

    /// <summary>
    /// Joins the channel of every private entry whose isCheck is 2 into one comma-separated string,
    /// for example "a,b", and sends it to Chat.refushStatue. Nothing is sent when no entry matches
    /// or the list is null.
    /// </summary>
    public void SaveRedRecord()
    {
        int i =0;
        int count = ListChatUserPrivate == null ? 0 : ListChatUserPrivate.Count;
        string _channelbyQuery = string.Empty;
        for (i = 0; i < count; i++)
        {
            if (ListChatUserPrivate[i].isCheck == 2)
            {
                if (_channelbyQuery == string.Empty)
                {
                    _channelbyQuery = ListChatUserPrivate[i].channel;
                }
                else
                {
                    _channelbyQuery += "," + ListChatUserPrivate[i].channel;
                }
            }
        }
        if (_channelbyQuery != string.Empty)
        {
            JsonData _chat = new LitJson.JsonData();
            _chat["fid"] = _channelbyQuery;
            SocketController.api("Chat.refushStatue", _chat, (_d) =>
            {
            }, true);
        }

    }

    public void UpdateAddUserPrivate()
    {
        int i = 0;
        int count = ListChatUserPrivate.Count;
        for (i = 0; i < count; i++)
        {
            if (ListChatUserPrivate[i].isCheck == 2)
            { 
            }
        }
    }

    /// <summary>
    /// True as soon as any private entry's CheckShowRed returns true; an empty list gives false.
    /// </summary>
    public bool IsShowRed()
    {
        int i = 0;
        int count = ListChatUserPrivate.Count;
        for (i = 0; i < count; i++)
        {
            if (ListChatUserPrivate[i].CheckShowRed())
            { return true; }
        }
        return false;
    }

    /// <summary>
    /// Fills the per-channel stores from an array of users, each with an optional "Chat" array.
    /// Input that is not an array is ignored.
    /// </summary>
    public void SetPrivate(JsonData jsonData)
    {
        if(jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                SavePrivateUser((string)jsonData[i]["userName"], (string)jsonData[i]["lv"], (string)jsonData[i]["vip"], int.Parse(jsonData[i]["state"].ToString()), (int)jsonData[i]["pet"], (string)jsonData[i]["channel"]);
                if (jsonData[i]["Chat"].IsArray)
                {
                    for (int k = 0; k < jsonData[i]["Chat"].Count; k++)
                    {
                        // A message type of "0" becomes enum value 0 and any other string becomes
                        // 1.
                        SavePrivate((string)jsonData[i]["Chat"][k]["name"], (string)jsonData[i]["Chat"][k]["msg"], (ChatMsgType)((((string)jsonData[i]["Chat"][k]["type"]) == "0") ? 0 : 1), (string)jsonData[i]["Chat"][k]["channel"]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the whole list, so earlier entries are dropped. A single object becomes a one-entry
    /// list.
    /// </summary>
    public void SetPrivateN(JsonData jsonData)
    {
        ListChatUserPrivate = new List<ChatUserPrivateData>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                ListChatUserPrivate.Add(new ChatUserPrivateData(jsonData[i]));
            }
        }
        else
        {
            ListChatUserPrivate.Add(new ChatUserPrivateData(jsonData));  
        }
        
    }

    /// <summary>
    /// Updates only the first entry whose channel matches; an unknown channel changes nothing.
    /// </summary>
    public void UpdatePrivateData(string _name, string _msg, ChatMsgType _type,string _channel, int _chatTime, int _jump, string _uid)
    {
        int i = 0;
        int count = ListChatUserPrivate.Count;
        for (i = 0; i < count; i++)
        {
            if (ListChatUserPrivate[i].channel.Equals(_channel))
            {
                ListChatUserPrivate[i].UpdateData(_name, _msg, _type, _channel, _chatTime, _jump, _uid);
                break;
            }
        }
    }

    /// <summary>
    /// Merges an incoming private message into ListChatUserPrivate by channel, then notifies
    /// listeners.
    /// </summary>
    private void ReceivedPrivate(JsonData jsonData)
	{
        bool isUpdata = false;
        int i = 0;
        int count = ListChatUserPrivate.Count;
        for (i = 0; i < count; i++)
        {
            if (ListChatUserPrivate[i].channel.Equals((string)jsonData["channel"]))
            {
                ListChatUserPrivate[i].UpdateData(jsonData);
                isUpdata = true;
                break;
            }
        }

        // A channel not yet in the list gets a new entry, so the list holds at most one entry per
        // channel.
        if (!isUpdata)
        {
            ChatUserPrivateData _clv = new ChatUserPrivateData(jsonData);
            ListChatUserPrivate.Add(_clv);
        }

        if (onReceivedPrivate != null)
        {
            // The channel string is passed as both the second and the third argument.
            onReceivedPrivate(jsonData["userName"].ToString(), jsonData["channel"].ToString(), jsonData["channel"].ToString());
        }

        // The flower callback fires only when the message has a "Chat" object whose jump is "1" or
        // "2".
        if ((onReceivedFlower != null)
            && (((IDictionary)jsonData).Contains("Chat"))
            && ((jsonData["Chat"]["jump"].ToString().Equals("1"))||(jsonData["Chat"]["jump"].ToString().Equals("2"))))
        {
            onReceivedFlower(jsonData["Chat"]["jump"].ToString());
        }
	}

    /// <summary>
    /// Set by Received for world and system messages and read by isShowRed.
    /// </summary>
    public bool HaveWorldNew;
    public bool HaveSysNew;


    /// <summary>
    /// The first message on a channel creates its history list and sets its unread count to 1,
    /// whatever its type. Later messages add to the count only when they are OtherMsg. Once the
    /// history holds 20 messages, the oldest is removed before each new one is added.
    /// </summary>
    public void SavePrivate(string _name, string _msg, ChatMsgType _type, string _channel)
	{
        if (privateNums.ContainsKey(_channel))
        {
            if(_type == ChatMsgType.OtherMsg)
            {
                privateNums[_channel]++;
            }

            if (privateChat[_channel].Count >= 20)
            {
                privateChat[_channel].RemoveAt(0);
            }
        }
        else
        {
            privateNums.Add(_channel, 1);
            privateChat[_channel] = new List<ChatData>();
        }
        privateChat[_channel].Add(new ChatData(_name, _msg, _type, _channel));
	}

    /// <summary>
    /// An existing channel has its user data reset in place. A new channel is also appended to
    /// privateIndex, so each channel appears there once.
    /// </summary>
    public void SavePrivateUser(string _name, string _lv, string _vip, int _state, int _pet, string _channel)
    {
        if (privateChatUser.ContainsKey(_channel))
        {
            privateChatUser[_channel].reset(_name, _lv, _vip, _state, _pet);
        }
        else
        {
            privateChatUser.Add(_channel,new ChatUserData(_name, _lv, _vip, _state, _pet));
            privateIndex.Add(_channel);
        }
    }

    /// <summary>
    /// Refreshes private data first, then records the channel to open in FriendOpenChannel and
    /// shows the Chat panel on its private view. In both branches _closeCB is attached to the
    /// view's second state transform and runs after that state is entered. CB runs after these
    /// steps inside the same response callback.
    /// </summary>
    public void AddPrivateChat(string _uid, System.Action CB = null, System.Action _closeCB = null)
    {
        GetPrivateData(() =>
        {

            FriendOpenChannel = _uid;
            UIView _view = UIViewManager.FindPanel("Chat");
            if (_view != null)
            {
                ChatAll _chat = _view.GetComponent<ChatAll>();
                _chat.SetCurJumpTpye(ChatJumpType.PRIVATE);
                _chat.JumpType();
                // An already open Chat panel is switched to the private type and to tab index 2.
                _chat.tabController.OnSwitchTab(2);
                _view.stateTransform[1].callAfterEnterState.AddListener(() =>
                {
                    if (_closeCB != null) _closeCB();
                });
            }
            else
            {
                // With no Chat panel found, one is opened with the PRIVATE jump type, and the
                // close callback is attached once it exists.
                MainController.OpenUI("Chat", null, obj: ChatJumpType.PRIVATE, callBack : (GameObject o) =>
                {
                    UIView _viewa = o.GetComponent<UIView>();
                    _viewa.stateTransform[1].callAfterEnterState.AddListener(() =>
                    {
                        if (_closeCB != null) _closeCB();
                    });
                });
            }

            if(CB != null) CB();
            return;
        });
    }

    /// <summary>
    /// Removes the channel from all four private stores at once, but only when privateChatUser
    /// holds it; otherwise nothing changes.
    /// </summary>
    public void removePrivateChat(string _channel)
    {
        if (privateChatUser.ContainsKey(_channel))
        { 
            privateChatUser.Remove(_channel);
            privateIndex.Remove(_channel);
            privateNums.Remove(_channel);
            privateChat[_channel] = null;
            privateChat.Remove(_channel);
        }
    }

    private void ReceivedSys(JsonData jsonData)
	{
        // The display name is the coloured system label and the coloured local time joined by a
        // comma, with the time in the form "14:05".
        string _name = GetChatString(ChatStringType.SysName, Language.Get(15034)) + "," + GetChatString(ChatStringType.Time, System.DateTime.Now.ToString("HH:mm"));
        SaveSys(_name,(string)jsonData["msg"]);
        if (onReceivedSys != null) onReceivedSys(_name , (string)jsonData["msg"] );
	}

    /// <summary>
    /// Appends to system history. Once 20 entries are held, the oldest is removed first; the list
    /// is created on first use.
    /// </summary>
    public void SaveSys(string _name, string _msg)
	{
		if(sysChat == null)
        {
            sysChat = new List<ChatData>();
        }
        if (sysChat.Count >= 20)
        {
			sysChat.RemoveAt(0);
        }
		sysChat.Add(new ChatData(_name,_msg,ChatMsgType.SysMsg,"sys"));
	}

    /// <summary>
    /// Guild messages must carry a "jump" value that parses as an int, since it is passed to both
    /// SaveGuild and onReceivedGuild.
    /// </summary>
    private void ReceivedGuild(JsonData jsonData)
	{
        string _name = (string)jsonData["name"];
        string _msg = (string)jsonData["msg"];
        // Dice messages are recognised by a "guildDice" key or by a type of 1, and their text is
        // wrapped in the GuildDice colour.
        if (((IDictionary)jsonData).Contains("guildDice") || (((IDictionary)jsonData).Contains("type") && int.Parse(jsonData["type"].ToString()) == 1))
        {
            _msg = GetChatString(ChatStringType.GuildDice, (string)jsonData["msg"]);
            
        }
        SaveGuild(_name,_msg,ChatMsgType.OtherMsg,int.Parse(jsonData["jump"].ToString()));
		if(onReceivedGuild != null) onReceivedGuild(_name,_msg,int.Parse(jsonData["jump"].ToString()));
	}

    /// <summary>
    /// Appends to guild history with the given jump. Once 50 entries are held, the oldest is
    /// removed first.
    /// </summary>
    public void SaveGuild(string _name, string _msg, ChatMsgType _type = ChatMsgType.OtherMsg, int _jump = 0)
	{
		if(guildChat == null)
		{
            guildChat = new List<ChatData>();
        }
        if (guildChat.Count >= 50)
        {
            guildChat.RemoveAt(0);
        }
        guildChat.Add(new ChatData(_name, _msg, _type, "guild", 0, _jump));
	}

    /// <summary>
    /// Shared result buffer that both string formatters overwrite on every call.
    /// </summary>
    string _str = string.Empty;
    /// <summary>
    /// Wraps str in a rich-text colour tag chosen by type. Lv and Vip add a bracketed localized
    /// prefix, so a Lv of "5" yields the Language.Get(47) text followed by 5, all inside brackets.
    /// Types not listed return an empty string.
    /// </summary>
    public string GetChatString(ChatStringType type = ChatStringType.Time, string str = "")
    {
        switch (type)
        {
            case ChatStringType.Time:
                _str = "<color=#da813a>" + str + "</color>";
                break;
            case ChatStringType.Lv:
                _str = "<color=#da813a>" + "[" + Language.Get(47) + str + "]" + "</color>";
                break;
            case ChatStringType.Vip:
                _str = "<color=#FF4A0EFF>[" + Language.Get(16) + str + "]" + "</color>";
                break;
            case ChatStringType.MyName:
                _str = "<color=#da813a>" + str + "</color>";
                break;
            case ChatStringType.MyMsg:
                _str = "<color=#361C08FF>" + str + "</color>";
                break;
            case ChatStringType.OtherName:
                _str = "<color=#da813a>" + str + "</color>";
                break;
            case ChatStringType.OtherMsg:
                _str = "<color=#361C08FF>" + str + "</color>";
                break;
            case ChatStringType.SysName:
                _str = " <color=#da813a>" + str + "</color>";
                break;
            case ChatStringType.SysMsg:
                _str = "<color=#ead3a2>" + str + "</color>";
                break;
            case ChatStringType.GuildDice:
                _str = "<color=#0000ff>" + str + "</color>";
                break;
            default:
                _str = string.Empty;
                break;
        }
        return _str;
    }

    /// <summary>
    /// Private-chat variant with its own colours. It handles only the OtherName, Vip, MyName, MyMsg
    /// and OtherMsg types; any other type returns an empty string.
    /// </summary>
    public string GetPriavteChatString(ChatStringType type = ChatStringType.Time, string str = "")
    {
        switch (type)
        {
            case ChatStringType.OtherName:
                _str = "<color=#da813a>" + str + "</color>";
                break;
            case ChatStringType.Vip:
                _str = "<color=#00D4FFFF>[" + Language.Get(16) + str + "]" + "</color>";
                break;
            case ChatStringType.MyName:
                _str = "<color=#da813a>" + str + "</color>";
                break;
            case ChatStringType.MyMsg:
                _str = "<color=#a6682c>" + str + "</color>";
                break;
            case ChatStringType.OtherMsg:
                _str = "<color=#a6682c>" + str + "</color>";
                break;
            default:
                _str = string.Empty;
                break;
        }
        return _str;
    }
    /// <summary>
    /// True when a world or system message has arrived since the flags were last cleared, or when
    /// privateNum is above zero.
    /// </summary>
    public bool isShowRed()
    {
        if (HaveWorldNew)
        {
            return true;
        }
        if (HaveSysNew)
        {
            return true;
        }
        if (privateNum > 0)
            return true;
        return false;
    }

    /// <summary>
    /// Clears the world, system and private callbacks.
    /// </summary>
    public void Destroy()
    {
        onReceivedWorld = null;
        onReceivedSys = null;
        onReceivedPrivate = null;
    }
    public float lastWorldChatTime = -10;
}
