using FluorineFx;
using LitJson;
using Server.API;
using Server.Objects;
using Server.Protocal;

namespace Server.Net
{
    /// <summary>
    /// Wraps an API call as command 8 and sends it on a channel.
    /// </summary>
    public static class ServerCmd
    {
        public const int CMD_API = 8;

        /// <summary>
        /// A call that counts as a request in flight.
        /// </summary>
        public static void CommonAPI(NetChannel channel, string api, JsonData args)
        {
            NetDispatcher.SendBegin();
            Send(channel, Message(api, args));
        }

        /// <summary>
        /// A call sent as it is, for the frequent walk messages.
        /// </summary>
        public static void CommonAPI2(NetChannel channel, string api, JsonData args)
        {
            Send(channel, Message(api, args));
        }

        /// <summary>
        /// A call to the game given by gameid.
        /// </summary>
        public static void GameAPI(NetChannel channel, string api, JsonData args, string gameid)
        {
            ASObject msg = Message(api, args);
            msg["2"] = gameid;
            NetDispatcher.SendBegin();
            Send(channel, msg);
        }

        private static ASObject Message(string api, JsonData args)
        {
            ASObject msg = new ASObject();
            msg["0"] = CMD_API;
            msg["1"] = MsgCoder.ToByteArray(api, args.ToJson());
            return msg;
        }

        private static void Send(NetChannel channel, ASObject msg)
        {
            if (!channel.Send(msg))
            {
                NetDispatcher.SendNoConnection();
            }
        }
    }
}
