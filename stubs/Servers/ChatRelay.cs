// Stand-in for the game server's chat: passes what a connected client says on to the other clients of that channel, keeps the private conversations, counts a guild's players online.
using System.Collections.Generic;
using LitJson;

namespace Servers
{
    /// <summary>
    /// The chat commands, on top of their stored replies. Chat.worldChat answers the message said and pushes
    /// it ("worldChat" {name, msg[, horn]}) to every other connected player; Chat.guildChat the same to the
    /// other players of the speaker's guild ("guildChat" {name, msg, jump}). Chat.privateChat {fid} opens a
    /// conversation with that player (noUser when there is no such player); with a msg it keeps the message
    /// in both players' conversations, answers its time and pushes it to the other player ("privateChat":
    /// the speaker's entry with the message as "Chat"). Chat.getPrivateChat lists the asker's conversations
    /// ("none" when there are none); Chat.refushStatue marks conversations read; Chat.closeChat drops one.
    /// Chat.GetChatPlayerData {ouid} answers the card of a player the server holds (else its stored reply);
    /// Guild.onlineNum {gid}, the number of that guild's players connected. WorldBoss.invite_once {type 0} asks the
    /// inviter's guild to help: the other players of the guild get it as a guild message with a link (jump 1) from
    /// the inviter, its text stored as "WorldBoss.invite_once.guild".
    /// </summary>
    internal sealed class ChatRelay
    {
        private sealed class Conversation
        {
            public string partner;
            public List<JsonData> chat = new List<JsonData>();
        }

        private readonly GameServer server;
        // uid -> that player's conversations
        private readonly Dictionary<string, List<Conversation>> conversations = new Dictionary<string, List<Conversation>>();

        public ChatRelay(GameServer server)
        {
            this.server = server;
        }

        public void Handle(GameServer.Session from, string name, JsonData args, JsonData reply)
        {
            string uid = from.Uid;
            if (uid == null || reply.Keys.Contains("ChatErr"))
                return;
            lock (conversations)
            {
                switch (name)
                {
                    case "Chat.worldChat":
                        {
                            reply["msg"] = Text(args, "msg");
                            JsonData said = new JsonData();
                            said["name"] = Text(args, "name");
                            said["msg"] = Text(args, "msg");
                            if (Text(args, "isWorldTalk") == "1")
                                said["horn"] = 1;
                            foreach (GameServer.Session s in server.Players())
                                if (s.Uid != uid)
                                    s.Send("worldChat", said);
                            break;
                        }
                    case "Chat.guildChat":
                        {
                            // a dice throw (isGuildTalk 1) is the guild's game, not a message said
                            if (Text(args, "isGuildTalk") == "1")
                                break;
                            reply["msg"] = Text(args, "msg");
                            string gid = Text(from.user, "gid");
                            if (gid == "" || gid == "0")
                                break;
                            JsonData said = new JsonData();
                            said["name"] = Text(args, "name");
                            said["msg"] = Text(args, "msg");
                            said["jump"] = 0;
                            foreach (GameServer.Session s in server.Players())
                                if (s.Uid != uid && Text(s.user, "gid") == gid)
                                    s.Send("guildChat", said);
                            break;
                        }
                    case "Chat.privateChat":
                        {
                            string fid = Text(args, "fid");
                            if (server.PlayerByUid(fid) == null)
                            {
                                reply["noUser"] = 1;
                                break;
                            }
                            Conversation mine = Open(uid, fid);
                            if (!args.Keys.Contains("msg"))
                                break;
                            int time = server.Now();
                            Conversation theirs = Open(fid, uid);
                            mine.chat.Add(Message(args, uid, fid, time, true));
                            JsonData message = Message(args, uid, uid, time, false);
                            theirs.chat.Add(message);
                            reply["time"] = time;
                            JsonData entry = Entry(uid, null);
                            entry["Chat"] = JsonMapper.ToObject(message.ToJson());
                            foreach (GameServer.Session s in server.Players())
                                if (s.Uid == fid)
                                    s.Send("privateChat", entry);
                            break;
                        }
                    case "Chat.GetChatPlayerData":
                        {
                            // a player the server holds: its name, power, captain, level and the heroes of its team
                            JsonData player = server.PlayerByUid(Text(args, "ouid"));
                            if (player == null)
                                break;
                            JsonData user = player["user"];
                            reply.Clear();
                            reply["name"] = Text(user, "name");
                            reply["fight"] = Text(user, "fight");
                            reply["captain"] = int.Parse(Text(user, "roleId"));
                            reply["lv"] = int.Parse(Text(user, "lv"));
                            JsonData pets = new JsonData();
                            pets.SetJsonType(JsonType.Array);
                            if (player.Keys.Contains("user_pet"))
                                foreach (JsonData pet in player["user_pet"])
                                    if (Text(pet, "position") != "" && Text(pet, "position") != "0")
                                    {
                                        JsonData p = new JsonData();
                                        p["pid"] = int.Parse(Text(pet, "pid"));
                                        p["grow"] = int.Parse(Text(pet, "grow"));
                                        p["lv"] = int.Parse(Text(pet, "lv"));
                                        pets.Add(p);
                                    }
                            reply["pets"] = pets;
                            break;
                        }
                    case "Guild.onlineNum":
                        {
                            // the guild's players connected now
                            string gid = Text(args, "gid");
                            reply["num"] = server.Players().FindAll(s => gid != "" && Text(s.user, "gid") == gid).Count;
                            break;
                        }
                    case "Chat.getPrivateChat":
                        {
                            List<Conversation> list = Of(uid);
                            if (list.Count == 0)
                            {
                                reply["Chat"] = "none";
                                break;
                            }
                            JsonData all = new JsonData();
                            all.SetJsonType(JsonType.Array);
                            foreach (Conversation c in list)
                                all.Add(Entry(c.partner, c.chat));
                            reply["Chat"] = all;
                            break;
                        }
                    case "Chat.refushStatue":
                        foreach (string fid in Text(args, "fid").Split(','))
                            foreach (Conversation c in Of(uid))
                                if (c.partner == fid)
                                    foreach (JsonData m in c.chat)
                                        m["isread"] = true;
                        break;
                    case "WorldBoss.invite_once":
                        {
                            string gid = Text(from.user, "gid");
                            if (Text(args, "type") != "0" || gid == "" || gid == "0")
                                break;
                            JsonData user = from.user;
                            JsonData said = new JsonData();
                            said["name"] = Text(user, "name") + "," + System.DateTimeOffset.FromUnixTimeSeconds(server.Now()).ToString("HH:mm") + "," + uid + ",p_" + Text(user, "roleId") + ":0," + Text(user, "vip");
                            said["msg"] = Text(server.Answer("WorldBoss.invite_once.guild"), "msg");
                            said["jump"] = 1;
                            foreach (GameServer.Session s in server.Players())
                                if (s.Uid != uid && Text(s.user, "gid") == gid)
                                    s.Send("guildChat", said);
                            break;
                        }
                    case "Chat.closeChat":
                        Of(uid).RemoveAll(c => c.partner == Text(args, "fid"));
                        break;
                }
            }
        }

