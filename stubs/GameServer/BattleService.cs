// Stand-in server: the battle (port base+3). The lobby opens a Battle when a room starts (Open, then Add for each player,
// AddAI for an AI, which a client plays); the client connects with Netbase and the calls below follow the order the
// client's handlers expect. A call is served by the static method of its name, RPC_Xxx(BattlePeer, args) in a partial
// BattleService file, its id listed in Call; its arguments are read as the method's types.
//   RPC_LoadStart(roomId, uid, token)  wrong room, player or token: RPC_LoginFailed(error) to object 0, connection closed;
//                                      else RPC_LoadStart(nick, uid, hero, camp) of each connected fighter to object 1
//   RPC_LoadProgress(pct)              RPC_LoadProgress(uid, pct) to every fighter, object 1
//   RPC_LoginGroup()                   RPC_OnLoginGroupOK(roomId) to object 0; RPC_SyncPlayerCamp and RPC_SyncPlayerRole
//                                      of every fighter in the group to it, and its own to the others; when every fighter
//                                      is in: RPC_LoadDone, RPC_Countdown(3, 2, 1) a second apart, RPC_SyncFightTime, RPC_Start
//   RPC_CheckClock(seconds)            kept as the fighter's clock
//   RPC_SyncChatMessage(uid, text)     RPC_SyncChatMessageClt(its objid, text) to every fighter
//   RPC_GoDead(killer) from the dead   (its first report; killer -1: its beast time ran out) the kill counts for the camp of
//                                      the hero that made it a beast, else of the killer: RPC_OnGoDead(killer, the beast's
//                                      maker or the dead itself, false) to every fighter on the dead one's object (as
//                                      RoleAttribute.RPC_GoDead), RPC_SyncGroupScore("1,red,2,blue"); a PvP camp reaching
//                                      the room's kill target wins (win mode 0), else the dead is relived
//                                      (BattleServiceHeroes.cs)
//   RPC_PVEGameOver(guardHp, crystal, "monster,count;...")  PvE: RPC_SyncPveResult to every fighter
//   RPC_SyncSendExit(objid), or the connection drops: RPC_RemovePlayer(objid) to the others; the battle ends when no
//                                      player is left
// Calls sent with mode Others or All and not served here are relayed, payload unchanged, to the other fighters (All:
// to the sender too); other Server calls are logged and ignored. A PvP battle with a time limit ends when it runs out,
// the camp with the higher score winning. Game over: RPC_GameOver(result 0 win / 1 lose / 2 draw, exp, money, expPer,
// levUpExp, "") to each fighter; the map's prize (mapinfo.xml PrizeExp/PrizeMoney, PvE by difficulty) in full for a
// win, half otherwise, added to the account with what the battle counts toward and told to its lobby session
// (LobbyService.BattleOver); then the server closes the connections and the room is told (FightOver).
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;

    // the ids of the client's Protocol enum (Scripts/Proto/Protocol.cs) that the battle server serves or sends
    public enum Call
    {
        RPC_GoDead = 22, RPC_LoginGroup = 77, RPC_SyncChatMessage = 90, RPC_OnLoginGroupOK = 92, RPC_SyncGroupScore = 93,
        RPC_SyncPveResult = 94, RPC_GameOver = 95, RPC_SyncPlayerCamp = 105, RPC_SyncPlayerRole = 111, RPC_SyncFightTime = 112,
        RPC_SyncChatMessageClt = 113, RPC_SyncSendExit = 115, RPC_RemovePlayer = 116, RPC_LoginFailed = 120,
        RPC_PVEGameOver = 125, RPC_LoadProgress = 126, RPC_Countdown = 127, RPC_Start = 128, RPC_LoadDone = 129,
        RPC_LoadStart = 130, RPC_CheckClock = 135,
        RPC_MA_AutoDead = 14, RPC_OnTriggerCharacterDead = 15, RPC_OnPlayerCarrier = 24, RPC_SyncGetDropInfo = 27,
        RPC_OnPlayerCarrierBack = 41, RPC_OnScenesObjCoolDown = 65, RPC_SellTrap = 75, RPC_StartSpawnMonster = 79,
        RPC_SetATrap = 80, RPC_GetDifficultyMode = 81, RPC_OnTriggerEnter = 83, RPC_OnTriggerExit = 84, RPC_SOC_DoEffect = 85,
        RPC_OnMonsterCross = 88, RPC_SOC_OnDoEffect = 98, RPC_OnDoMonsterCross = 101, RPC_OnSyncOccupyProgress = 102,
        RPC_ResumeHPMP = 103, RPC_SyncFightState = 106, RPC_OnSetATrap = 109, RPC_OnGetDifficultyMode = 110,
        RPC_OnSellTrap = 117, RPC_SyncMonster = 118, RPC_SyncGuardHp = 121, RPC_NoticeSpawnNextWave = 108,
        RPC_AddBackPackItem = 11, RPC_SyncAttribute = 18, RPC_GoLive = 23, RPC_SyncPropUse = 26, RPC_OnGoLive = 36,
        RPC_Relive = 37, RPC_OnRelive = 38, RPC_ResumeMP = 47, RPC_OnWaitDead = 50, RPC_AccontSkillHit = 52,
        RPC_GetSyncAttribute = 54, RPC_DischargeOk = 55, RPC_IncantSkill = 56, RPC_DischargeSkill = 57, RPC_CreatePiece = 58,
        RPC_OnFireDownTarget = 59, RPC_SyncOnHurtHP = 63, RPC_SyncMP = 73, RPC_SelectRace = 78, RPC_ReliveLocalPlayer = 82,
        RPC_SyncDropInfos = 119, RPC_SyncUsePropRlt = 122, RPC_CreateTargetPiece = 132,
        RPC_IncantSkillOk = 140, RPC_OnGoDead = 39, RPC_MonsterGoDead = 107,
        RPC_AddBuff = 12, RPC_DelBuff = 13, RPC_SyncServerWalkSpd = 19,
    }

    // a player of the battle; account null: an AI of the room, played by a client (roleID 0, automaton aiMode + 1)
    public partial class Fighter
    {
        public Battle battle;
        public Account account;
        public int aiMode = -1;
        public int objid, camp, hero;
        public bool roomer, inGroup, left;
        public string skills = string.Empty;
        public int kills, deaths, clock = -1;
        public BattlePeer peer;

        public long Uid
        {
            get { return account != null ? account.uid : 0L; }
        }

        // an AI's load card is named by its objid, so that the client can give it a random nick later
        public string Nick
        {
            get { return account != null ? account.nick : objid.ToString(); }
        }

        public void Send(int obj, Call call, params object[] args)
        {
            BattlePeer p = peer;
            if (p != null)
            {
                p.Send(obj, call, args);
            }
        }
    }

    public partial class Battle
    {
        public long roomId;
        public string token;
        public int mapId, pvpPveFb, gameMode, winMode, winCondition;
        public float leftTime;
        public bool started, over;
        public readonly int[] scores = new int[3];
        public readonly List<Fighter> fighters = new List<Fighter>();
        public Timer timeLimit;

        public bool IsPvp
        {
            get { return pvpPveFb == 1; }
        }

        public Fighter Add(Account account, int camp, int hero, bool roomer, string skills)
        {
            lock (this)
            {
                Fighter f = new Fighter();
                f.battle = this;
                f.account = account;
                f.objid = BattleService.FIRST_OBJID + fighters.Count;
                f.camp = camp;
                f.hero = hero;
                f.roomer = roomer;
                f.skills = skills ?? string.Empty;
                f.inGroup = account == null;
                fighters.Add(f);
                return f;
            }
        }

        public Fighter AddAI(int camp, int hero, int aiMode)
        {
            Fighter f = Add(null, camp, hero, false, string.Empty);
            f.aiMode = aiMode;
            return f;
        }

        public Fighter ByUid(long uid)
        {
            return fighters.Find(f => f.account != null && f.account.uid == uid);
        }

        public void SendAll(int obj, Call call, params object[] args)
        {
            foreach (Fighter f in fighters)
            {
                f.Send(obj, call, args);
            }
        }
    }

    public static partial class BattleService
    {
        public const int FIRST_OBJID = 100, COUNTDOWN = 3;
        private static readonly Dictionary<long, Battle> battles = new Dictionary<long, Battle>();
        private static readonly Dictionary<string, MethodInfo> served = new Dictionary<string, MethodInfo>();
        public static readonly Dictionary<string, Type[]> Signatures = Collect();

        // each static method RPC_Xxx(BattlePeer, args...) serves the call of its name, its arguments read as its types
        private static Dictionary<string, Type[]> Collect()
        {
            Dictionary<string, Type[]> signatures = new Dictionary<string, Type[]>();
            foreach (MethodInfo m in typeof(BattleService).GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name.StartsWith("RPC_", StringComparison.Ordinal) && ps.Length > 0 && ps[0].ParameterType == typeof(BattlePeer))
                {
                    served[m.Name] = m;
                    signatures[m.Name] = Array.ConvertAll(ps, p => p.ParameterType)[1..];
                }
            }
            return signatures;
        }

        public static void Serve(BattlePeer peer, string name, object[] args)
        {
            object[] all = new object[args.Length + 1];
            all[0] = peer;
            args.CopyTo(all, 1);
            served[name].Invoke(null, all);
        }

        /// <summary>Opens the battle of a room that starts; the lobby adds its fighters and gives the token to the clients.</summary>
        public static Battle Open(long roomId, int mapId, int pvpPveFb, int gameMode, int winMode, int winCondition)
        {
            Battle b = new Battle();
            b.roomId = roomId;
            b.token = Guid.NewGuid().ToString("N");
            b.mapId = mapId;
            b.pvpPveFb = pvpPveFb;
            b.gameMode = gameMode;
            b.winMode = winMode;
            b.winCondition = winCondition;
            b.leftTime = pvpPveFb == 1 && winMode == 1 ? winCondition * 60f : MapTable.Overtime(mapId);
            lock (battles)
            {
                battles[roomId] = b;
            }
            return b;
        }

        public static Battle Find(long roomId)
        {
            Battle b;
            lock (battles)
            {
                battles.TryGetValue(roomId, out b);
            }
            return b;
        }

        // RPC_LoadStart(roomId, uid, token) from Loading, object 0
        private static void RPC_LoadStart(BattlePeer peer, long roomId, long uid, string token)
        {
            Battle b = Find(roomId);
            Fighter me = b == null ? null : b.ByUid(uid);
            string error = b == null || b.over ? "BATTLE_NOT_FOUND" : me == null ? "BATTLE_NOT_IN_ROOM" : token != b.token ? "BATTLE_TOKEN_ERROR" : null;
            if (error != null)
            {
                peer.Send(0, Call.RPC_LoginFailed, error);
                peer.Close();
                return;
            }
            lock (b)
            {
                if (me.peer != null)
                {
                    me.peer.fighter = null;
                    me.peer.Close();
                }
                me.peer = peer;
                me.left = false;
                peer.fighter = me;
                foreach (Fighter f in b.fighters)
                {
                    if (f.peer != null || f.account == null)
                    {
                        me.Send(1, Call.RPC_LoadStart, f.Nick, f.Uid, f.hero, f.camp);
                        if (f != me)
                        {
                            f.Send(1, Call.RPC_LoadStart, me.Nick, me.Uid, me.hero, me.camp);
                        }
                    }
                }
            }
        }

        // RPC_LoadProgress(pct) from LoadingSceneAndRole
        private static void RPC_LoadProgress(BattlePeer peer, int pct)
        {
            Fighter me = peer.fighter;
            if (me != null)
            {
                me.battle.SendAll(1, Call.RPC_LoadProgress, me.Uid, pct);
            }
        }

        // RPC_LoginGroup() from SpawnPlayerInGroup once the map is up
        private static void RPC_LoginGroup(BattlePeer peer)
        {
            Fighter me = peer.fighter;
            if (me == null)
            {
                return;
            }
            Battle b = me.battle;
            lock (b)
            {
                me.inGroup = true;
                me.Send(0, Call.RPC_OnLoginGroupOK, (int)b.roomId);
                List<Fighter> group = b.fighters.FindAll(f => f.inGroup);
                foreach (Fighter f in group)
                {
                    SyncCamp(me, f);
                    if (f != me)
                    {
                        SyncCamp(f, me);
                    }
                }
                foreach (Fighter f in group)
                {
                    SyncRole(me, f);
                    if (f != me)
                    {
                        SyncRole(f, me);
                    }
                }
                Ready(b);
            }
        }

        // the fight begins once every fighter is in the group (or has left)
        private static void Ready(Battle b)
        {
            if (!b.started && !b.over && b.fighters.Exists(f => f.inGroup && f.account != null) && b.fighters.TrueForAll(f => f.inGroup || f.left))
            {
                b.started = true;
                new Thread(() => Begin(b)) { IsBackground = true }.Start();
            }
        }

        // RPC_SyncPlayerCamp(roleID, objid, camp, equips, isRoomer, battle items, traps, pvpPveFb, gameMode, winMode,
        // winCondition, leftTime, skills): the fighter's loadout from the lobby (an AI's: none): its hero's worn pieces and
        // battle items, its traps, the levels of its suite's skills
        private static void SyncCamp(Fighter to, Fighter f)
        {
            Battle b = f.battle;
            string equips = string.Empty, items = string.Empty, traps = string.Empty;
            if (f.account != null)
            {
                lock (f.account)
                {
                    equips = f.account.BattleEquips(f.hero);
                    items = f.account.BattleItems(f.hero);
                    traps = f.account.TrapRows();
                }
            }
            to.Send(1, Call.RPC_SyncPlayerCamp, f.Uid, f.objid, f.camp, equips, f.roomer, items, traps,
                b.pvpPveFb, b.gameMode, b.winMode, b.winCondition, b.leftTime, f.skills);
        }

        // the spawn point: each camp on its own side, fighters side by side
        private static void SyncRole(Fighter to, Fighter f)
        {
            int seat = f.battle.fighters.FindAll(o => o.camp == f.camp).IndexOf(f);
            Vec3 at = new Vec3(2f * seat, 0f, f.camp == 2 ? 10f : -10f);
            to.Send(1, Call.RPC_SyncPlayerRole, f.objid, f.Nick, at, 0, f.hero, f.kills, 0, 0, f.deaths, 0, 0,
                f.account != null ? f.account.level : 1, f.account != null ? (int)f.account.exp : 0, 0, f.aiMode + 1);
        }

        private static void Begin(Battle b)
        {
            b.SendAll(1, Call.RPC_LoadDone);
            for (int n = COUNTDOWN; n > 0 && !b.over; n--)
            {
                b.SendAll(1, Call.RPC_Countdown, n);
                Thread.Sleep(1000);
            }
            lock (b)
            {
                if (b.over)
                {
                    return;
                }
                b.SendAll(1, Call.RPC_SyncFightTime, b.leftTime);
                b.SendAll(1, Call.RPC_Start);
                if (b.IsPvp && b.leftTime > 0)
                {
                    b.timeLimit = new Timer(_ => GameOver(b, Leader(b)), null, (int)(b.leftTime * 1000), Timeout.Infinite);
                }
            }
        }

        // RPC_CheckClock(seconds since RPC_Start)
        private static void RPC_CheckClock(BattlePeer peer, int seconds)
        {
            if (peer.fighter != null)
            {
                peer.fighter.clock = seconds;
            }
        }

        // RPC_SyncChatMessage(uid, text) from SpawnPlayerInGroup.SengChatMessage, the battle chat
        private static void RPC_SyncChatMessage(BattlePeer peer, long uid, string text)
        {
            Fighter me = peer.fighter;
            if (me != null && text.Length > 0)
            {
                me.battle.SendAll(1, Call.RPC_SyncChatMessageClt, me.objid, text);
            }
        }

        // RPC_GoDead(killer objid) from the dead fighter's hero (an AI's comes from the client that plays it)
        private static void RPC_GoDead(BattlePeer peer, int killer)
        {
            Battle b = peer.fighter == null ? null : peer.fighter.battle;
            Fighter dead = b == null ? null : b.fighters.Find(f => f.objid == peer.objid);
            if (dead == null || !b.started || b.over)
            {
                return;
            }
            int win = 0;
            lock (b)
            {
                int maker;
                if (!Dies(dead, out maker))
                {
                    return;
                }
                dead.deaths++;
                Fighter k = b.fighters.Find(f => f.objid == (maker != dead.objid ? maker : killer));
                if (k != null && k.camp != dead.camp)
                {
                    k.kills++;
                    b.scores[k.camp]++;
                }
                b.SendAll(dead.objid, Call.RPC_OnGoDead, killer, maker, false);
                b.SendAll(1, Call.RPC_SyncGroupScore, "1," + b.scores[1] + ",2," + b.scores[2]);
                if (b.IsPvp && b.winMode == 0 && k != null && b.scores[k.camp] >= b.winCondition)
                {
                    win = k.camp;
                }
            }
            if (win > 0)
            {
                GameOver(b, win);
            }
            else
            {
                Relive(dead, peer);
            }
        }

        // RPC_PVEGameOver(guard hp, crystal, killed monsters "prefabId,count;...") from SpawnPlayerInGroup.SendGameOver
        private static void RPC_PVEGameOver(BattlePeer peer, int guardHp, int crystal, string killed)
        {
            Fighter me = peer.fighter;
            if (me == null || me.battle.IsPvp)
            {
                return;
            }
            int monsters = 0;
            foreach (string pair in killed.Split(';'))
            {
                int n;
                string[] kv = pair.Split(',');
                if (kv.Length == 2 && int.TryParse(kv[1], out n))
                {
                    monsters += n;
                }
            }
            PveOver(me.battle, me, guardHp, monsters);
        }

        // the end of a PvE battle, won with the crystal standing: RPC_SyncPveResult to every fighter, the monsters killed
        // counting as me's kills
        private static void PveOver(Battle b, Fighter me, int guardHp, int monsters)
        {
            bool won = guardHp > 0;
            float star = won ? Math.Clamp((float)Math.Ceiling(guardHp * 3 / 100f), 1f, 3f) : 0f;
            lock (b)
            {
                if (b.over)
                {
                    return;
                }
                End(b);
                me.kills += monsters;                   // the monsters count as the reporting fighter's kills
                foreach (Fighter f in b.fighters.FindAll(o => o.account != null))
                {
                    int exp, money, levUpExp;
                    float expPer = Reward(f, won, (int)star, out exp, out money, out levUpExp);
                    f.Send(1, Call.RPC_SyncPveResult, won ? 0 : 1, exp, money, monsters, f == me ? monsters : 0, f.deaths, 0, 0,
                        guardHp, expPer, levUpExp, monsters, star, b.mapId, b.gameMode, string.Empty);
                }
                CloseAll(b);
            }
        }

        /// <summary>Ends a PvP battle: camp winCamp wins (0: a draw).</summary>
        public static void GameOver(Battle b, int winCamp)
        {
            lock (b)
            {
                if (b.over)
                {
                    return;
                }
                End(b);
                foreach (Fighter f in b.fighters.FindAll(o => o.account != null))
                {
                    int exp, money, levUpExp;
                    float expPer = Reward(f, f.camp == winCamp, 0, out exp, out money, out levUpExp);
                    f.Send(1, Call.RPC_GameOver, winCamp == 0 ? 2 : f.camp == winCamp ? 0 : 1, exp, money, expPer, levUpExp, string.Empty);
                }
                CloseAll(b);
            }
        }

        // the camp ahead on score, 0 when level
        private static int Leader(Battle b)
        {
            return b.scores[1] == b.scores[2] ? 0 : b.scores[1] > b.scores[2] ? 1 : 2;
        }

        // the battle is over: its room is back in the lobby (told on another thread, the lobby taking its own lock)
        private static void End(Battle b)
        {
            b.over = true;
            if (b.timeLimit != null)
            {
                b.timeLimit.Dispose();
            }
            ThreadPool.QueueUserWorkItem(_ => LobbyService.FightOver(b.roomId));
        }

        // after the results: the connections close, which the client expects after a game over
        private static void CloseAll(Battle b)
        {
            foreach (Fighter f in b.fighters)
            {
                if (f.peer != null)
                {
                    f.peer.Close();
                }
            }
        }

        private static float Reward(Fighter f, bool won, int star, out int exp, out int money, out int levUpExp)
        {
            Battle b = f.battle;
            int level = b.IsPvp ? 0 : Math.Clamp(b.gameMode, 0, 2);
            float share = won ? 1f : 0.5f;
            exp = (int)(MapTable.Prize(b.mapId, "PrizeExp", level) * share);
            money = (int)(MapTable.Prize(b.mapId, "PrizeMoney", level) * share);
            // the prize, the record, tasks, activity, achievements and campaign maps it counts toward, told to the lobby
            levUpExp = LobbyService.BattleOver(f, won, star, exp, money);
            return share;
        }

        // RPC_SyncSendExit(objid): the fighter leaves the battle (its client closes the connection next)
        private static void RPC_SyncSendExit(BattlePeer peer, int objid)
        {
            Disconnected(peer);
        }

        public static void Disconnected(BattlePeer peer)
        {
            Fighter me = peer.fighter;
            if (me == null)
            {
                return;
            }
            Battle b = me.battle;
            lock (b)
            {
                peer.fighter = null;
                me.peer = null;
                me.inGroup = false;
                me.left = true;
                if (!b.over)
                {
                    b.SendAll(1, Call.RPC_RemovePlayer, me.objid);
                }
                if (b.fighters.TrueForAll(f => f.account == null || f.left))
                {
                    if (!b.over)
                    {
                        End(b);
                    }
                    lock (battles)
                    {
                        battles.Remove(b.roomId);
                    }
                }
                Ready(b);
            }
        }

        public static void Relay(BattlePeer from, byte[] payload, bool toSender)
        {
            Fighter me = from.fighter;
            Battle b = me == null ? null : me.battle;
            if (b == null)
            {
                return;
            }
            foreach (Fighter f in b.fighters)
            {
                if (f.peer != null && (toSender || f.peer != from))
                {
                    f.peer.SendPayload(payload);
                }
            }
        }
    }
}

