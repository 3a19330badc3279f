// Stand-in for the game server's walk rooms: keeps which connected player is in which town and passes each one's moves on to the others there; keeps the chests lying in a town (the event's current shower's, or those a bought chest rain drops).
using System.Collections.Generic;
using LitJson;

namespace Servers
{
    /// <summary>
    /// The walk commands, on top of their stored replies. W.E {town, tosig, x..dir, pet, ride, dress} puts the
    /// player in that town's room (out of the one it was in): the others there get what it wears under the
    /// tosig signal ({uid, dress, ride}) and its record as an "SR" move ({d: "B@" + record}), and it gets the
    /// records of the others, '^'-joined. W.B {x..dir, pet, ride, dress} changes the player's record and passes
    /// it on as a move. W.L, or the player's link
    /// closing, takes it out of the room: the others get "SL" {uid} (its link gone: "SN" {uid}).
    /// A record is the JSON object WalkData.FromMSG reads: uid, town, x, y, z, vx, vy, vz, dir, pet, ride, dress.
    /// A town's chests are at first those of the event's current shower, stored as "Chest.shower" {chestET, chests}
    /// (chests: User_chest_common's records, id|cid|status|fightid|x,y,z); a player entering the town gets the town's
    /// chests ({d: "D@" + records, '^'-joined}) and the event's end ({d: "E@" + chestET}).
    /// Chest.Rain (bought by a player in a town; the game sends it only past its own VIP check) drops the chests stored as
    /// "Chest.Rain.chests" in that town instead: every player there gets them and the buyer's name ({d: "R3@" + name}).
    /// Chest.LockBox {id}: a closed chest of the player's town is locked to it (ok 1; the players there get its record
    /// with status 1); one locked by another player, opened or not there: ok 0. Chest.OpenBox {id}, on the chest the
    /// player locked (also once it has left the town: a chest holding a fight is opened after that fight): opened
    /// (status 2, passed on the same way; the stored reply holds what was in it), else {}.
    /// </summary>
    internal sealed class TownRelay
    {
        private static readonly string[] Fields = { "x", "y", "z", "vx", "vy", "vz", "dir", "pet", "ride", "dress" };

        private sealed class Chest
        {
            public string[] fields;
            public string locker;

            public string Record()
            {
                return string.Join("|", fields);
            }
        }

        private sealed class Walker
        {
            public GameServer.Session link;
            public string town;
            public JsonData record;
        }

        private readonly GameServer server;
        // uid -> that player's place and record
        private readonly Dictionary<string, Walker> walkers = new Dictionary<string, Walker>();
        // town -> chest id -> the chests dropped there
        private readonly Dictionary<string, Dictionary<string, Chest>> chests = new Dictionary<string, Dictionary<string, Chest>>();

        public TownRelay(GameServer server)
        {
            this.server = server;
        }

        public void Handle(GameServer.Session from, string name, JsonData args, JsonData reply)
        {
            string uid = from.Uid;
            if (uid == null)
                return;
            lock (walkers)
            {
                Walker me;
                walkers.TryGetValue(uid, out me);
                switch (name)
                {
                    case "W.E":
                        {
                            if (!args.Keys.Contains("town"))
                                break;
                            if (me != null)
                                Leave(from, "SL");
                            me = new Walker { link = from, town = args["town"].ToString(), record = new JsonData() };
                            me.record["uid"] = from.user["uid"];
                            me.record["town"] = int.Parse(me.town);
                            Take(me.record, args);
                            walkers[uid] = me;
                            JsonData wears = new JsonData();
                            wears["uid"] = from.user["uid"];
                            wears["dress"] = Text(args, "dress");
                            wears["ride"] = Text(args, "ride");
                            string tosig = Text(args, "tosig");
                            List<string> theirs = new List<string>();
                            foreach (GameServer.Session s in Others(from, me.town))
                            {
                                if (tosig != "")
                                    s.Send(tosig, wears);
                                s.Send("SR", Moves(me.record.ToJson()));
                                theirs.Add(walkers[s.Uid].record.ToJson());
                            }
                            if (theirs.Count > 0)
                                from.Send("SR", Moves(string.Join("^", theirs)));
                            Dictionary<string, Chest> here;
                            // a town no one has entered yet: the chests of the event's current shower lie there
                            JsonData shower = server.Answer("Chest.shower");
                            if (!chests.TryGetValue(me.town, out here))
                                chests[me.town] = here = Drop(shower.Keys.Contains("chests") ? shower["chests"] : null);
                            if (here.Count > 0)
                                from.Send("SR", Records("D@", here.Values));
                            if (shower.Keys.Contains("chestET"))
                            {
                                JsonData end = new JsonData();
                                end["d"] = "E@" + shower["chestET"].ToString();
                                from.Send("SR", end);
                            }
                            break;
                        }
                    case "W.B":
                        if (me == null)
                            break;
                        Take(me.record, args);
                        foreach (GameServer.Session s in Others(from, me.town))
                            s.Send("SR", Moves(me.record.ToJson()));
                        break;
                    case "W.L":
                        Leave(from, "SL");
                        break;
                    case "Chest.Rain":
                        {
                            if (me == null)
                                break;
                            Dictionary<string, Chest> here = Drop(server.Answer("Chest.Rain.chests"));
                            chests[me.town] = here;
                            JsonData buyer = new JsonData();
                            buyer["d"] = "R3@" + Text(from.user, "name");
                            foreach (GameServer.Session s in InTown(me.town))
                            {
                                s.Send("SR", Records("D@", here.Values));
                                s.Send("SR", buyer);
                            }
                            break;
                        }
                    case "Chest.LockBox":
                        {
                            Chest c = ChestOf(me, Text(args, "id"));
                            if (c == null || c.fields[2] != "0")
                            {
                                reply["ok"] = 0;
                                break;
                            }
                            c.fields[2] = "1";
                            c.locker = uid;
                            reply["ok"] = 1;
                            foreach (GameServer.Session s in InTown(me.town))
                                s.Send("SR", Records("D@", new[] { c }));
                            break;
                        }
                    case "Chest.OpenBox":
                        {
                            string town;
                            Chest c = LockedBy(uid, Text(args, "id"), out town);
                            if (c == null || c.fields[2] != "1")
                            {
                                // not a chest the player holds: nothing in it
                                reply.Clear();
                                break;
                            }
                            c.fields[2] = "2";
                            foreach (GameServer.Session s in InTown(town))
                                s.Send("SR", Records("D@", new[] { c }));
                            break;
                        }
                }
            }
        }