        private List<Conversation> Of(string uid)
        {
            List<Conversation> list;
            if (!conversations.TryGetValue(uid, out list))
            {
                list = new List<Conversation>();
                conversations[uid] = list;
            }
            return list;
        }

        private Conversation Open(string uid, string partner)
        {
            List<Conversation> list = Of(uid);
            Conversation c = list.Find(x => x.partner == partner);
            if (c == null)
            {
                c = new Conversation { partner = partner };
                list.Add(c);
            }
            return c;
        }

        private static JsonData Message(JsonData args, string speaker, string channel, int time, bool isread)
        {
            JsonData m = new JsonData();
            m["name"] = Text(args, "name");
            m["msg"] = Text(args, "msg");
            m["type"] = "0";
            m["channel"] = channel;
            m["time"] = time;
            m["jump"] = 0;
            m["isread"] = isread;
            m["uid"] = speaker;
            return m;
        }

        /// <summary>A conversation as the list holds it: the partner's name, level, vip, whether online, portrait, uid.</summary>
        private JsonData Entry(string partner, List<JsonData> chat)
        {
            JsonData user = server.PlayerByUid(partner)["user"];
            JsonData entry = new JsonData();
            entry["userName"] = Text(user, "name");
            entry["lv"] = Text(user, "lv");
            entry["vip"] = Text(user, "vip");
            entry["state"] = server.Players().Exists(s => s.Uid == partner) ? 1 : 0;
            entry["pet"] = int.Parse(Text(user, "roleId"));
            entry["channel"] = partner;
            if (chat != null)
            {
                JsonData messages = new JsonData();
                messages.SetJsonType(JsonType.Array);
                foreach (JsonData m in chat)
                    messages.Add(JsonMapper.ToObject(m.ToJson()));
                entry["Chat"] = messages;
            }
            return entry;
        }

        private static string Text(JsonData data, string key)
        {
            return data != null && data.IsObject && data.Keys.Contains(key) && data[key] != null ? data[key].ToString() : "";
        }
    }
}
