using System;
using System.Collections.Generic;
using FluorineFx;
using FluorineFx.AMF3;
using LitJson;
using OldAPI;
using Server.API;
using Server.Net;
using Server.Protocal;
using UnityEngine;

namespace Server
{
    /// <summary>
    /// Keeps the link to the world or game server and the handlers of the named signals: the local_
    /// ones (PreDefineSig) raised by the link itself, and the ones the server pushes under a name
    /// that is not a number ("SE", "SR", ...). Replies to numbered signatures go to MainDispatcher.
    /// </summary>
    public static class SocketServer
    {
        private static Dictionary<string, List<Action<JsonData>>> handles = new Dictionary<string, List<Action<JsonData>>>();
        private static bool isInit;
        private static string lastHost;
        private static int lastPort;

        public static void Init()
        {
            if (isInit)
                return;
            isInit = true;
            NetDispatcher.EvConnect += (j) => Dispatch(PreDefineSig.SIG_CONNECT, j);
            NetDispatcher.EvDisconnect += (j) => Dispatch(PreDefineSig.SIG_DISCONNECT, j);
            NetDispatcher.EvSendTimeout += () => Dispatch(PreDefineSig.SIG_TIMEOUT, new JsonData());
            NetDispatcher.EvSendNoConnection += () => Dispatch(PreDefineSig.SIG_NOTCONNECT, new JsonData());
            MainDispatcher.EvGlobalMessage += (key, data) => Dispatch(PreDefineSig.SIG_GLOBAL_MESSAGE, Message(key, data));
            MainDispatcher.EvUsersMessage += (key, data) => Dispatch(PreDefineSig.SIG_USERS_MESSAGE, Message(key, data));
        }

        private static JsonData Message(int key, JsonData data)
        {
            JsonData msg = new JsonData();
            msg["key"] = key;
            msg["data"] = data;
            return msg;
        }

        public static bool isConnected
        {
            get { return NetChannels.link.isConnected; }
        }

        public static void Connect(string host, int port)
        {
            Init();
            lastHost = host;
            lastPort = port;
            NetChannels.link.Connect(host, port);
        }

        /// <summary>
        /// Connects to host unless the link is already there or on its way.
        /// </summary>
        public static void EnsureHost(string host, int port)
        {
            if (!NetChannels.link.IsHost(host, port))
            {
                Connect(host, port);
            }
        }

        /// <summary>
        /// 重连: the last server connected to.
        /// </summary>
        public static void ReConnectE()
        {
            if (lastHost == null)
                return;
            Connect(lastHost, lastPort);
        }

        public static void Close()
        {
            NetChannels.link.Close();
        }

        /// <summary>
        /// Sends an error report (stack trace) to the server, when there is a link.
        /// </summary>
        public static void ReportErr(string err)
        {
            Debug.LogError(err);
            if (!NetChannels.link.isConnected)
                return;
            JsonData jd = new JsonData();
            jd["msg"] = err;
            SocketController.api("Client.err", jd, null, false);
        }

        public static void AddHandle(string sig, Action<JsonData> handle)
        {
            List<Action<JsonData>> list;
            if (!handles.TryGetValue(sig, out list))
            {
                list = new List<Action<JsonData>>();
                handles[sig] = list;
            }
            list.Add(handle);
        }

        /// <summary>
        /// Makes handle the only handler of sig.
        /// </summary>
        public static void AddHandleOnce(string sig, Action<JsonData> handle)
        {
            RemoveAll(sig);
            AddHandle(sig, handle);
        }

        public static void RemoveHandle(string sig, Action<JsonData> handle)
        {
            List<Action<JsonData>> list;
            if (handles.TryGetValue(sig, out list))
            {
                list.Remove(handle);
            }
        }

        public static void RemoveAll(string sig)
        {
            handles.Remove(sig);
        }

        public static void Dispatch(string sig, JsonData content)
        {
            List<Action<JsonData>> list;
            if (!handles.TryGetValue(sig, out list))
                return;
            foreach (Action<JsonData> handle in list.ToArray())
            {
                handle(content);
            }
        }

        /// <summary>
        /// Hands out what arrived; called each frame on the main loop.
        /// </summary>
        public static void Update()
        {
            NetChannels.link.Poll(Receive);
        }

        private static void Receive(ASObject asobj)
        {
            if ((int)asobj["0"] == ServerCmd.CMD_API)
            {
                ASObject mainmsg = MsgCoder.FromByteArray((ByteArray)asobj["1"]);
                string name = (string)mainmsg["name"];
                int sig;
                if (!int.TryParse(name, out sig))
                {
                    Dispatch(name, JsonMapper.ToObject((string)mainmsg["content"]));
                    return;
                }
            }
            MainDispatcher.Dispatcher(asobj);
        }
    }
}
