using System;
using LitJson;
using OldAPI;
using Server.API;

namespace Server.Net
{
    /// <summary>
    /// Old-style call: the message names its function under "func"; the reply goes to callback.
    /// </summary>
    public class DB
    {
        public static void Execte(JsonData msg, Action<JsonData> callback)
        {
            string sig = MainDispatcher.dynamicSig.GetSig().ToString();
            msg["sig"] = sig;
            MainDispatcher.callbacks.Set(sig, callback);
            ServerAPI.Call(NetChannels.link, (string)msg["func"], msg);
        }
    }
}
