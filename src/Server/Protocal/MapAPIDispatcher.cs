/*
 * Each Recv method and its matching Ret method hand the content unchanged to the same signal, so
 * handlers see a pushed message and a reply the same way. RetSyncServerTime is the exception: it
 * stores the server time itself and dispatches nothing.
 */
using System;
using LitJson;
using Server.Tools;

namespace Server.Protocal
{
    /// <summary>
    /// Hands the map node messages on to the handlers registered under the node signals.
    /// </summary>
    public static class MapAPIDispatcher
    {
        public static void RecvUserLeave(int uid)
        {
            // A leave carries only the uid, so a JsonData object {"uid": uid} is built as the
            // content.
            JsonData content = new JsonData();
            content["uid"] = uid;
            SocketServer.Dispatch(PreDefineSig.TOSIG_NODE_LEAVE, content);
        }

        public static void RecvGetAllUserState(JsonData content)
        {
            SocketServer.Dispatch(PreDefineSig.TOSIG_NODE_GETUSERDATA, content);
        }

        public static void RecvBroadcastPDU(JsonData content)
        {
            SocketServer.Dispatch(PreDefineSig.TOSIG_NODE_SENDUSERDATA, content);
        }

        public static void RecvEnterNode(JsonData content)
        {
            SocketServer.Dispatch(PreDefineSig.TOSIG_NODE_ENTER, content);
        }

        public static void RetGetAllUserState(JsonData content)
        {
            SocketServer.Dispatch(PreDefineSig.TOSIG_NODE_GETUSERDATA, content);
        }

        public static void RetBroadcastPDU(JsonData content)
        {
            SocketServer.Dispatch(PreDefineSig.TOSIG_NODE_SENDUSERDATA, content);
        }

        public static void RetEnterNode(JsonData content)
        {
            SocketServer.Dispatch(PreDefineSig.TOSIG_NODE_ENTER, content);
        }

        public static void RetSyncServerTime(JsonData content)
        {
            // Without serverTime, the stored time is left as it was.
            if (!content.Keys.Contains("serverTime"))
                return;
            // Going through ToString accepts the value whether it came as a JSON number or as
            // numeric text, e.g. 12345 or "12345".
            TimerUtil.serverTime = Convert.ToInt64(content["serverTime"].ToString());
        }
    }
}
