/*
 * Drives the world chat panel. Init sets the name and message colours, subscribes to
 * DataPort.chat.onReceivedWorld and builds the sender name. Incoming and own messages both go
 * through ReceivedWorld to MsgSender and, if the toggle is on, to ChatFly. sendWorld throttles,
 * posts to the server and, on success, saves and shows the message locally before invoking the
 * caller's handler. OnDestroy unsubscribes.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Chat : MonoBehaviour
{
	//发言飞屏
	public Toggle KeyChatFly;
	public ChatFly chatFly;
	public MsgSender sender;
	//所有玩家简要名片
	public ChatNameTip tip;
	public ChatWorldTalk worldTalk;

	/// <summary>
	/// Starts off and follows the KeyChatFly toggle, which Awake sets to match.
	/// </summary>
	bool isChatFly = false; //默认关闭

	Color myNameColor;
	Color myMsgColor;
	Color otherNameColor;
	Color otherMsgColor;
	Color sysMsgColor;

	void Awake()
	{
		KeyChatFly.isOn = isChatFly;
		sender.selfName = string.Empty;
	}

	public void Init()
	{
		otherNameColor = Color.white;
		otherMsgColor = Color.white;
		myNameColor = new Color(1,0.572549f,0.572549f);
		myMsgColor = new Color(1,0.8156863f,1);
		sysMsgColor = new Color(1,0,1);

		DataPort.chat.onReceivedWorld += ReceivedWorld;
		// A VIP player gets a prefix, e.g. vip 3 and name "N" give "Vip3 N".
		sender.selfName = DataPort.user.data.vip == 0 ? DataPort.user.data.name : "Vip" + DataPort.user.data.vip + " " + DataPort.user.data.name;
	}

	public void OnDestroy()
	{
		DataPort.chat.onReceivedWorld -= ReceivedWorld;
	}

	public void updateKeyChatFly(bool _isOn)
	{
		// Reads the toggle itself rather than the passed value.
		isChatFly = KeyChatFly.isOn;
	}

	void ReceivedWorld(string name, string msg)
	{
		ReceivedWorld(false, name, msg);
	}

	/// <summary>
	/// isInit suppresses the flying copy, so messages replayed during setup only appear in the
	/// list.
	/// </summary>
	public void ReceivedWorld(bool isMe, string name, string msg, bool isInit = false)
	{
		sender.SendMsg(msg, isMe ? myMsgColor : otherMsgColor, isMe ? MsgType.SelfMsg : MsgType.OtherMsg, name, isMe ? myNameColor : otherNameColor);
		
		if (!isInit)
		{
			sendChatFly(msg);
		}
	}

	//发送世界聊天
	public void sendWorld(string name, string msg, bool isWorldTalk = false, System.Action<string, string> Handler = null)
	{
		// Ordinary messages are refused within 10 seconds of the last successful one; world-talk
		// messages bypass this check.
		if (Time.realtimeSinceStartup - DataPort.chat.lastWorldChatTime < 10 && !isWorldTalk)
		{
			Debug.Log("发言过于频繁，请稍后再试");
			return;
		}
		JsonData worldChat = new JsonData();
		// The name field packs local time, name and uid, e.g. "[14:05] N,123".
		worldChat["name"] = "[" + System.DateTime.Now.ToString("HH:mm") + "] " + name + "," + DataPort.user.data.uid;
		worldChat["msg"] = msg;
		worldChat["isWorldTalk"] = isWorldTalk == true ? 1 : 0;
		SocketController.api("Chat.worldChat", worldChat, (JsonData cb) =>
		{
			// A ChatErr of "0" is logged as sending too often and "1" as a missing horn item;
			// other values are ignored.
			if (cb.Keys.Contains("ChatErr"))
			{
				if ((string)cb["ChatErr"] == "0")
				{
					Debug.Log("发言过于频繁，请稍后再试");
				}
				else if ((string)cb["ChatErr"] == "1")
				{
					Debug.Log("缺少喇叭，请到商店购买");
				}
			}
			else
			{
				// The throttle timestamp moves only on success, so refused sends do not restart
				// the 10 second wait.
				DataPort.chat.lastWorldChatTime = Time.realtimeSinceStartup;
				DataPort.chat.SaveWorld((string)worldChat["name"], (string)cb["msg"], ChatMsgType.OtherMsg);
				ReceivedWorld(true, (string)worldChat["name"], (string)cb["msg"]);

				if (Handler != null)
				{
					Handler.Invoke((string)worldChat["name"], (string)cb["msg"]);
				}
			}
		}, true);
	}

	//发射飞屏
	void sendChatFly(string msg)
	{
		if (isChatFly)
		{
			chatFly.sendChatFly(msg);
		}
	}

	public void ReceivedSys(string msg)
	{
		// System messages use red text and the fixed name "sys".
		sender.SendMsg(msg, Color.red, MsgType.SysMsg, "sys", otherNameColor, 2);
	}

	//世界喇叭
	public void onClickWorldTalk()
	{
		worldTalk.Show();
	}

	public void Close()
	{
		
	}
}
