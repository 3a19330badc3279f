// Stand-in for the game's world and zone server: answers each command with the reply stored for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using Server.Tools;

namespace Servers
{
    /// <summary>
    /// TCP on 127.0.0.1, in the wire format of the game's network layer (Server.Protocal.MsgCoder):
    /// frames of a 4-byte big-endian length and a message object; command 8 carries the API call
    /// (name = command, content = JSON shortened by CodeMapper, with "sig"); the reply goes back as
    /// command 8 with name = sig. Replies come from one JSON file: command name -> reply object.
    /// "World.servers" gets one zone on this server; a command with nothing stored gets {}.
    /// </summary>
    public class GameServer : IDisposable
    {
        private const int CMD_API = 8;
        private const byte TYPE_INT = 0x04;
        private const byte TYPE_STRING = 0x06;
        private const byte TYPE_BYTEARRAY = 0x0C;

        private readonly JsonData replies;
        private TcpListener listener;
        private Thread acceptThread;
        private volatile bool running;

        public int Port { get; private set; }

        /// <summary>Commands received, in order (for the start's log and for tests).</summary>
        public readonly List<string> Received = new List<string>();
        private readonly Dictionary<string, JsonData> lastArgs = new Dictionary<string, JsonData>();

        public static string DefaultDataFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "gameserver.json"); }
        }

        public GameServer(string dataFile, int port)
        {
            replies = JsonMapper.ToObject(File.ReadAllText(dataFile));
            Port = port;
            chat = new ChatRelay(this);
            town = new TownRelay(this);
        }

        private readonly ChatRelay chat;
        private readonly TownRelay town;

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            acceptThread = new Thread(Accept) { IsBackground = true, Name = "GameServer" };
            acceptThread.Start();
        }

        public void Dispose()
        {
            running = false;
            if (listener != null)
                listener.Stop();
        }

        private void Accept()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Thread t = new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" };
                t.Start();
            }
        }

        /// <summary>
        /// One connected client: its stream (replies and pushes are written under its lock) and the player
        /// it plays: its account's Main.test, whose "user" the "user" of later replies changes.
        /// </summary>
        internal sealed class Session
        {
            public NetworkStream stream;
            public JsonData player;
            // the commands this link has sent, in order
            public readonly List<string> sent = new List<string>();

            public JsonData user
            {
                get { return player != null && player.Keys.Contains("user") ? player["user"] : null; }
            }

            public string Uid
            {
                get { return user != null && user.Keys.Contains("uid") ? user["uid"].ToString() : null; }
            }

            public void Send(string name, JsonData content)
            {
                byte[] body = Encode(name, content.ToJson());
                lock (this)
                {
                    try
                    {
                        WriteFrame(stream, body);
                    }
                    catch (IOException)
                    {
                        // the client has gone; its own link's read ends its session
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }

            /// <summary>
            /// The player of the account the call names (its openid, as each of the game's calls carries it):
            /// the one its Main.test was sent, on whichever link that came.
            /// </summary>
            public void Identify(JsonData args, string name, JsonData reply, Dictionary<string, JsonData> players)
            {
                if (!args.Keys.Contains("openid") || args["openid"] == null)
                    return;
                string openid = args["openid"].ToString();
                lock (players)
                {
                    if (name == "Main.test" && reply.IsObject && reply.Keys.Contains("user"))
                        players[openid] = JsonMapper.ToObject(reply.ToJson());
                    JsonData known;
                    if (players.TryGetValue(openid, out known))
                        player = known;
                }
            }

            /// <summary>The "user" of a reply changes the player's.</summary>
            public void Follow(string name, JsonData reply)
            {
                if (name == "Main.test" || user == null || !reply.IsObject || !reply.Keys.Contains("user") || !reply["user"].IsObject)
                    return;
                foreach (string key in reply["user"].Keys)
                    user[key] = reply["user"][key];
            }
        }

        private readonly List<Session> sessions = new List<Session>();
        // openid -> the player its Main.test was sent
        private readonly Dictionary<string, JsonData> players = new Dictionary<string, JsonData>();

        /// <summary>The connected clients that play a player, at this moment.</summary>
        internal List<Session> Players()
        {
            lock (sessions)
                return sessions.FindAll(s => s.Uid != null);
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                Session session = new Session { stream = stream };
                lock (sessions)
                    sessions.Add(session);
                try
                {
                    while (running)
                    {
                        byte[] body = ReadFrame(stream);
                        Dictionary<string, object> msg = Decode(body);
                        if (!(msg.ContainsKey("0") && (int)msg["0"] == CMD_API))
                            continue;
                        BinaryReader inner = new BinaryReader(new MemoryStream((byte[])msg["1"]));
                        string name = ReadUTF(inner);
                        int length = ReadInt(inner);
                        string content = CodeMapper.MacthStringMap(Encoding.UTF8.GetString(inner.ReadBytes(length)));
                        JsonData args = JsonMapper.ToObject(content);
                        lock (Received)
                        {
                            Received.Add(name);
                            lastArgs[name] = args;
                        }
                        if (!args.IsObject || !args.Keys.Contains("sig"))
                            continue;
                        JsonData reply = name == "Main.test" ? PlayerOf(args) : AnswerFor(args, name, session);
                        session.sent.Add(name);
                        session.Identify(args, name, reply, players);
                        if (name.StartsWith("Chat.") || name == "Guild.onlineNum" || name == "WorldBoss.invite_once")
                            chat.Handle(session, name, args, reply);
                        if (name.StartsWith("W.") || name.StartsWith("Chest."))
                            town.Handle(session, name, args, reply);
                        session.Follow(name, reply);
                        session.Send(args["sig"].ToString(), reply);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    town.Closed(session);
                    lock (sessions)
                        sessions.Remove(session);
                }
            }
        }

        private readonly HashSet<string> newAccounts = new HashSet<string>();

        /// <summary>
        /// An account just made through the account server's register form: it has no role here, so
        /// its Main.test answers {"newuser":1} until a Main.test names the role it takes (roleId).
        /// </summary>
        public void NewAccount(string openid)
        {
            lock (newAccounts)
                newAccounts.Add(openid);
        }

        // account server uid -> the stored account ("Main.test.accounts") that account's login plays
        private readonly Dictionary<string, string> storedAccounts = new Dictionary<string, string>();

        /// <summary>
        /// An account of the account server whose login (openid: its uid there) plays the stored account
        /// of that name in "Main.test.accounts" (e.g. wanderer); a name not stored plays Main.test.
        /// </summary>
        public void StoredAccount(string openid, string name)
        {
            lock (storedAccounts)
                storedAccounts[openid] = name;
        }

        /// <summary>
        /// A test's own call, before its login (no start or run makes it): that account's player takes these fields
        /// (JSON, as "Main.test.accounts" keeps an account's: a charge, a VIP level) in place of its own, and gets these
        /// replies (JSON, command -> reply, as "Main.test.replies" keeps an account's) before the stored ones. No stored
        /// account is paid: a paid player is only one a test makes so.
        /// </summary>
        public void Pay(string account, string fields, string ownReplies = null)
        {
            JsonData accounts = replies["Main.test.accounts"];
            JsonData player = JsonMapper.ToObject(fields);
            if (accounts.Keys.Contains(account))
                player = Overlay(accounts[account], player);
            accounts[account] = player;
            if (ownReplies == null)
                return;
            JsonData own = replies["Main.test.replies"];
            if (!own.Keys.Contains(account))
                own[account] = JsonMapper.ToObject("{}");
            JsonData given = JsonMapper.ToObject(ownReplies);
            foreach (string command in given.Keys)
                own[account][command] = given[command];
        }

        // accounts whose role was made here: their player starts as "Main.test.newRole" stores it
        private readonly HashSet<string> newRoles = new HashSet<string>();

        /// <summary>
        /// Main.test: {"newuser":1} for a new account with no role yet; for a role made here, the stored
        /// player with the fields of "Main.test.newRole" in place of its own (a new role's start); else
        /// the stored player.
        /// </summary>
        private JsonData PlayerOf(JsonData args)
        {
            string openid = args.IsObject && args.Keys.Contains("openid") && args["openid"] != null ? args["openid"].ToString() : null;
            lock (newAccounts)
            {
                if (openid != null && newAccounts.Contains(openid))
                {
                    if (!args.Keys.Contains("roleId"))
                        return NewUser();
                    newAccounts.Remove(openid);
                    newRoles.Add(openid);
                }
                if (openid == null || !newRoles.Contains(openid))
                    return Stored(openid);
            }
            return Overlay(Answer("Main.test"), Answer("Main.test.newRole"));
        }

        /// <summary>
        /// What "Main.test.accounts" and "Main.test.replies" key that account by: the name of its settings
        /// account where they store one of that name (e.g. wanderer), else its openid.
        /// </summary>
        private string AccountKey(string openid)
        {
            string name;
            lock (storedAccounts)
                if (openid == null || !storedAccounts.TryGetValue(openid, out name))
                    return openid;
            return Answer("Main.test.accounts").Keys.Contains(name) || Answer("Main.test.replies").Keys.Contains(name) ? name : openid;
        }

        /// <summary>
        /// The stored player of that account: Main.test, with the fields "Main.test.accounts" keeps for
        /// that account's name, or else for its openid (another player's uid, name, level...), in place of its own.
        /// </summary>
        private JsonData Stored(string openid)
        {
            JsonData accounts = Answer("Main.test.accounts");
            openid = AccountKey(openid);
            if (openid != null && accounts.Keys.Contains(openid))
                return Overlay(Answer("Main.test"), accounts[openid]);
            return Answer("Main.test");
        }

        /// <summary>
        /// The reply stored for that command; for an account whose player is in another state (a ladder with
        /// no attempts left...), the one "Main.test.replies" keeps for its openid, where it keeps one.
        /// </summary>
        private JsonData AnswerFor(JsonData args, string name, Session session)
        {
            JsonData own = Answer("Main.test.replies");
            string openid = AccountKey(args.Keys.Contains("openid") && args["openid"] != null ? args["openid"].ToString() : null);
            if (openid != null && own.Keys.Contains(openid))
            {
                string stored = AfterName(name, session, own[openid]) ?? StoredName(name, args, own[openid]);
                if (own[openid].Keys.Contains(stored))
                    return own[openid][stored];
            }
            return Answer(AfterName(name, session, replies) ?? StoredName(name, args, replies));
        }

        /// <summary>
        /// A reply stored for a command once this link has sent another ("Cmd>Earlier", e.g. the gem mine's
        /// board once the player has switched mines) goes before the others stored for the command; the
        /// latest such earlier command counts.
        /// </summary>
        private static string AfterName(string name, Session session, JsonData stored)
        {
            for (int i = session.sent.Count - 1; i >= 0; i--)
                if (stored.Keys.Contains(name + ">" + session.sent[i]))
                    return name + ">" + session.sent[i];
            return null;
        }

        private static JsonData Overlay(JsonData reply, JsonData start)
        {
            foreach (string key in start.Keys)
            {
                if (start[key].IsObject && reply.Keys.Contains(key) && reply[key].IsObject)
                    foreach (string field in start[key].Keys)
                        reply[key][field] = start[key][field];
                else
                    reply[key] = start[key];
            }
            return reply;
        }

        /// <summary>
        /// The data of the player of that uid (its Main.test): a connected client's, else a stored one
        /// (Main.test's, the accounts'); or null.
        /// </summary>
        internal JsonData PlayerByUid(string uid)
        {
            foreach (Session s in Players())
                if (s.Uid == uid)
                    return s.player;
            List<JsonData> stored = new List<JsonData> { Answer("Main.test") };
            JsonData accounts = Answer("Main.test.accounts");
            foreach (string openid in accounts.Keys)
                stored.Add(Stored(openid));
            foreach (JsonData player in stored)
                if (player.Keys.Contains("user") && player["user"]["uid"].ToString() == uid)
                    return player;
            return null;
        }

        private readonly DateTime started = DateTime.UtcNow;

        /// <summary>The server's clock: the stored servertime when it started, on from there.</summary>
        internal int Now()
        {
            JsonData player = Answer("Main.test");
            int at = player.Keys.Contains("servertime") ? int.Parse(player["servertime"].ToString()) : 0;
            return at + (int)(DateTime.UtcNow - started).TotalSeconds;
        }

        /// <summary>Main.test for an account with no role: newuser, and the server's clock as every Main.test gives it.</summary>
        private JsonData NewUser()
        {
            JsonData reply = JsonMapper.ToObject("{\"newuser\":1}");
            JsonData stored = Answer("Main.test");
            foreach (string key in new[] { "servertime", "dayZero", "openServerTime" })
                if (stored.Keys.Contains(key))
                    reply[key] = stored[key];
            return reply;
        }

        /// <summary>The arguments of the last command of that name received, or null.</summary>
        public JsonData Last(string name)
        {
            JsonData args;
            lock (Received)
                return lastArgs.TryGetValue(name, out args) ? args : null;
        }

        /// <summary>
        /// A reply stored for one value of an argument ("Cmd?arg=value", e.g. "Achieve.getAwards?id=3")
        /// goes before the one stored for the command, in the replies and in an account's own.
        /// </summary>
        private string StoredName(string name, JsonData args, JsonData store)
        {
            if (args.IsObject)
                foreach (string key in args.Keys)
                    if (args[key] != null && store.Keys.Contains(name + "?" + key + "=" + args[key].ToString()))
                        return name + "?" + key + "=" + args[key].ToString();
            return name;
        }

        internal JsonData Answer(string name)
        {
            JsonData reply;
            if (replies.Keys.Contains(name))
                reply = JsonMapper.ToObject(replies[name].ToJson());
            else
            {
                reply = new JsonData();
                reply.SetJsonType(JsonType.Object);
            }
            if (name == "World.servers" && reply.Keys.Contains("servers"))
            {
                JsonData servers = reply["servers"];
                for (int i = 0; i < servers.Count; i++)
                {
                    servers[i]["ip"] = "127.0.0.1";
                    servers[i]["port"] = Port.ToString();
                }
            }
            return reply;
        }

        internal static byte[] Encode(string name, string content)
        {
            MemoryStream inner = new MemoryStream();
            WriteUTF(inner, name);
            byte[] text = Encoding.UTF8.GetBytes(CodeMapper.EnMacthStringMap(content));
            WriteInt(inner, text.Length);
            inner.Write(text, 0, text.Length);
            byte[] innerBytes = inner.ToArray();

            MemoryStream outer = new MemoryStream();
            outer.WriteByte(2);
            WriteUTF(outer, "0");
            outer.WriteByte(TYPE_INT);
            WriteInt(outer, CMD_API);
            WriteUTF(outer, "1");
            outer.WriteByte(TYPE_BYTEARRAY);
            WriteInt(outer, innerBytes.Length);
            outer.Write(innerBytes, 0, innerBytes.Length);
            return outer.ToArray();
        }

        internal static Dictionary<string, object> Decode(byte[] body)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(body));
            Dictionary<string, object> msg = new Dictionary<string, object>();
            int count = r.ReadByte();
            for (int i = 0; i < count; i++)
            {
                string key = ReadUTF(r);
                byte type = r.ReadByte();
                if (type == TYPE_INT)
                    msg[key] = ReadInt(r);
                else if (type == TYPE_BYTEARRAY)
                    msg[key] = r.ReadBytes(ReadInt(r));
                else if (type == TYPE_STRING)
                    msg[key] = Encoding.UTF8.GetString(r.ReadBytes(ReadInt(r)));
                else
                    throw new FormatException("unknown member type " + type);
            }
            return msg;
        }

        internal static byte[] ReadFrame(NetworkStream stream)
        {
            byte[] head = ReadFully(stream, 4);
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            return ReadFully(stream, length);
        }

        internal static void WriteFrame(NetworkStream stream, byte[] body)
        {
            MemoryStream frame = new MemoryStream();
            WriteInt(frame, body.Length);
            frame.Write(body, 0, body.Length);
            byte[] bytes = frame.ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        private static byte[] ReadFully(NetworkStream stream, int length)
        {
            byte[] buffer = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(buffer, read, length - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        internal static int ReadInt(BinaryReader r)
        {
            byte[] b = r.ReadBytes(4);
            if (b.Length < 4)
                throw new EndOfStreamException();
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }

        internal static string ReadUTF(BinaryReader r)
        {
            int length = (r.ReadByte() << 8) | r.ReadByte();
            return Encoding.UTF8.GetString(r.ReadBytes(length));
        }

        private static void WriteInt(Stream s, int value)
        {
            s.WriteByte((byte)(value >> 24));
            s.WriteByte((byte)(value >> 16));
            s.WriteByte((byte)(value >> 8));
            s.WriteByte((byte)value);
        }

        private static void WriteUTF(Stream s, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            s.WriteByte((byte)(bytes.Length >> 8));
            s.WriteByte((byte)bytes.Length);
            s.Write(bytes, 0, bytes.Length);
        }
    }
}
