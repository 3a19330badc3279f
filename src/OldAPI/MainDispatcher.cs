/*
 * Routes incoming AMF messages. Dispatcher lazily creates the single MainDispatcher and returns
 * its CmdDispatcher, which switches on the handler id in field "0". Id 8 carries an encoded API
 * message that APIDispatcher unpacks into a sig name and JSON content. Sigs issued by dynamicSig
 * resolve a callback registered by senders such as TestAPI. Fixed SIG constants go to
 * MapAPIDispatcher, the global and users events, or the log. GlobalMsg builds outgoing global and
 * users messages and passes them to DB.Execte.
 */
using LitJson;
using UnityEngine;
using FluorineFx;
using FluorineFx.AMF3;
using System;
using Server;
using Server.API;
using Server.Net;
using OldAPI;
using DebugTools;
using Server.Protocal;

namespace OldAPI {
	public class GlobalMsg
	{
		/// <summary>
		/// Both send methods reuse this object and _data and clear them at the start of each call,
		/// so one send's contents are replaced by the next.
		/// </summary>
		private static JsonData msg = new JsonData();
		public static void SendGlobalMessage(string uid, int key, JsonData data, Action<JsonData> callback)
		{
			_data.Clear();
			_data["key"] = key;
			_data["data"] = data;
			msg.Clear();
			msg["uid"] = uid;
			// The inner key/data pair travels as a JSON string, which APIDispatcher parses back
			// out of content "data"; key 3 matches SIG_GLOBAL_MSG.
			msg["data"] = _data.ToJson();
			msg["key"] = 3.ToString();
			msg["func"] = "Game.boGlobal";
			DB.Execte(msg, callback);
		}
		
		public static void SendUsersMessage(string uid, int key, JsonData data, string uids, Action<JsonData> callback)
		{
			_data.Clear();
			_data["key"] = key;
			_data["data"] = data;
			msg.Clear();
			msg["uid"] = uid;
			msg["uids"] = uids;
			msg["data"] = _data.ToJson();
			// Key 4 matches SIG_USERS_MSG, so incoming messages with this sig are raised through
			// EvUsersMessage.
			msg["key"] = 4.ToString();
			msg["func"] = "Game.boUsers";
			DB.Execte(msg, callback);
		}
		
		private static JsonData _data = new JsonData();
	}
	
	public class MainDispatcher
	{
		public static MainDispatcher instance;
		
		#region global msg
		public delegate void MessageHandler(int key, JsonData data);
		public static event MessageHandler EvGlobalMessage;
		public static event MessageHandler EvUsersMessage;
		#endregion
		
		private MainDispatcher()
		{

		}

		/// <summary>
		/// A sig found here means the reply has a callback waiting in callbacks; APIDispatcher
		/// checks this before falling back to the fixed constants below.
		/// </summary>
		public static SigMaker dynamicSig = new SigMaker(100, 200);
		public static CallbackList callbacks = new CallbackList();

		#region api call ids
		public const int SIG_NULL = 0;
		public const int SIG_ENTER_ROOM = 1; // 登录进入房间Sig
		public const int SIG_LEAVE_ROOM = 2; // 离开房间Sig
		public const int SIG_GLOBAL_MSG = 3; // GlobalMsg
		public const int SIG_USERS_MSG = 4; // UsersMsg
		public const int SIG_NODE_SYNCTIME = 5; // 地图节点同步时间
		public const int SIG_NODE_ENTER = 6; // 玩家进入地图节点
		public const int SIG_NODE_GETUSERDATA = 7;
		public const int SIG_NODE_SENDUSERDATA = 8;
		public const int TOSIG_NODE_ENTER = 9; // 请求进入地图节点
		public const int TOSIG_NODE_GETUSERDATA = 10; // 请求获得用户位置
		public const int TOSIG_NODE_SENDUSERDATA = 11; // 请求发送用户位置
		
		public const int SIG_LOGIN = 12;
		public const int SIG_LOGOUT = 13;
		#endregion

		public static Action<ASObject> Dispatcher
		{
			get
			{
				if (instance == null)
					instance = new MainDispatcher();
				return instance.CmdDispatcher;
			}
		}
		