namespace GameServer
{
    using System;
    using System.IO;
    using System.Xml.Linq;

    // the map table the client reads too (Resources/Config/GUI/mapinfo.xml): prizes and time limits by map id
    public static class MapTable
    {
        private static XElement maps;

        public static int Prize(int mapId, string field, int level)
        {
            string[] values = Field(mapId, field, "0").Split(',');
            int v;
            return int.TryParse(values[Math.Min(level, values.Length - 1)], out v) ? v : 0;
        }

        public static float Overtime(int mapId)
        {
            float v;
            return float.TryParse(Field(mapId, "Overtime", "0"), out v) ? v : 0f;
        }

        private static string Field(int mapId, string field, string none)
        {
            if (maps == null)
            {
                maps = XElement.Load(Locate("mapinfo.xml"));
            }
            foreach (XElement map in maps.Elements("map"))
            {
                if ((string)map.Element("Id") == mapId.ToString())
                {
                    return (string)map.Element(field) ?? none;
                }
            }
            return none;
        }

        // beside the program (as the game's data is copied), or under src/ above it or above the working folder
        public static string Locate(string name)
        {
            string rel = Path.Combine("Resources", "Config", "GUI", name);
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    foreach (string path in new[] { Path.Combine(d.FullName, rel), Path.Combine(d.FullName, "src", rel) })
                    {
                        if (File.Exists(path))
                        {
                            return path;
                        }
                    }
                }
            }
            throw new FileNotFoundException(rel);
        }
    }
}
