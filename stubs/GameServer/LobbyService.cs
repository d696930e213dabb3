// Stand-in server: the lobby connection (port 11011). Hall login with the account's data, then the lobby calls.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;

    // one file a part of the lobby (LobbyService*.cs); each static method (Peer, object[]) answers the call of its name
    public static partial class LobbyService
    {
        public static readonly Dictionary<string, Action<Peer, object[]>> Handlers = Collect();

        private static Dictionary<string, Action<Peer, object[]>> Collect()
        {
            Dictionary<string, Action<Peer, object[]>> handlers = new Dictionary<string, Action<Peer, object[]>>();
            foreach (MethodInfo m in typeof(LobbyService).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 2 && ps[0].ParameterType == typeof(Peer) && ps[1].ParameterType == typeof(object[]))
                {
                    handlers[m.Name] = (Action<Peer, object[]>)Delegate.CreateDelegate(typeof(Action<Peer, object[]>), m);
                }
            }
            return handlers;
        }

        private static int online;

        public static int Online
        {
            get { return online; }
        }

        // RpcLoginHall(token, cacheIp)
        private static void RpcLoginHall(Peer peer, object[] args)
        {
            Account account = Account.ByToken(Arg.Str(args, 0));
            if (account == null)
            {
                Program.Log("    unknown token, connection closed");
                peer.Close();
                return;
            }
            if (peer.account == null)
            {
                Interlocked.Increment(ref online);
                peer.Closed += () => Interlocked.Decrement(ref online);
            }
            peer.account = account;
            account.Attach(peer);
            account.Stock();
            int guildId;
            lock (Account.Social)
            {
                guildId = account.guild == null ? 0 : account.guild.id;
            }
            // the 37 arguments of LoginHallAction.RpcLoginHallBack, in its order
            peer.Send("RpcLoginHallBack",
                string.Empty,                       // encryptKey: the lobby is not encrypted
                account.uid,                        // UID
                account.name,                       // nnuid
                account.guideId,
                -1,                                 // bandChatType: BAND_CHAT.NONE
                account.level,
                account.nick,
                string.Empty,                       // equips
                account.MapRows(),                  // maps: the campaign's open maps (none: the client opens its default)
                account.TrapRows(),                 // traps "id,strongLvl:..."
                string.Empty,                       // selectMap: the client's default maps
                string.Empty,                       // userSkill
                account.DungeonOpen(),              // isOpenFb
                0,                                  // starLvl
                string.Empty,                       // gemPageSet
                account.openAvator,                 // "role,flag:..."
                account.selectAvator.ToString(),
                0,                                  // power
                account.WinRate(), account.FleeRate(),
                (long)account.wins, 0L,             // winCnt, pvpScore
                (long)account.kills, (long)account.battles, (long)account.flees, 0L, // killCount, battleCount, fleeCount, MVPCount
                account.selectAvator,               // maxUseRole
                account.exp, 0L, (long)Account.LEVEL_EXP * account.level, // currentExp, curLvlExp, totalExp: the next level's
                string.Empty,                       // title
                guildId,                            // unionId
                string.Empty,                       // cjPoint
                account.matchScore, 0, 0,           // matchScore, matchCnt, matchWinCnt
                account.headImg);                   // headImg
        }

        // RpcLoadHallSucc(): the user's money, then the end of the initial data
        private static void RpcLoadHallSucc(Peer peer, object[] args)
        {
            Account account = peer.account;
            if (account == null)
            {
                return;
            }
            // RpcInitUserCollection(money, rmb, vip "lvl,value,days" or empty, tops: the rank header)
            peer.Send("RpcInitUserCollection", account.money, account.rmb, string.Empty, TopHeader(account));
            // each area's initial data: a static void HallData<Area>(Peer) in its LobbyService<Area>.cs
            foreach (MethodInfo m in typeof(LobbyService).GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
            {
                try
                {
                    if (m.Name.StartsWith("HallData", StringComparison.Ordinal))
                    {
                        m.Invoke(null, new object[] { peer });
                    }
                }
                catch (TargetInvocationException e)
                {
                    Program.Log("    " + m.Name + " failed: " + e.InnerException.Message);
                }
            }
            peer.Send("RpcInitOK");
        }

        // RpcSetNick(nick) -> RpcSetNickBack(error, nick): error true proposes a free nick instead; the first nick opens the
        // starting hero, whose skills come first (RpcOpenSkillPush)
        private static void RpcSetNick(Peer peer, object[] args)
        {
            Account a = peer.account;
            if (a == null)
            {
                return;
            }
            string nick;
            bool first = a.selectAvator == 0;
            bool taken = !a.SetNick(Arg.Str(args, 0), out nick);
            if (!taken && first)
            {
                a.Stock();
                peer.Send("RpcOpenSkillPush", SkillRows(a), false);
            }
            peer.Send("RpcSetNickBack", taken, nick);
        }
    }
}