		public void CmdDispatcher(ASObject asobj)
		{
			// Field "0" must hold a boxed int, because the direct cast throws for other numeric
			// types.
			int handlerid = (int)asobj["0"];

			switch (handlerid)
			{
			// Only ids 1, 26, 11, 1001 and 1002 call NetDispatcher.SendEnd here. For id 8 it is
			// called inside APIDispatcher, and only after a sig callback runs.
			case 8:
				APIDispatcher(asobj);
				break;
			case 1:
				NetDispatcher.SendEnd();
				OutputString.Print("Login server\n");
				break;
			case 26: // 进入房间
				NetDispatcher.SendEnd();
				OutputString.Print("User[" + asobj["1"] + "] Enter Node\n");

				break;
			case 11: // 离开房间
				NetDispatcher.SendEnd();
				OutputString.Print("User[" + asobj["1"] + "] Leave Room\n");
				MapAPIDispatcher.RecvUserLeave(Convert.ToInt32(asobj["1"]));

				break;
			case 1001: // 连接GameCenter
				NetDispatcher.SendEnd();
				OutputString.Print("connect : " + asobj["1"] + "\n");
				// Field "1" is a JSON string describing the connection; it is parsed and then
				// passed on.
				NetDispatcher.Connect(JsonMapper.ToObject((string)asobj["1"]));
				break;
			case 1002: // 断开连接
				NetDispatcher.SendEnd();
				OutputString.Print("disconnect : " + asobj["1"] + "\n");
				NetDispatcher.Disconnect(JsonMapper.ToObject((string)asobj["1"]));
				break;
			case 0:
				OutputString.Print("Recv Null CMD\n");
				break;
			default:
				OutputString.Print("unknow msg\n");
				break;
			}
			
		}

		private void APIDispatcher(ASObject asobj)
		{

			#region decode main msg
			// Field "1" holds a ByteArray. Its decoded "name" is the sig as a string and its
			// "content" is a JSON string; a non-numeric name makes Convert.ToInt32 throw.
			ASObject mainmsg = MsgCoder.FromByteArray((ByteArray)asobj["1"]);
			string sigCall = (string)mainmsg["name"];
			int sig = Convert.ToInt32(sigCall);
			JsonData content = JsonMapper.ToObject((string)mainmsg["content"]);

			#endregion
			#region sig 回调
			if (dynamicSig.HasSig(sig))
			{
				// 有回调
				Action<JsonData> callback = callbacks.Get(sigCall);
				// Removing the entry before invoking it makes each callback fire only once. The
				// sig string is the same key the sender registered.
				callbacks.Del(sigCall);
				if (callback != null)
				{
					callback(content);
					NetDispatcher.SendEnd();
				}
			}
			#endregion
			else
			{
				#region switch method
				switch (sig)
				{
				case TOSIG_NODE_GETUSERDATA: // 远程调用
					MapAPIDispatcher.RecvGetAllUserState(content);
					break;
				case TOSIG_NODE_SENDUSERDATA: // 远程调用
					MapAPIDispatcher.RecvBroadcastPDU(content);
					break;
				case TOSIG_NODE_ENTER: // 远程调用
					MapAPIDispatcher.RecvEnterNode(content);
					break;
				case SIG_NODE_GETUSERDATA: // 远程调用
					MapAPIDispatcher.RetGetAllUserState(content);
					break;
				case SIG_NODE_SENDUSERDATA: // 远程调用
					MapAPIDispatcher.RetBroadcastPDU(content);
					break;
				case SIG_NODE_ENTER: // 远程调用
					MapAPIDispatcher.RetEnterNode(content);
					break;
				case SIG_NODE_SYNCTIME: // 远程调用
					MapAPIDispatcher.RetSyncServerTime(content);
					break;
					#region OldAPI
				case SIG_GLOBAL_MSG: // OldAPI GlobalMsg
					// The inner "data" is itself a JSON string carrying key and data, in the form
					// GlobalMsg builds.
					JsonData _mainmsg = JsonMapper.ToObject((string)mainmsg["content"]);
					JsonData json = JsonMapper.ToObject((string)_mainmsg["data"]);
					if (EvGlobalMessage != null)
						EvGlobalMessage((int)json["key"], json["data"]);
					break;
				case SIG_USERS_MSG: // OldAPI UsersMsg (指定玩家发消息)
					JsonData __mainmsg = JsonMapper.ToObject((string)mainmsg["content"]);
					JsonData __json = JsonMapper.ToObject((string)__mainmsg["data"]);
					if (EvUsersMessage != null)
						EvUsersMessage((int)__json["key"], __json["data"]);
					break;
				case SIG_ENTER_ROOM: // OldAPI 进入房间
					OutputString.Print("enter room : " + mainmsg["content"] + "\n");
					break;
				case SIG_LEAVE_ROOM: // OldAPI 离开房间
					OutputString.Print("leave room : " + mainmsg["content"] + "\n");
					break;
				case SIG_LOGIN:
					OutputString.Print("login  : " + mainmsg["content"] + "\n");
					break;
				case SIG_LOGOUT:
					OutputString.Print("Logout : " + mainmsg["content"] + "\n");
					break;
					#endregion
				default:
					OutputString.Print("Not handled API[" + sig + "] called!\n");
					break;
				}
				#endregion
			}
			
		}
		
	}
}
