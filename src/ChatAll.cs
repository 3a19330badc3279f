/*
 * Drives the chat window. On Start it waits for private-chat data; then Init builds the world,
 * system and guild lists, subscribes to DataPort.chat's receive events and replays cached world
 * messages, and OnDestroy undoes those subscriptions and the repeating timer. Outgoing text goes
 * through SendWorld, SendPrivate or SendGuild, each posting a JsonData packet over
 * SocketController and, on a successful reply, storing and displaying the message itself. clickBtn
 * switches the visible list and replays cached guild or system history the first time each tab
 * opens. A once-per-second autoChatFly tick puts a random world message on the floating banner
 * after 30 seconds without world messages.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System;

/// <summary>
/// 聊天总控
/// </summary>
public class ChatAll : MonoBehaviour
{
    /// <summary>
    /// 聊天系统全局设置
    /// </summary>
    [HideInInspector]
    public ChatConfig config;

    /// <summary>
    /// 表情控制类
    /// </summary>
    public GameObject expressionPanel;

    /// <summary>
    /// 底部三个按钮
    /// </summary>
    public GameObject control;
    /// <summary>
    /// 小喇叭显示
    /// </summary>
    public ChatWorldTalk worldTalk;
    /// <summary>
    /// Toggle for the floating world-chat banner; Awake forces it off, and updateKeyChatFly copies
    /// its state into isChatFly.
    /// </summary>
    public Toggle KeyChatFly;
    public ChatFly chatFly;

    /// <summary>
    /// 底部输入
    /// </summary>
    public InputField input;


    /// <summary>
    /// 世界聊天频道，作为控件容器
    /// </summary>
    public ChatList worldChannel;

    /// <summary>
    /// 系统频道，作为控件容器
    /// </summary>
    public ChatList sysChannel;

    /// <summary>
    /// 公会
    /// </summary>
    public ChatList guildChannel;

    /// <summary>
    /// 后期加入的私聊频道
    /// </summary>
    public Button privateChannel;

    /// <summary>
    /// 私聊对象选择
    /// </summary>
    public ChatPrivateController chatPrivateController;

    /// <summary>
    /// 页签管理
    /// </summary>
    public TabController tabController;

    public Button SendButton;
    public Button guildBossButton;

    [SerializeField]
    Sprite[] icons;
    [SerializeField]
    private GameObject joinGuild;

    /// <summary>
    /// 在用于接收服务器广播后直接显示的自己角色的自定义显示信息
    /// </summary>
    string selfName;

    /// <summary>
    /// 当前私聊频道
    /// </summary>
    public string curPrivateChannel = string.Empty;
    /// <summary>
    /// Gates every banner display, both for live world messages and for the automatic replay.
    /// </summary>
    private bool isChatFly = false;
    /// <summary>
    /// Seconds left before autoChatFly replays a cached world message; every world message shown
    /// and every replay sets it back to 30.
    /// </summary>
    private int autoFlyShowTime = 30;

    string curChannel;
    public string CurChannel
    {
        get { 
            return curChannel;
        }
        set {
            curChannel = value;
            // The bottom button bar is visible only while the world channel is current.
            control.SetActive(curChannel == "world");
        }
    }
    /// <summary>
    /// Loaded in Awake; its lv is the minimum player level for sending world and private messages.
    /// </summary>
    private Base_openFunc baseOpenFunc;

    //跳转方式
    ChatJumpType curJumpType;
    /// <summary>
    /// These flags let clickBtn replay cached guild and system history only on the first visit to
    /// each tab while this window exists.
    /// </summary>
    bool isFirstOpenGuild = true;
    bool isFirstOpenSys = true;

	public void BeforeEnterShow()
	{
		// The pipeline value is a boxed int, so it is unboxed to int before the enum cast; with no
		// value, curJumpType keeps whatever SetCurJumpTpye or the default left.
		object _type = UIViewPipeline.Get("Chat",false);
		if(_type!=null)
		{
            curJumpType = (ChatJumpType)(int)_type;
			// The tab controller is given the raw enum value as its index.
			tabController.OnSwitchTab((int)curJumpType);
		}
        guildBossButton.gameObject.SetActive(false);
        // The boss button needs a guild (gid above 0) and hitBoss equal to 1, and then either no
        // userGuildBoss record or one whose num is at least 2; every other case leaves it hidden.
        if (DataPort.user.data.gid > 0 && DataPort.user.data.hitBoss == 1)
        {
            if (DataPort.guild.userGuildBoss == null || DataPort.guild.userGuildBoss.num >= 2)
            {
                guildBossButton.gameObject.SetActive(true);
            }
        }
        if (curJumpType == ChatJumpType.GUILD)
        {
            // Arriving straight in guild chat clears the guild/chat red-dot node.
            DataPort.redMessage.OnRedNodeClick("guild/chat", string.Empty);
        }
	}

    public void SetCurJumpTpye(ChatJumpType _chatJumpType)
    {
        curJumpType = _chatJumpType;
    }

    void Awake()
    {
        if (baseOpenFunc == null)
        {
            // Reads the first base_openfunc row with typeID 1301 and enterType 1; OnClickSendWorld
            // and OnClickSendPrivate compare the player level with its lv.
            baseOpenFunc = Singleton.Instance.DBH.SelectFirstDB<Base_openFunc>("base_openfunc", "typeID=" + 1301 + " and enterType=1", string.Empty);
        }
        config = new ChatConfig();
        // icons is the serialized sprite array, which ChatConfig keys by zero-padded index.
        config.init(icons);
        isChatFly = false; 
        KeyChatFly.isOn = isChatFly;
    }

    void autoChatFly()
    {
        // At least two cached world messages are needed before any automatic replay.
        if (isChatFly && DataPort.chat.worldChat != null && DataPort.chat.worldChat.Count > 1)
        {
            if (autoFlyShowTime <= 0)
            {
                // With a count of 5, Random.Range(0, 5) picks an index from 0 to 4, because the
                // integer upper bound is exclusive.
                sendChatFly(DataPort.chat.worldChat[UnityEngine.Random.Range(0, DataPort.chat.worldChat.Count)].msg);
                autoFlyShowTime = 30;
            }
            // This runs after the reset, so a replay tick leaves the counter at 29.
            if (autoFlyShowTime > 0)
            {
                autoFlyShowTime--;
            }
        }
        // Called on every tick, whether or not the banner is enabled.
        guildChannel.SetGuildDicsStatus();
    }

    void Start()
    {
        // Init and the timer start only after the private-data request calls back, so no receive
        // events are handled before that.
        DataPort.chat.GetPrivateData(() => {
            Init();
            // autoChatFly runs immediately and then every second until CancelInvoke in OnDestroy.
            InvokeRepeating("autoChatFly", 0f, 1f);
        });
        
    }



    /// <summary>
    /// 所有配置初始化在一起
    /// </summary>
    public void Init()
    {
        // Players above level 15 get placeholder text 15009; all others get 15010.
        input.transform.FindChild("Placeholder").GetComponent<Text>().text = DataPort.user.data.lv > 15 ? Language.Get(15009) : Language.Get(15010);
        # region 自己广播的初始化
        selfName = DataPort.chat.GetChatString(ChatStringType.MyName, DataPort.user.data.name);
        // selfName becomes the formatted name, two spaces and the formatted level. It is the first
        // field of the world and guild name packets.
        selfName = selfName + "  " + DataPort.chat.GetChatString(ChatStringType.Lv, DataPort.user.data.lv.ToString());
        #endregion
        
        // Going through the setter also shows the bottom bar.
        CurChannel = "world";
        worldChannel.CreateChannel("world");
        sysChannel.CreateChannel("sys");
        guildChannel.CreateChannel("guild");
        
        worldChannel.IsChoose(true);

        // Each subscription is removed in OnDestroy; a missing removal would leave the destroyed
        // window registered on DataPort.chat.
        DataPort.chat.onReceivedWorld += ReceivedWorld;
        DataPort.chat.onReceivedSys += ReceivedSys;
        DataPort.chat.onReceivedGuild += ReceivedGuild;
        DataPort.chat.onReceivedPrivate += ReceivedPrivate;

        //进入唯一一次维护加入世界聊天内容
        if(DataPort.chat.worldChat!=null && DataPort.chat.worldChat.Count > 0)
        {
            // Cached world history goes through ReceivedMsg, which passes isInit true for world
            // entries, so old messages do not trigger the banner.
            for (int i = 0; i < DataPort.chat.worldChat.Count; i++)
            {
                ReceivedMsg(DataPort.chat.worldChat[i].name, DataPort.chat.worldChat[i].msg, DataPort.chat.worldChat[i].type, DataPort.chat.worldChat[i].channel);
            }
        }

        // Opens the tab chosen by BeforeEnterShow or SetCurJumpTpye; a WORLD value or any unlisted
        // type leaves the world tab selected.
        JumpType();
        UpdateRedMessage();
        
    }

    public void OnDestroy()
    {
        DataPort.chat.onReceivedWorld -= ReceivedWorld;
        DataPort.chat.onReceivedSys -= ReceivedSys;
        DataPort.chat.onReceivedGuild -= ReceivedGuild;
        DataPort.chat.onReceivedPrivate -= ReceivedPrivate;
        // Recounts the red-dot nodes once more before the record is saved.
        UpdateRedMessage();
        // Stops the repeating autoChatFly tick started in Start.
        CancelInvoke();
        DataPort.chat.SaveRedRecord();
    }

    /// <summary>
    /// 点击发送后如果发送成功则清空输入框
    /// </summary>
    public void CleanInput()
    {
        input.text = string.Empty;
    }

    
    public void JumpType()
    {
        switch (curJumpType)
        {
            case ChatJumpType.GUILD:
                // GUILD maps to clickBtn 2, PRIVATE to 3 and NOTICE to 4, the system list.
                clickBtn(2);
                break;
            case ChatJumpType.PRIVATE:
                clickBtn(3);
                break;
            case ChatJumpType.NOTICE:
                clickBtn(4);
                break;
        }
    }


    /// <summary>
    /// 点击前往
    /// </summary>
    public void OnClickGuildBoss()
    {
        JsonData _Data = new JsonData();
        // On reply the boss button is hidden and a confirm dialog appears; accepting closes the
        // chat window and opens GuildMain at its GuildBoss page.
        SocketController.api("GuildBoss.checkRemind", _Data, delegate(JsonData data)
        {
            guildBossButton.gameObject.SetActive(false);
            TipDialogVo vo = new TipDialogVo();
            vo.content = DataPort.user.data.name + Language.Get(15011);
            vo.isAnswer = true; vo.enterBtnName = Language.Get(15012);
            vo.onEnter = () =>
            {
                MainController.CloseUI("Chat");
                MainController.OpenUI("GuildMain", null, new GuildJumpVo("GuildBoss"));
            };
            DataPort.tip.ViewDialog(vo);
        }, true);
    }

    /// <summary>
    /// 界面以外跳转过来确定到某一个聊天类型
    /// </summary>
    public void SwitchPrivateChat()
    {
        // Uses index 3, which clickBtn treats as the private channel.
        clickBtn(3);
        // Tab controller indices differ from clickBtn's numbers: the controller gets 2 here, while
        // clickBtn got 3.
        tabController.OnSwitchTab(2);
    }


    public void OnInputExpressionClick()
    {
        // Toggles the expression panel and does nothing when no panel is assigned.
        if (expressionPanel != null)
            expressionPanel.SetActive(!expressionPanel.activeInHierarchy);
    }

    public void OnClickBack()
    {
        MainController.CloseUI("Chat");
    }

    /// <summary>
    /// Asks the red-dot system to recount every chat-related node, ending with the parent chat
    /// node.
    /// </summary>
    private void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("chat/sys");
        DataPort.redMessage.UpdateMessageByName("chat/private");
        DataPort.redMessage.UpdateMessageByName("chat/notice");
        DataPort.redMessage.UpdateMessageByName("guild/chat/gline");
        DataPort.redMessage.UpdateMessageByName("guild/chat");
        DataPort.redMessage.UpdateMessageByName("chat/guild");
        DataPort.redMessage.UpdateMessageByName("chat");
    }

    /// <summary>
    /// 世界频道说话
    /// </summary>
    public void onClickWorldTalk()
    {
        worldTalk.Show();
    }

    #region 世界聊天飘屏
    public void updateKeyChatFly(bool _isOn)
    {
        // Reads the toggle instead of the parameter and stores the choice in PlayerPrefs as "1" or
        // "0".
        isChatFly = KeyChatFly.isOn;
        PlayerPrefs.SetString("isChatFly", isChatFly ? "1" : "0");
    }

    void sendChatFly(string msg)
    {
        // chatFly is only reached while the banner switch is on.
        if (isChatFly)
        {
            chatFly.sendChatFly(msg);
        }
    }
    #endregion

    public void OnClickSendWorld()
    {
        // Sending is blocked below the base_openfunc level, with tip 15013 showing that level.
        if (DataPort.user.data.lv < baseOpenFunc.lv)
        {
            DataPort.tip.ViewSys(Language.Get(15013, new string[] { baseOpenFunc.lv.ToString() }), false);
            return;
        }
        // The input box is not cleared here; CleanInput does that separately.
        string _msg = input.text;
        if (string.IsNullOrEmpty(_msg))
        {
            DataPort.tip.ViewSys(Language.Get(15014), false);
            return;
        }
        // Any channel other than "world" sends a private message to curPrivateChannel.
        if (curChannel == "world")
        {
            SendWorld(_msg);
        }
        else
        {
            SendPrivate(_msg);
        }
    }


    /// <summary>
    /// 玩家私聊
    /// </summary>
    public void OnClickSendPrivate(string _msg,Action callBack = null)
    {
        // Applies the same level and empty-text checks as OnClickSendWorld, but the text comes
        // from the caller rather than the input box.
        if (DataPort.user.data.lv < baseOpenFunc.lv)
        {
            DataPort.tip.ViewSys(Language.Get(15013, new string[] { baseOpenFunc.lv.ToString() }), false);
            return;
        }
        if (string.IsNullOrEmpty(_msg))
        {
            DataPort.tip.ViewSys(Language.Get(15014), false);
            return;
        }
        SendPrivate(_msg, callBack);
    }

    /// <summary>
    /// 信息下行处理
    /// </summary>
    void ReceivedMsg(string _name, string _msg, ChatMsgType _type, string _channel, int _jump = 0)
    {
        //如果信息来自世界频道
        switch(_channel)
        {
            // World entries arriving here are replays, so isInit true suppresses the banner.
            case "world":
                ReceivedWorld(_name, _msg, _type,true);
                break;
            case "sys":
                ReceivedSys(_name, _msg, _type);
                break;
            case "guild":
                ReceivedGuild(_name, _msg, _type, _jump);
                break;
            default:
                // Any channel name other than world, sys or guild is treated as private.
                ReceivedPrivate(_name, _msg, _channel);
                break;
        }
    }

    /// <summary>
    /// 世界频道信息接收
    /// </summary>
    void ReceivedWorld(string _name, string _msg)
    {
        // Two-argument form used for the onReceivedWorld event: messages are styled as OtherMsg
        // and the banner is allowed.
        ReceivedWorld(_name, _msg, ChatMsgType.OtherMsg,false);
    }

    /// <summary>
    /// 世界频道信息接收
    /// </summary>
    void ReceivedWorld(string _name, string _msg, ChatMsgType _type,bool isInit = true)
    {
        // The message always goes into the world list and always resets the replay countdown; the
        // banner shows only when isInit is false.
        worldChannel.SendMsg(_name, _msg, _type);
        if(!isInit)
        {
            sendChatFly(_msg);
        }
        autoFlyShowTime = 30;
    }

    /// <summary>
    /// 向世界发送信息
    /// </summary>
    public void SendWorld(string _msg, bool isWorldTalk = false, Action<string, string> Handler = null)
    {
        if (!isWorldTalk)
        {
            // Normal world sends must come at least 10 real-time seconds after the last successful
            // send; loudspeaker sends skip this check.
            if (Time.realtimeSinceStartup - DataPort.chat.lastWorldChatTime < 10)
            {
                DataPort.tip.ViewSys(Language.Get(15015), false);
                return;
            }
        }
        JsonData _data = new JsonData();
        // The name field is comma-separated: selfName, formatted HH:mm server time, uid, portrait,
        // vip and raw name. The portrait is p_ plus pid, plus _phase when phase exceeds 1, then
        // :0; pid 12 at phase 3 gives p_12_3:0, and at phase 1 it gives p_12:0.
        _data["name"] = selfName + "," + DataPort.chat.GetChatString(ChatStringType.Time, Func.GetTime(Singleton.Instance.curServerTime.ToString()).ToString("HH:mm")) + "," + DataPort.user.data.uid + ",p_" + DataPort.user.Role.pid + (DataPort.user.Role.BGrow.phase > 1 ? ("_" + DataPort.user.Role.BGrow.phase) : "") + ":0" + "," + DataPort.user.data.vip + "," + DataPort.user.data.name;
        _data["msg"] = _msg;
        _data["isWorldTalk"] = isWorldTalk ? 1 : 0;
        SocketController.api("Chat.worldChat", _data, (JsonData cb) =>
        {
            // A ChatErr reply returns before lastWorldChatTime is set, so a rejected message does
            // not start the cooldown.
            if (cb.Keys.Contains("ChatErr"))
            {
                if ((string)cb["ChatErr"] == "0")
                {
                    DataPort.tip.ViewSys(Language.Get(15015), false);
                }
                else if ((string)cb["ChatErr"] == "1")
                {
                    DataPort.tip.ViewSys(Language.Get(15015), false);
                }
                return;
            }
            //下行
            //根据情况看服务器返回
            DataPort.chat.lastWorldChatTime = Time.realtimeSinceStartup;
            // The message is saved and shown as MyMsg from this reply, pairing the locally built
            // name with the server's returned msg text.
            DataPort.chat.SaveWorld((string)_data["name"], (string)cb["msg"], ChatMsgType.MyMsg);
            ReceivedWorld((string)_data["name"], (string)cb["msg"], ChatMsgType.MyMsg,false);
            if (!isWorldTalk)
            {
                // Loudspeaker sends skip the scrolling notice.
                ChatWorldScroll.instance.OnShowUserSend((string)_data["name"], (string)cb["msg"]);
            }
            if (Handler != null)
            {
                Handler((string)_data["name"], (string)cb["msg"]);
            }
        });
        
    }
    //------------------------------------------
    //状态控制
    //--------------------------------------------

    /// <summary>
    /// 分支选择按钮
    /// </summary>
    /// <param name="type">1 世界频道,2 公会频道,3 私聊频道,4 系统频道</param>
    public void clickBtn(int type)
    {
        // The join-guild prompt is hidden first and shown again only for the guild tab when gid is
        // 0.
        joinGuild.SetActive(false);
        if (type == 2)
        {
            if (DataPort.user.data.gid == 0)
            {
                joinGuild.SetActive(true);
            }
        }
        // Each list is told whether it is chosen, so one of types 1 to 4 ends up selected; any
        // other number deselects all of them.
        worldChannel.IsChoose(type == 1 ? true : false);
        if (type == 2)
        {
            guildChannel.IsChoose(true);
            if (isFirstOpenGuild == true)
            {
                isFirstOpenGuild = false;
                // Cached guild history goes through ReceivedMsg with each entry's jump value, once
                // per window.
                if (DataPort.chat.guildChat != null && DataPort.chat.guildChat.Count > 0)
                {
                    for (int i = 0; i < DataPort.chat.guildChat.Count; i++)
                    {
                        ReceivedMsg(DataPort.chat.guildChat[i].name, DataPort.chat.guildChat[i].msg, DataPort.chat.guildChat[i].type, DataPort.chat.guildChat[i].channel, DataPort.chat.guildChat[i].jump);
                    }
                }
            }
        }
        else
        {
            guildChannel.IsChoose(false);
        }
        chatPrivateController.IsPrivateChoose(type == 3 ? true : false);
        if (type == 4)
        {
            sysChannel.IsChoose(true);
            if (isFirstOpenSys == true)
            {
                isFirstOpenSys = false;
                if (DataPort.chat.sysChat != null && DataPort.chat.sysChat.Count > 0)
                {
                    for (int i = 0; i < DataPort.chat.sysChat.Count; i++)
                    {
                        // Cached system entries are forced to SysMsg, whatever type they were
                        // stored with.
                        ReceivedMsg(DataPort.chat.sysChat[i].name, DataPort.chat.sysChat[i].msg, 
                            ChatMsgType.SysMsg, DataPort.chat.sysChat[i].channel);
                    }
                }
            }
        }
        else
        {
            sysChannel.IsChoose(false);
        }
    }

    //------------------------------------------
    //系统控制
    //--------------------------------------------

    /// <summary>
    /// 系统信息接收
    /// </summary>
    public void ReceivedSys(string _name, string _msg)
    {
        // Public handler for onReceivedSys; it always styles the message as SysMsg.
        sysChannel.SendMsg(_name, _msg, ChatMsgType.SysMsg);
    }

    /// <summary>
    /// 系统信息接收
    /// </summary>
    private void ReceivedSys(string _name, string _msg, ChatMsgType _type)
    {
        sysChannel.SendMsg(_name, _msg, _type);
    }

    //------------------------------------------
    //私聊控制
    //--------------------------------------------
    /// <summary>
    /// 私聊信息接收
    /// </summary>
    void ReceivedPrivate(string _name, string _msg)
    {
        ReceivedPrivate(_name, _msg, ChatMsgType.MyMsg, curPrivateChannel);
    }
    void ReceivedPrivate(string _name, string _msg, string _channel)
    {
        // The name and text are not used; the private controller refreshes its list instead.
        chatPrivateController.UpdateDatalist();
    }


    private void ReceivedPrivate(string _name, string _msg, ChatMsgType _type, string _channel)
    {
        
        
    }

    /// <summary>
    /// 向私聊发送信息
    /// </summary>
    private void SendPrivate(string _msg,Action callBack = null)
    {
        JsonData _data = new JsonData();
        // Unlike the world and guild packets, this name field uses the raw name and the
        // unformatted HH:mm time and has no uid: name, time, portrait (p_pid[_phase]:0) and vip.
        _data["name"] = DataPort.user.data.name + "," + Func.GetTime(Singleton.Instance.curServerTime.ToString()).ToString("HH:mm") + ",p_" + DataPort.user.Role.pid + (DataPort.user.Role.BGrow.phase > 1 ? ("_" + DataPort.user.Role.BGrow.phase) : "") + ":0" + "," + DataPort.user.data.vip;
        _data["msg"] = _msg;
        // The recipient is whatever SetPrivateChannel last stored.
        _data["fid"] = curPrivateChannel;

        SocketController.api("Chat.privateChat", _data, (JsonData cb) =>
        {
            // A noUser reply ends quietly: nothing is stored and callBack does not run.
            if (cb.Keys.Contains("noUser"))
            {
                return;
            }
            // Stores the sent message with the server's time from cb["time"] and the sender's uid,
            // then refreshes the list; int.Parse throws if that time is not an integer string.
            DataPort.chat.UpdatePrivateData((string)_data["name"], _msg, 
                ChatMsgType.MyMsg, curPrivateChannel, int.Parse(cb["time"].ToString()), 0,
                DataPort.user.data.uid.ToString());
            chatPrivateController.UpdateDatalist();
            if (callBack != null)
            {
                callBack.Invoke();
            }
        });
    }

    /// <summary>
    /// Changing the recipient also refreshes the unread badge.
    /// </summary>
    public void SetPrivateChannel(string _channel)
    {
        curPrivateChannel = _channel;
        SetPrivateNum();
    }

    public void SetPrivateNum()
    {
        int _num = DataPort.chat.privateNum;
        // The badge appears when privateNum is above 0; 7 shows "7", and anything above 99, such
        // as 150, shows "99+".
        privateChannel.transform.FindChild("newMsg").gameObject.SetActive(_num>0);
        if (DataPort.chat.privateNum > 99)
            privateChannel.transform.FindChild("newMsg/num").GetComponent<Text>().text = "99+";
        else
            privateChannel.transform.FindChild("newMsg/num").GetComponent<Text>().text = _num.ToString();
    }



    //------------------------------------------
    //公会控制
    //--------------------------------------------


    /// <summary>
    /// 点击发送公会信息
    /// </summary>
    public void OnClickSendGuild(string _msg,Action callBack = null,int _isGuildTalk = 0)
    {
        // Guild sends have only the empty-text check, with no level gate and no cooldown.
        if (string.IsNullOrEmpty(_msg))
        {
            DataPort.tip.ViewSys(Language.Get(15014), false);
            return;
        }
        SendGuild(_msg,callBack,_isGuildTalk);
    }

    /// <summary>
    /// 向公会发送信息
    /// </summary>
    public void SendGuild(string _msg,Action callBack = null,int _isGuildTalk = 0)
    {
        JsonData _data = new JsonData();
        //是否为GM转言
        _data["name"] = _isGuildTalk == 0 ? selfName + "," + DataPort.chat.GetChatString(ChatStringType.Time, Func.GetTime(Singleton.Instance.curServerTime.ToString()).ToString("HH:mm")) + "," + DataPort.user.data.uid + ",p_" + DataPort.user.Role.pid + (DataPort.user.Role.BGrow.phase > 1 ? ("_" + DataPort.user.Role.BGrow.phase) : "") + ":0" + "," + DataPort.user.data.vip : "";
        _data["msg"] = _isGuildTalk == 0 ? _msg : "";
        _data["isGuildTalk"] = _isGuildTalk;
        SocketController.api("Chat.guildChat", _data, (JsonData cb) =>
        {
            if (cb.Keys.Contains("ChatErr"))
            {
                if ((string)cb["ChatErr"] == "0")
                {
                    DataPort.tip.ViewSys(Language.Get(15015), false);
                }
                else if ((string)cb["ChatErr"] == "1")
                {
                    DataPort.tip.ViewSys(Language.Get(15015), false);
                }
                return;
            }
            else
            {
                //如果存在骰子信息
                //此时需要修正一下信息格式
                if (cb.Keys.Contains("guildDice"))
                {
                    // A dice reply carries its own name, and its msg is wrapped in the GuildDice
                    // format before it is saved and shown.
                    string chatMsg = DataPort.chat.GetChatString(ChatStringType.GuildDice,(string)cb["msg"]);
                    DataPort.chat.SaveGuild((string)cb["name"], chatMsg, ChatMsgType.MyMsg,0);
                    ReceivedGuild((string)cb["name"], chatMsg,ChatMsgType.MyMsg,0);
                }
                else //常规信息
                {
                    // In the regular case the locally built name is paired with the server's msg
                    // text; both paths use jump 0.
                    DataPort.chat.SaveGuild((string)_data["name"], (string)cb["msg"], ChatMsgType.MyMsg,0);
                    ReceivedGuild((string)_data["name"], (string)cb["msg"],ChatMsgType.MyMsg,0);
                }
                
            }
            // callBack runs after any reply without ChatErr, but not after a ChatErr reply.
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    
    /// <summary>
    /// 公会信息接收
    /// </summary>
    void ReceivedGuild(string _name, string _msg, int _jump = 0)
    {
        // Three-argument form used for the onReceivedGuild event; it styles the message as
        // OtherMsg.
        ReceivedGuild(_name, _msg, ChatMsgType.OtherMsg, _jump);
    }

    void ReceivedGuild(string _name, string _msg, ChatMsgType _type, int _jump = 0)
    {
        guildChannel.SendMsg(_name, _msg, _type, _jump);
    }
}