        /// <summary>The player's link is gone: out of its room.</summary>
        public void Closed(GameServer.Session from)
        {
            if (from.Uid == null)
                return;
            lock (walkers)
            {
                Walker me;
                // not when the player has entered again on a newer link
                if (walkers.TryGetValue(from.Uid, out me) && me.link == from)
                    Leave(from, "SN");
            }
        }

        private void Leave(GameServer.Session from, string signal)
        {
            Walker me;
            if (!walkers.TryGetValue(from.Uid, out me))
                return;
            walkers.Remove(from.Uid);
            JsonData gone = new JsonData();
            gone["uid"] = from.user["uid"];
            foreach (GameServer.Session s in Others(from, me.town))
                s.Send(signal, gone);
        }

        /// <summary>The chest of that id in the player's town, or null.</summary>
        private Chest ChestOf(Walker me, string id)
        {
            Dictionary<string, Chest> here;
            Chest c;
            if (me == null || !chests.TryGetValue(me.town, out here) || !here.TryGetValue(id, out c))
                return null;
            return c;
        }

        /// <summary>The chest of that id the player locked, in whichever town, or null.</summary>
        private Chest LockedBy(string uid, string id, out string town)
        {
            foreach (KeyValuePair<string, Dictionary<string, Chest>> here in chests)
            {
                Chest c;
                if (here.Value.TryGetValue(id, out c) && c.locker == uid)
                {
                    town = here.Key;
                    return c;
                }
            }
            town = null;
            return null;
        }

        /// <summary>The chests of stored records (User_chest_common's), by id.</summary>
        private static Dictionary<string, Chest> Drop(JsonData stored)
        {
            Dictionary<string, Chest> here = new Dictionary<string, Chest>();
            if (stored != null && stored.IsArray)
                foreach (JsonData record in stored)
                {
                    Chest c = new Chest { fields = record.ToString().Split('|') };
                    here[c.fields[0]] = c;
                }
            return here;
        }

        /// <summary>The connected players in that town's room.</summary>
        private List<GameServer.Session> InTown(string town)
        {
            Walker w;
            return server.Players().FindAll(s => walkers.TryGetValue(s.Uid, out w) && w.town == town && w.link == s);
        }

        private static JsonData Records(string section, IEnumerable<Chest> list)
        {
            List<string> records = new List<string>();
            foreach (Chest c in list)
                records.Add(c.Record());
            JsonData d = new JsonData();
            d["d"] = section + string.Join("^", records);
            return d;
        }

        /// <summary>The other connected players in that town's room.</summary>
        private List<GameServer.Session> Others(GameServer.Session from, string town)
        {
            Walker w;
            return server.Players().FindAll(s => s != from && s.Uid != from.Uid && walkers.TryGetValue(s.Uid, out w) && w.town == town);
        }

        private static JsonData Moves(string records)
        {
            JsonData d = new JsonData();
            d["d"] = "B@" + records;
            return d;
        }

        private static void Take(JsonData record, JsonData args)
        {
            foreach (string key in Fields)
                if (args.Keys.Contains(key) && args[key] != null)
                    record[key] = args[key];
        }

        private static string Text(JsonData data, string key)
        {
            return data != null && data.IsObject && data.Keys.Contains(key) && data[key] != null ? data[key].ToString() : "";
        }
    }
}
