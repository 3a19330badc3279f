// Stand-in for another player's game client: a second link to the game server, in the game's wire format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using Server.Tools;

namespace Servers
{
    /// <summary>
    /// Another player on the game server: sends commands as its account (openid, as the game's
    /// SocketController adds it to each call) and keeps what the server pushes to it under a name.
    /// Used by tests and by the start's typed `client` command for the other side of a chat.
    /// </summary>
    public sealed class GameClient : IDisposable
    {
        private readonly TcpClient tcp;
        private readonly NetworkStream stream;
        private readonly string openid;
        private readonly Dictionary<string, JsonData> replies = new Dictionary<string, JsonData>();
        private int nextSig = 100;

        /// <summary>What the server pushed: name and content, in order.</summary>
        public readonly List<KeyValuePair<string, JsonData>> Pushes = new List<KeyValuePair<string, JsonData>>();

        public GameClient(string host, int port, string openid)
        {
            this.openid = openid;
            tcp = new TcpClient(host, port);
            stream = tcp.GetStream();
            new Thread(Read) { IsBackground = true, Name = "GameClient " + openid }.Start();
        }

        /// <summary>Sends the command and waits (at most 30 s) for its reply; null when none came.</summary>
        public JsonData Call(string command, JsonData args)
        {
            if (args == null || !args.IsObject)
            {
                args = new JsonData();
                args.SetJsonType(JsonType.Object);
            }
            string sig;
            lock (replies)
                sig = (nextSig++).ToString();
            args["sig"] = sig;
            if (!args.Keys.Contains("openid"))
                args["openid"] = openid;
            byte[] body = GameServer.Encode(command, args.ToJson());
            lock (stream)
                GameServer.WriteFrame(stream, body);
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            lock (replies)
            {
                while (!replies.ContainsKey(sig) && DateTime.UtcNow < end)
                    Monitor.Wait(replies, 100);
                JsonData reply;
                if (replies.TryGetValue(sig, out reply))
                    replies.Remove(sig);
                return reply;
            }
        }

        private void Read()
        {
            try
            {
                while (true)
                {
                    Dictionary<string, object> msg = GameServer.Decode(GameServer.ReadFrame(stream));
                    BinaryReader inner = new BinaryReader(new MemoryStream((byte[])msg["1"]));
                    string name = GameServer.ReadUTF(inner);
                    int length = GameServer.ReadInt(inner);
                    JsonData content = JsonMapper.ToObject(CodeMapper.MacthStringMap(Encoding.UTF8.GetString(inner.ReadBytes(length))));
                    int sig;
                    lock (replies)
                    {
                        if (int.TryParse(name, out sig))
                        {
                            replies[name] = content;
                            Monitor.PulseAll(replies);
                        }
                        else
                            lock (Pushes)
                                Pushes.Add(new KeyValuePair<string, JsonData>(name, content));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            tcp.Close();
        }
    }
}
