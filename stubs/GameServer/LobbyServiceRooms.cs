// Stand-in server: rooms and entering a battle. PVP rooms (listed, joined, quick-joined), single-AI rooms, PVE campaign
// rooms (one player, started at once) and PVE dungeon rooms; ready, start, kick, AI slots, camps, invites, room chat;
// the match queue (two players of one mode make a 1v1 room) and accepted face-to-face fights (a 1v1 room); a start opens
// the battle (BattleService) and sends its address and token. Maps and modes are checked against mapinfo.xml. Room.Find
// lets the battle side read a room; LobbyService.FightOver tells a room that its battle ended. A player leaves its room
// and the queue on disconnect.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Xml.Linq;

    public class RoomMember
    {
        public Account account; // null: an AI
        public int pos, team, ready = Room.NOT_READY, aiMode, hero, suite = 1;

        public bool IsAI
        {
            get { return account == null; }
        }

        // an AI is known to the client by its position
        public long Uid
        {
            get { return account != null ? account.uid : pos; }
        }
    }

    public class Room
    {
        public const int PVE = 0, PVP = 1, PVE_FB = 100, READY = 1, NOT_READY = 2;
        public static readonly object Lock = new object();
        private static readonly Dictionary<int, Room> all = new Dictionary<int, Room>();
        private static int lastId = 1000;

        public int id, type, mapId, gameMode, winMode, winValue, limit;
        public string name, pwd = string.Empty, inviteKey = Guid.NewGuid().ToString("N"), token;
        public bool singleAI, matched, fighting, anyTimeJoin = true;
        public long roomerUid;
        public Timer matchStart;
        public readonly List<RoomMember> members = new List<RoomMember>();

        public static Room Find(long id)
        {
            lock (Lock)
            {
                Room r;
                all.TryGetValue((int)id, out r);
                return r;
            }
        }

        public static List<Room> All()
        {
            lock (Lock)
            {
                List<Room> rooms = new List<Room>(all.Values);
                rooms.Sort((a, b) => a.id.CompareTo(b.id));
                return rooms;
            }
        }

        public static Room Open(Account roomer, int type, int mapId, int gameMode, int winMode, int winValue, int limit)
        {
            Room r = new Room();
            r.id = ++lastId;
            r.type = type;
            r.name = roomer.nick;
            r.mapId = mapId;
            r.gameMode = gameMode;
            r.winMode = winMode;
            r.winValue = winValue;
            r.limit = limit;
            r.roomerUid = roomer.uid;
            all.Add(r.id, r);
            return r;
        }

        public void Close()
        {
            all.Remove(id);
            if (matchStart != null)
            {
                matchStart.Dispose();
            }
        }

        // listed in the PVP room list
        public bool Listed
        {
            get { return type == PVP && !singleAI && !matched; }
        }

        public RoomMember At(int pos)
        {
            return members.Find(m => m.pos == pos);
        }

        public RoomMember Of(Account account)
        {
            return members.Find(m => m.account == account);
        }

        public List<RoomMember> Humans()
        {
            return members.FindAll(m => !m.IsAI);
        }

        // PVP teams: red 1..3, blue 4..6, limit/2 seats each; the other rooms: one team, seats 1..limit
        public int TeamOf(int pos)
        {
            return type == PVP && pos > 3 ? 2 : 1;
        }

        public bool Seat(int pos)
        {
            if (type != PVP)
            {
                return pos >= 1 && pos <= limit;
            }
            int index = pos > 3 ? pos - 3 : pos;
            return pos >= 1 && pos <= 6 && index <= limit / 2;
        }

        // the first free seat of the team with fewer players (red on a tie); 0 when full
        public int FreeSeat()
        {
            int red = members.FindAll(m => m.team == 1).Count, blue = members.Count - red;
            int[] order = type == PVP && blue < red ? new[] { 4, 5, 6, 1, 2, 3 } : new[] { 1, 2, 3, 4, 5, 6 };
            foreach (int pos in order)
            {
                if (Seat(pos) && At(pos) == null)
                {
                    return pos;
                }
            }
            return 0;
        }

        public RoomMember Add(Account account, int pos)
        {
            RoomMember m = new RoomMember();
            m.account = account;
            m.pos = pos;
            m.team = TeamOf(pos);
            m.hero = account != null ? account.selectAvator : RoomMaps.AIHero(pos);
            m.ready = account != null ? NOT_READY : READY;
            members.Add(m);
            members.Sort((a, b) => a.pos.CompareTo(b.pos));
            if (account != null)
            {
                account.room = this;
            }
            return m;
        }

        // "flag,roomId,name,gameType,roomNum,roomLimit,mapId,hasStart,roomerLvl" as LobbyAction reads it
        public string Row(int flag)
        {
            RoomMember roomer = members.Find(m => m.Uid == roomerUid);
            string clean = name.Replace(",", string.Empty).Replace(";", string.Empty);
            return flag + "," + id + "," + clean + "," + gameMode + "," + members.Count + "," + limit + "," + mapId + ","
                + fighting + "," + (roomer != null && roomer.account != null ? roomer.account.level : 1);
        }
    }

    // the map and hero tables the client reads too (mapinfo.xml, hero_attr.xml)
    public static class RoomMaps
    {
        private class MapRow
        {
            public bool pvp;
            public int pve = -1;
            public readonly SortedDictionary<int, int[]> modes = new SortedDictionary<int, int[]>(); // gameMode -> win values
            public readonly Dictionary<int, int> winModes = new Dictionary<int, int>();
        }

        private static SortedDictionary<int, MapRow> maps;
        private static List<int> heroes;

        public static string DataFile(string name)
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                foreach (string root in new[] { "Resources", "src/Resources" })
                {
                    string path = Path.Combine(d.FullName, root, name);
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
            }
            throw new FileNotFoundException(name);
        }

        private static void Load()
        {
            if (maps != null)
            {
                return;
            }
            SortedDictionary<int, MapRow> rows = new SortedDictionary<int, MapRow>();
            foreach (XElement map in XDocument.Load(DataFile("Config/GUI/mapinfo.xml")).Root.Elements("map"))
            {
                MapRow row = new MapRow();
                string pvp = (string)map.Element("Pvp"), pve = (string)map.Element("Pve");
                if (!string.IsNullOrEmpty(pve))
                {
                    row.pve = pve.Split('.')[0] == "1" ? Room.PVE : Room.PVE_FB;
                }
                // "gameMode.winMode-v1,v2#..."
                foreach (string mode in string.IsNullOrEmpty(pvp) ? new string[0] : pvp.Split('#'))
                {
                    int gameMode = int.Parse(mode.Substring(0, mode.IndexOf('.')));
                    row.pvp = true;
                    row.winModes[gameMode] = mode[mode.IndexOf('.') + 1] - '0';
                    row.modes[gameMode] = Array.ConvertAll(mode.Substring(mode.LastIndexOf('-') + 1).Split(','), int.Parse);
                }
                rows[int.Parse((string)map.Element("Id"))] = row;
            }
            heroes = new List<int>();
            foreach (XElement hero in XDocument.Load(DataFile("Config/GUI/hero_attr.xml")).Root.Elements("hero"))
            {
                heroes.Add(int.Parse((string)hero.Element("Id")));
            }
            maps = rows;
        }

        // a room the client may open: a known map of its kind, a mode and win value of that map, a seat count
        public static bool Valid(int type, int mapId, int gameMode, int winValue, int limit)
        {
            Load();
            MapRow row;
            if (!maps.TryGetValue(mapId, out row))
            {
                return false;
            }
            int[] values;
            switch (type)
            {
                case Room.PVP:
                    return row.pvp && row.modes.TryGetValue(gameMode, out values) && Array.IndexOf(values, winValue) >= 0
                        && (limit == 2 || limit == 4 || limit == 6);
                case Room.PVE:
                    return row.pve == Room.PVE && gameMode >= 0 && gameMode <= 4 && limit == 1;
                case Room.PVE_FB:
                    return row.pve == Room.PVE_FB && limit >= 1 && limit <= 3;
            }
            return false;
        }

        public static int WinMode(int mapId, int gameMode)
        {
            Load();
            MapRow row;
            int winMode;
            return maps.TryGetValue(mapId, out row) && row.winModes.TryGetValue(gameMode, out winMode) ? winMode : 0;
        }

        // the first PVP map offering the mode, with the mode's first win value; 0 when none does
        public static int MatchMap(int gameMode, out int winValue)
        {
            Load();
            foreach (KeyValuePair<int, MapRow> map in maps)
            {
                int[] values;
                if (map.Value.pvp && map.Value.modes.TryGetValue(gameMode, out values))
                {
                    winValue = values[0];
                    return map.Key;
                }
            }
            winValue = 0;
            return 0;
        }

        // the campaign's maps of a kind (PVE, PVE_FB) in the table's order, as the client's MapInfoHelper lists them
        private static List<int> Campaign(int pve)
        {
            Load();
            List<int> ids = new List<int>();
            foreach (KeyValuePair<int, MapRow> map in maps)
            {
                if (map.Value.pve == pve)
                {
                    ids.Add(map.Key);
                }
            }
            return ids;
        }

        public static int FirstCampaignMap(int pve)
        {
            return Campaign(pve)[0];
        }

        public static int LastCampaignMap()
        {
            List<int> ids = Campaign(Room.PVE);
            return ids[ids.Count - 1];
        }

        // the kind of a campaign map (PVE, PVE_FB), -1 for another map
        public static int CampaignKind(int mapId)
        {
            Load();
            MapRow row;
            return maps.TryGetValue(mapId, out row) ? row.pve : -1;
        }

        public static bool IsHero(int hero)
        {
            Load();
            return heroes.Contains(hero);
        }

        public static int AIHero(int pos)
        {
            Load();
            return heroes[(pos - 1) % heroes.Count];
        }
    }

    public static partial class LobbyService
    {
        private static readonly HashSet<Peer> roomListeners = new HashSet<Peer>();
        private static readonly List<Account> matchQueue = new List<Account>();
        private static readonly Dictionary<Account, int> matchMode = new Dictionary<Account, int>();
        public const int MATCH_PICK_SECONDS = 60, REFUSE_INVITE = 8;
        private const int F2F_MODE = 0;                                 // PVP_MODE.SLAUGHTER
        private static readonly Account AI_RECORD = new Account();      // an AI's row: level 1, no record, the first head

        // a room call: under the rooms' lock, with the caller's account and its room (null when in none); when the
        // call's connection closes, the account leaves its room and the queue
        private static void RoomCall(Peer peer, Action<Account, Room> call)
        {
            lock (Room.Lock)
            {
                Account a = peer.account;
                if (a == null)
                {
                    return;
                }
                if (a.roomPeer != peer)
                {
                    a.roomPeer = peer;
                    peer.Closed += () =>
                    {
                        lock (Room.Lock)
                        {
                            roomListeners.Remove(peer);
                            if (a.roomPeer == peer)
                            {
                                a.roomPeer = null;
                                Leave(a);
                            }
                        }
                    };
                }
                call(a, a.room);
            }
        }

        private static void PushRoom(Room r, string name, params object[] args)
        {
            foreach (RoomMember m in r.Humans())
            {
                m.account.Push(name, args);
            }
        }

        // RpcRoomUpdatePushBack(updateRooms, delRooms) to the players looking at the room list
        private static void ListChanged(Room r, int flag)
        {
            if (!r.Listed)
            {
                return;
            }
            bool gone = Room.Find(r.id) != r;
            foreach (Peer p in new List<Peer>(roomListeners))
            {
                try
                {
                    p.Send("RpcRoomUpdatePushBack", gone ? string.Empty : r.Row(flag), gone ? r.id.ToString() : string.Empty);
                }
                catch (Exception e)
                {
                    Program.Log("    RpcRoomUpdatePushBack not sent: " + e.Message);
                }
            }
        }

        // No_, pvpPveFb, userLvl, userUID, isRoomer, nickName, winRate, fleeRate, readyStatus, teamType, isAI, aiMode,
        // selectHero, headImg
        private static object[] MemberRow(Room r, RoomMember m)
        {
            Account a = m.account ?? AI_RECORD;
            return new object[]
            {
                m.pos, r.type, a.level.ToString(), m.Uid.ToString(), m.Uid == r.roomerUid, a.nick ?? string.Empty, a.WinRate(),
                a.FleeRate(), m.ready, m.team, m.IsAI, m.IsAI ? m.aiMode : -1, m.hero.ToString(), a.headImg,
            };
        }

        // RpcRoomInfoPushBack(isSingleAI, pvpPveFb, roomId, roomName, mapId, gameMode, pvpWinMode, pvpWinCondition,
        // roomerUID, anyTimeJoin, changeRoomInfo, isNew, vsCount), then the players, one RpcRoomAllUserPushBack each (a
        // PVE campaign room has no room panel to show them: its battle starts at once)
        private static void SendRoom(Account to, Room r, bool changeRoomInfo, bool isNew)
        {
            to.Push("RpcRoomInfoPushBack", r.singleAI, r.type, r.id, r.name, r.mapId, r.gameMode, r.winMode, r.winValue,
                r.roomerUid, r.anyTimeJoin, changeRoomInfo, isNew, r.limit);
            for (int i = 0; !changeRoomInfo && r.type != Room.PVE && i < r.members.Count; i++)
            {
                List<object> args = new List<object> { r.members.Count, i + 1 };
                args.AddRange(MemberRow(r, r.members[i]));
                to.Push("RpcRoomAllUserPushBack", args.ToArray());
            }
        }

        // out of the queue and the room; RpcUserExit(userUID, roomerUID, hasFight) to the room and to the one who left;
        // a match that loses a player before its battle is off for the other (RpcMatch2BattleFail(info, dyncInfo))
        private static void Leave(Account a)
        {
            matchQueue.Remove(a);
            Room r = a.room;
            if (r == null)
            {
                return;
            }
            r.members.RemoveAll(m => m.account == a);
            a.room = null;
            List<RoomMember> humans = r.Humans();
            if (humans.Count == 0 || (r.matched && !r.fighting))
            {
                r.Close();
                humans.ForEach(m => m.account.room = null);
                PushRoom(r, "RpcMatch2BattleFail", string.Empty, string.Empty);
                a.Push("RpcUserExit", a.uid.ToString(), a.uid.ToString(), r.fighting);
                ListChanged(r, 2);
                return;
            }
            if (r.roomerUid == a.uid)
            {
                r.roomerUid = humans[0].Uid;
            }
            PushRoom(r, "RpcUserExit", a.uid.ToString(), r.roomerUid.ToString(), r.fighting);
            a.Push("RpcUserExit", a.uid.ToString(), r.roomerUid.ToString(), r.fighting);
            ListChanged(r, 2);
        }

        // a room of the caller's, the caller in the first seat and, in a single-AI room, AI in the others; null when
        // the map, mode, win value or size is not one the map offers (CreateRoomErrorReturn)
        private static Room Create(Account a, object[] args, int type, bool singleAI)
        {
            int mapId = RoomArg.Int(args, 0), gameMode = RoomArg.Int(args, 1), winValue = RoomArg.Int(args, 3);
            int limit = RoomArg.Int(args, 4);
            if (!RoomMaps.Valid(type, mapId, gameMode, winValue, limit))
            {
                a.Push("CreateRoomErrorReturn");
                return null;
            }
            Leave(a);
            Room r = Room.Open(a, type, mapId, gameMode, type == Room.PVP ? RoomMaps.WinMode(mapId, gameMode) : 0, winValue, limit);
            r.singleAI = singleAI;
            r.Add(a, 1);
            for (int pos = 2; singleAI && pos <= 6; pos++)
            {
                if (r.Seat(pos))
                {
                    r.Add(null, pos);
                }
            }
            return r;
        }

        // RpcGetRooms() -> RpcGetRoomListBack("row;row;...") of every listed room
        private static void RpcGetRooms(Peer peer, object[] args)
        {
            RoomCall(peer, (a, mine) =>
            {
                roomListeners.Add(peer);
                List<string> rows = new List<string>();
                Room.All().FindAll(r => r.Listed).ForEach(r => rows.Add(r.Row(1)));
                peer.Send("RpcGetRoomListBack", string.Join(";", rows));
            });
        }

        // RpcCreateRoom(mapId, gameMode, pvpWinMode, pvpWinCondition, limit, pvpPveFb); a PVE campaign room (one
        // player) starts at once
        private static void RpcCreateRoom(Peer peer, object[] args)
        {
            RoomCall(peer, (a, old) =>
            {
                Room r = Create(a, args, RoomArg.Int(args, 5), false);
                if (r != null)
                {
                    SendRoom(a, r, false, r.type != Room.PVE);
                    if (r.type == Room.PVE)
                    {
                        Start(r);
                    }
                    ListChanged(r, 1);
                }
            });
        }

        private static void RpcCreateRoomOnGuide(Peer peer, object[] args)
        {
            RpcCreateRoom(peer, args);
        }

        // RpcNewSingleAIRoom(mapId, gameMode, pvpWinMode, pvpWinCondition, limit)
        private static void RpcNewSingleAIRoom(Peer peer, object[] args)
        {
            RoomCall(peer, (a, old) =>
            {
                Room r = Create(a, args, Room.PVP, true);
                if (r != null)
                {
                    SendRoom(a, r, false, true);
                }
            });
        }

        // RpcJoinRoom(roomId, pwd, time, inviteKey) -> the room, or RpcJoinRoomBack(error)
        private static void RpcJoinRoom(Peer peer, object[] args)
        {
            RoomCall(peer, (a, old) =>
            {
                int id;
                Room r = int.TryParse(RoomArg.Str(args, 0), out id) ? Room.Find(id) : null;
                string pwd = RoomArg.Str(args, 1), key = RoomArg.Str(args, 3);
                string error = r == null || !r.Listed && r.type != Room.PVE_FB ? "ROOM_NOT_EXIST"
                    : r.fighting && !r.anyTimeJoin ? "ROOM_IS_FIGHT"
                    : r.pwd.Length > 0 && pwd != r.pwd && key != r.inviteKey ? "ROOM_PWD_ERROR"
                    : r != old && r.FreeSeat() == 0 ? "ROOM_FULL" : null;
                if (error != null)
                {
                    a.Push("RpcJoinRoomBack", error);
                    return;
                }
                Join(a, r);
            });
        }

        // the others get RpcNotifyRoomUserBack(the player's row) (in a dungeon room the room's players anew: its panel seats
        // them from those), the player the room
        private static void Join(Account a, Room r)
        {
            if (a.room != r)
            {
                Leave(a);
                RoomMember m = r.Add(a, r.FreeSeat());
                foreach (RoomMember o in r.Humans().FindAll(o => o != m))
                {
                    if (r.type == Room.PVE_FB)
                    {
                        SendRoom(o.account, r, false, false);
                    }
                    else
                    {
                        o.account.Push("RpcNotifyRoomUserBack", MemberRow(r, m));
                    }
                }
                ListChanged(r, 2);
            }
            SendRoom(a, r, false, true);
        }

        // RpcQuickJoinRoom(pvpPveFb, mapId or -1, gameMode or -1, isQuickStart): the fullest open room that fits,
        // or QuickJoinErrorReturn
        private static void RpcQuickJoinRoom(Peer peer, object[] args)
        {
            RoomCall(peer, (a, old) =>
            {
                int type = RoomArg.Int(args, 0), mapId = RoomArg.Int(args, 1), gameMode = RoomArg.Int(args, 2);
                Room best = null;
                foreach (Room r in Room.All())
                {
                    if (r.type == type && r.Listed && r != old && !r.fighting && r.pwd.Length == 0 && r.FreeSeat() > 0
                        && (mapId <= 0 || r.mapId == mapId) && (gameMode < 0 || r.gameMode == gameMode)
                        && (best == null || r.members.Count > best.members.Count))
                    {
                        best = r;
                    }
                }
                if (best == null)
                {
                    a.Push("QuickJoinErrorReturn");
                    return;
                }
                Join(a, best);
            });
        }

        private static void RpcRoomExit(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) => Leave(a));
        }

        // the calls of the roomer only
        private static void RoomerCall(Peer peer, Action<Account, Room> call)
        {
            RoomCall(peer, (a, r) =>
            {
                if (r != null && r.roomerUid == a.uid)
                {
                    call(a, r);
                }
            });
        }

        // RpcKickOutRoom(pos, userUID): the roomer sends a player out
        private static void RpcKickOutRoom(Peer peer, object[] args)
        {
            RoomerCall(peer, (a, r) =>
            {
                RoomMember m = r.members.Find(x => !x.IsAI && x.account != a && x.Uid.ToString() == RoomArg.Str(args, 1));
                if (m != null)
                {
                    Leave(m.account);
                }
            });
        }

        // RpcChangeAIMode(pos, teamType, mode): the roomer puts an AI of that mode in a free seat, or takes it out (-1);
        // RpcAIChange(pos, teamType, mode, hero) to the room
        private static void RpcChangeAIMode(Peer peer, object[] args)
        {
            RoomerCall(peer, (a, r) =>
            {
                int pos = RoomArg.Int(args, 0), mode = RoomArg.Int(args, 2);
                RoomMember m = r.At(pos);
                if (!r.Seat(pos) || (m != null && !m.IsAI))
                {
                    return;
                }
                if (mode < 0)
                {
                    r.members.Remove(m);
                }
                else
                {
                    m = m ?? r.Add(null, pos);
                    m.aiMode = mode;
                }
                PushRoom(r, "RpcAIChange", pos, r.TeamOf(pos), mode, mode < 0 ? string.Empty : m.hero.ToString());
                ListChanged(r, 2);
            });
        }

        // RpcChangeOtherCamp(pos): the player moves to a free seat of the other team; RpcChangeCamp(pos, userUID), then the
        // room anew (the room panel seats its players from the room's pushes, its old seat left empty)
        private static void RpcChangeOtherCamp(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                int pos = RoomArg.Int(args, 0);
                RoomMember m = r == null ? null : r.Of(a);
                if (m != null && r.type == Room.PVP && r.Seat(pos) && r.At(pos) == null && r.TeamOf(pos) != m.team)
                {
                    m.pos = pos;
                    m.team = r.TeamOf(pos);
                    r.members.Sort((x, y) => x.pos.CompareTo(y.pos));
                    PushRoom(r, "RpcChangeCamp", pos, a.uid.ToString());
                    r.Humans().ForEach(o => SendRoom(o.account, r, false, true));
                }
            });
        }

        // RpcRoomInfoChange(roomName, pwd, mapId, gameMode, pvpWinMode, pvpWinValue, changeJoinStatus, levelLimit): a
        // map, mode and win value the map offers; the room gets the room info again
        private static void RpcRoomInfoChange(Peer peer, object[] args)
        {
            RoomerCall(peer, (a, r) =>
            {
                int mapId = RoomArg.Int(args, 2), gameMode = RoomArg.Int(args, 3), winValue = RoomArg.Int(args, 5);
                if (r.fighting || !RoomMaps.Valid(r.type, mapId, gameMode, winValue, r.limit))
                {
                    return;
                }
                r.name = RoomArg.Str(args, 0).Length > 0 ? RoomArg.Str(args, 0) : r.name;
                r.pwd = RoomArg.Str(args, 1);
                r.mapId = mapId;
                r.gameMode = gameMode;
                r.winMode = r.type == Room.PVP ? RoomMaps.WinMode(mapId, gameMode) : 0;
                r.winValue = winValue;
                r.anyTimeJoin ^= RoomArg.Bool(args, 6);
                r.Humans().ForEach(m => SendRoom(m.account, r, true, false));
                ListChanged(r, 2);
            });
        }

        // RpcChangeSuiteSkill(hero, suite, pos): a player picks one of its own heroes and its skill suite, the roomer an AI's;
        // RpcRoomStartStatusBack(resetAll, isPvp, roomerUID, userUID, readyStatus, selectHero) gives the seat's hero
        private static void RpcChangeSuiteSkill(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                int hero = RoomArg.Int(args, 0);
                RoomMember m = r == null ? null : r.At(RoomArg.Int(args, 2));
                if (m == null || (m.account != a && !(m.IsAI && r.roomerUid == a.uid)))
                {
                    return;
                }
                if (m.IsAI ? RoomMaps.IsHero(hero) : a.Heroes().Contains(hero))
                {
                    m.hero = hero;
                    m.suite = RoomArg.Int(args, 1);
                    a.selectAvator = m.IsAI ? a.selectAvator : hero;
                }
                PushRoom(r, "RpcRoomStartStatusBack", false, r.type == Room.PVP, r.roomerUid.ToString(), m.Uid, 0, m.hero.ToString());
            });
        }

        // RpcStartGame(false): a player gets ready; the roomer starts when the others are ready and, in PVP, both teams
        // have someone (else StartGameErrorReturn(error, cancelMask)); a matched room starts when all are ready
        private static void RpcStartGame(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                if (r == null || r.fighting)
                {
                    return;
                }
                if (r.matched || a.uid != r.roomerUid)
                {
                    Ready(r, a, Room.READY);
                    if (r.matched && r.Humans().TrueForAll(m => m.ready == Room.READY))
                    {
                        Start(r);
                    }
                    return;
                }
                string error = r.type == Room.PVP && (r.members.TrueForAll(m => m.team == 1) || r.members.TrueForAll(m => m.team == 2))
                    ? "ROOM_PVP_HAS_OTHER_TEAM" : !r.Humans().TrueForAll(m => m.account == a || m.ready == Room.READY) ? "ROOM_NOT_READY" : null;
                if (error != null)
                {
                    a.Push("StartGameErrorReturn", error, true);
                    return;
                }
                Start(r);
            });
        }

        // RpcCancelStartGame(): a ready player is not ready any more
        private static void RpcCancelStartGame(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                if (r != null && !r.fighting && r.Of(a).ready == Room.READY)
                {
                    Ready(r, a, Room.NOT_READY);
                }
            });
        }

        private static void Ready(Room r, Account a, int ready)
        {
            r.Of(a).ready = ready;
            PushRoom(r, "RpcRoomStartStatusBack", false, r.type == Room.PVP, r.roomerUid.ToString(), a.uid, ready, string.Empty);
        }

        // opens the battle with the room's players (the skills of their suites) and AIs; RpcEntryGameBack(isFight, pvpPveFb,
        // battleIP, battlePort, roomId, mapId, token, entryType, error, isMatch) to each player
        private static void Start(Room r)
        {
            Battle b = BattleService.Open(r.id, r.mapId, r.type, r.gameMode, r.winMode, r.winValue);
            foreach (RoomMember m in r.members)
            {
                if (m.IsAI)
                {
                    b.AddAI(m.team, m.hero, m.aiMode);
                }
                else
                {
                    b.Add(m.account, m.team, m.hero, m.Uid == r.roomerUid, m.account.SkillList(m.hero, m.suite));
                }
            }
            r.fighting = true;
            r.token = b.token;
            PushRoom(r, "RpcEntryGameBack", true, r.type, Program.Host, Program.BATTLE_PORT, (long)r.id, r.mapId, r.token, 0, string.Empty, r.matched);
            ListChanged(r, 2);
        }

        /// <summary>The battle of a room ended: the players are back in the room, not ready.</summary>
        public static void FightOver(long roomId)
        {
            lock (Room.Lock)
            {
                Room r = Room.Find(roomId);
                if (r == null || !r.fighting)
                {
                    return;
                }
                r.fighting = false;
                r.Humans().ForEach(m => m.ready = Room.NOT_READY);
                PushRoom(r, "RpcRoomFightOver");
                PushRoom(r, "RpcRoomStartStatusBack", true, r.type == Room.PVP, r.roomerUid.ToString(), r.roomerUid, Room.NOT_READY, string.Empty);
                ListChanged(r, 2);
            }
        }

        // RpcRoomTalk(msg) -> RpcRoomTalkBoardcast(nick, msg) to the others in the room
        private static void RpcRoomTalk(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                if (r != null)
                {
                    r.Humans().FindAll(m => m.account != a).ForEach(m => m.account.Push("RpcRoomTalkBoardcast", a.nick, RoomArg.Str(args, 0)));
                }
            });
        }

        // RpcInvokeFriend(isAll, nick) -> RpcInvokeToRoom(isFriendInvoke, roomId, time, inviterNick, inviteKey) to the
        // player of that nick, or (isAll) to every friend; only to those online, outside a room, not refusing invites
        // (their settings' refuseInvite); the key lets them past a password
        private static void RpcInvokeFriend(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                List<Account> invited = new List<Account> { Account.ByNick(RoomArg.Str(args, 1)) };
                if (RoomArg.Bool(args, 0))
                {
                    lock (Account.Social)
                    {
                        invited = new List<Account>(a.friends);
                    }
                }
                foreach (Account other in invited)
                {
                    if (r != null && other != null && other != a && other.Online && other.room == null && !other.SettingOn(REFUSE_INVITE, false))
                    {
                        other.Push("RpcInvokeToRoom", true, r.id.ToString(), "0", a.nick, r.inviteKey);
                    }
                }
            });
        }

        // RpcBeginMatchTeam(mode) -> RpcBeginMatchTeamBack, or RpcNoMatchServer when no map offers the mode; two players
        // waiting for one mode get a 1v1 room: RpcMatchComplete(total, cur, mapId, mode, winValue, pos, UID, imgHead,
        // nickName, lvl, winRate, fleeRate, teamType, selectHero) of each player, to each, then the room info (its mode for
        // the room panel that the last row opened); the battle starts when both are ready or after MATCH_PICK_SECONDS
        private static void RpcBeginMatchTeam(Peer peer, object[] args)
        {
            RoomCall(peer, (a, old) =>
            {
                int mode = RoomArg.Int(args, 0), winValue;
                int mapId = RoomMaps.MatchMap(mode, out winValue);
                if (mapId == 0)
                {
                    a.Push("RpcNoMatchServer");
                    return;
                }
                Leave(a);
                matchQueue.Add(a);
                matchMode[a] = mode;
                a.Push("RpcBeginMatchTeamBack");
                Account other = matchQueue.Find(x => x != a && matchMode[x] == mode);
                if (other == null)
                {
                    return;
                }
                matchQueue.Remove(a);
                matchQueue.Remove(other);
                Room r = Room.Open(other, Room.PVP, mapId, mode, RoomMaps.WinMode(mapId, mode), winValue, 2);
                r.matched = true;
                r.Add(other, 1);
                r.Add(a, 4);
                foreach (RoomMember to in r.members)
                {
                    for (int i = 0; i < r.members.Count; i++)
                    {
                        RoomMember m = r.members[i];
                        to.account.Push("RpcMatchComplete", r.members.Count, i + 1, mapId, mode, winValue, m.pos, m.Uid.ToString(),
                            m.account.headImg, m.account.nick, m.account.level.ToString(), m.account.WinRate(), m.account.FleeRate(),
                            m.team, m.hero.ToString());
                    }
                    SendRoom(to.account, r, true, false);
                }
                r.matchStart = new Timer(_ =>
                {
                    lock (Room.Lock)
                    {
                        if (Room.Find(r.id) == r && !r.fighting)
                        {
                            Start(r);
                        }
                    }
                }, null, MATCH_PICK_SECONDS * 1000, Timeout.Infinite);
            });
        }

        // an accepted face-to-face fight: a PVP room of the asker and the one who accepted, one against one on the first map
        // offering slaughter, each given the room as on a join; false when the asker has gone
        private static bool FightRoom(Account asker, Peer accepter)
        {
            Peer askerPeer = asker.peer;
            bool opened = false;
            RoomCall(accepter, (b, old) =>
            {
                if (askerPeer == null || !asker.Online)
                {
                    return;
                }
                RoomCall(askerPeer, (a, askerOld) =>
                {
                    int winValue, mode = F2F_MODE;
                    int mapId = RoomMaps.MatchMap(mode, out winValue);
                    Leave(a);
                    Leave(b);
                    Room r = Room.Open(a, Room.PVP, mapId, mode, RoomMaps.WinMode(mapId, mode), winValue, 2);
                    r.Add(a, 1);
                    r.Add(b, 4);
                    SendRoom(a, r, false, true);
                    SendRoom(b, r, false, true);
                    ListChanged(r, 1);
                    opened = true;
                });
            });
            return opened;
        }

        // RpcCancelMatch() -> RpcCancelMatchBack
        private static void RpcCancelMatch(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                matchQueue.Remove(a);
                a.Push("RpcCancelMatchBack");
            });
        }

        // RpcCreateMatchRoom() -> the team to match with, the player alone: RpcMatchRoomUserPush(total, cur, pos, UID,
        // imgHead, nickName, lvl, winRate, fleeRate, roomerUID)
        private static void RpcCreateMatchRoom(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                Leave(a);
                a.Push("RpcMatchRoomUserPush", 1, 1, 1, a.uid.ToString(), a.headImg, a.nick, a.level.ToString(), a.WinRate(),
                    a.FleeRate(), a.uid);
            });
        }

        // RpcExitMatchRoom() -> out of the queue, RpcExitMatchRoomBack(true)
        private static void RpcExitMatchRoom(Peer peer, object[] args)
        {
            RoomCall(peer, (a, r) =>
            {
                matchQueue.Remove(a);
                a.Push("RpcExitMatchRoomBack", true);
            });
        }
    }

    // the arguments of the room calls, read with the type the call has whatever tag they came with
    public static class RoomArg
    {
        public static string Str(object[] args, int i)
        {
            return Arg.Str(args, i);
        }

        public static int Int(object[] args, int i)
        {
            int v;
            return int.TryParse(Str(args, i), out v) ? v : 0;
        }

        public static bool Bool(object[] args, int i)
        {
            return i < args.Length && args[i] is bool ? (bool)args[i] : Str(args, i) == "True";
        }
    }
}
