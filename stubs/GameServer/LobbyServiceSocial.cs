// Stand-in server: the session and social lobby calls: heartbeat, guide and settings saved (given back after hall login,
// RpcPushGameSetting), the player's attributes, friends (asked or added at once as the other player's settings say),
// face-to-face fight requests (an accepted one puts both in a room), a player's detail and the match-score leaderboard.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public static partial class LobbyService
    {
        private const int ADD_FRIEND = 1;
        private const int SETTING_ADD_FRIEND = 5;
        private const int F2F_REFUSE = 1, F2F_ACCEPT = 2;
        private const int TOP_MATCH_SCORE = 1;
        private const int TOP_PAGE_SIZE = 100;

        private static readonly Dictionary<int, Account[]> friendRequests = new Dictionary<int, Account[]>();
        private static readonly Dictionary<int, Account[]> fightRequests = new Dictionary<int, Account[]>();
        private static int lastRequest;

        // "h": the client's heartbeat, every 20 s while it is online
        private static void h(Peer peer, object[] args)
        {
            if (peer.account != null)
            {
                Interlocked.Increment(ref peer.account.heartbeats);
            }
        }

        // RpcGameGuideComplete(guideId): the guide bits the client has done
        private static void RpcGameGuideComplete(Peer peer, object[] args)
        {
            if (peer.account != null)
            {
                peer.account.guideId = SocialArgs.Int(args, 0);
            }
        }

        // RpcGameSetting(setting): kept for the client's next start
        private static void RpcGameSetting(Peer peer, object[] args)
        {
            if (peer.account != null)
            {
                peer.account.setting = Arg.Str(args, 0);
            }
        }

        // after hall login: the settings string the client saved, RpcPushGameSetting(setting)
        private static void HallDataSocial(Peer peer)
        {
            peer.Send("RpcPushGameSetting", peer.account.setting);
        }

        // RpcUserAttributeInfo(userID) -> RpcUserAttributeInfoBack: the player's own attributes (empty equips: the
        // client's branch for its own data)
        private static void RpcUserAttributeInfo(Peer peer, object[] args)
        {
            Account a = peer.account;
            string id = Arg.Str(args, 0);
            if (a == null || (id.Length > 0 && id != a.uid.ToString()))
            {
                return;
            }
            peer.Send("RpcUserAttributeInfoBack", a.nick, a.level, string.Empty, 0, a.WinRate(), (long)a.wins, 0L,
                a.guild == null ? string.Empty : a.guild.name, a.selectAvator, a.exp, 0L, (long)Account.LEVEL_EXP * a.level,
                string.Empty, a.openAvator, a.selectAvator.ToString(), string.Empty, string.Empty, true);
        }

        // RpcGetFriendList() -> RpcPushFriend(rows)
        private static void RpcGetFriendList(Peer peer, object[] args)
        {
            Account me = peer.account;
            if (me == null)
            {
                return;
            }
            List<string> rows = new List<string>();
            lock (Account.Social)
            {
                foreach (Account f in me.friends)
                {
                    rows.Add(FriendRow(f));
                }
            }
            peer.Send("RpcPushFriend", string.Join(";", rows));
        }

        // RpcAddFriendOrBlack(type, nick): a friend whose settings let anyone add him is added at once, else asked
        // with RpcFriendReq(nick, idx)
        private static void RpcAddFriendOrBlack(Peer peer, object[] args)
        {
            Account me = peer.account;
            Account other = Account.ByNick(Arg.Str(args, 1));
            if (me == null || other == null || other == me || SocialArgs.Int(args, 0) != ADD_FRIEND)
            {
                return;
            }
            int idx;
            lock (Account.Social)
            {
                if (me.friends.Contains(other))
                {
                    return;
                }
                if (other.SettingOn(SETTING_ADD_FRIEND, true))
                {
                    MakeFriends(me, other);
                    return;
                }
                idx = ++lastRequest;
                friendRequests[idx] = new Account[] { me, other };
            }
            other.Push("RpcFriendReq", me.nick, idx);
        }

        // RpcFriendReqList(idx, accept): the asked player's answer
        private static void RpcFriendReqList(Peer peer, object[] args)
        {
            int idx = SocialArgs.Int(args, 0);
            lock (Account.Social)
            {
                Account[] req;
                if (!friendRequests.TryGetValue(idx, out req) || req[1] != peer.account)
                {
                    return;
                }
                friendRequests.Remove(idx);
                if (SocialArgs.Bool(args, 1) && !req[0].friends.Contains(req[1]))
                {
                    MakeFriends(req[0], req[1]);
                }
            }
        }

        // RpcDeleteFriend(nick) -> RpcDeleteFriendBack(nick) to both
        private static void RpcDeleteFriend(Peer peer, object[] args)
        {
            Account me = peer.account;
            Account other = Account.ByNick(Arg.Str(args, 0));
            if (me == null || other == null)
            {
                return;
            }
            lock (Account.Social)
            {
                if (!me.friends.Remove(other))
                {
                    return;
                }
                other.friends.Remove(me);
            }
            me.Push("RpcDeleteFriendBack", other.nick);
            other.Push("RpcDeleteFriendBack", me.nick);
        }

        // RpcF2FFight(nick): RpcF2FFightBack(error, nick, 0) to the asker, RpcF2FFightBack("", asker, reqId) to the
        // other player
        private static void RpcF2FFight(Peer peer, object[] args)
        {
            Account me = peer.account;
            string nick = Arg.Str(args, 0);
            Account other = Account.ByNick(nick);
            if (me == null)
            {
                return;
            }
            if (other == null || other == me || !other.Online)
            {
                peer.Send("RpcF2FFightBack", "FRIEND_OFFLINE", nick, 0);
                return;
            }
            int reqId;
            lock (Account.Social)
            {
                reqId = ++lastRequest;
                fightRequests[reqId] = new Account[] { me, other };
            }
            peer.Send("RpcF2FFightBack", string.Empty, other.nick, 0);
            other.Push("RpcF2FFightBack", string.Empty, me.nick, reqId);
        }

        // RpcF2FFightResp(answer, reqId): a refusal goes back to the asker as RpcF2FFightRespBack("", nick); an accepted
        // fight opens a room of both (the rooms' FightRoom), or tells the one who accepted that the asker is gone
        private static void RpcF2FFightResp(Peer peer, object[] args)
        {
            Account[] req;
            lock (Account.Social)
            {
                int reqId = SocialArgs.Int(args, 1);
                if (!fightRequests.TryGetValue(reqId, out req) || req[1] != peer.account)
                {
                    return;
                }
                fightRequests.Remove(reqId);
            }
            if (SocialArgs.Int(args, 0) == F2F_REFUSE)
            {
                req[0].Push("RpcF2FFightRespBack", string.Empty, req[1].nick);
            }
            else if (SocialArgs.Int(args, 0) == F2F_ACCEPT && !FightRoom(req[0], peer))
            {
                peer.Send("RpcF2FFightRespBack", "FRIEND_OFFLINE", req[0].nick);
            }
        }

        // RpcViewDetail(nick, fromTop) -> RpcViewDetailBack("nick,lvl,mvp,kill,assist,dead,count,winRate,fleeRate,head") of
        // the account's record (the battles count no MVP and no assists)
        private static void RpcViewDetail(Peer peer, object[] args)
        {
            Account other = Account.ByNick(Arg.Str(args, 0));
            if (peer.account == null || other == null)
            {
                return;
            }
            peer.Send("RpcViewDetailBack", string.Join(",", other.nick, other.level, 0, other.kills, 0, other.deaths, other.battles,
                other.WinRate(), other.FleeRate(), other.headImg));
        }

        // RpcGetTopData(type, page) -> RpcGetTopDataBack(type, page, rows in all, "nick,lvl,score,rankOld,rankNew;...")
        private static void RpcGetTopData(Peer peer, object[] args)
        {
            int type = SocialArgs.Int(args, 0);
            int page = Math.Max(1, SocialArgs.Int(args, 1));
            List<Account> ranked = Ranked();
            if (type != TOP_MATCH_SCORE)
            {
                ranked.Clear();
            }
            List<string> rows = new List<string>();
            lock (Account.Social)
            {
                for (int i = 0; i < ranked.Count; i++)
                {
                    Account a = ranked[i];
                    int rank = i + 1;
                    if (i >= (page - 1) * TOP_PAGE_SIZE && i < page * TOP_PAGE_SIZE)
                    {
                        rows.Add(string.Join(",", a.nick, a.level, a.matchScore, a.lastRank == 0 ? rank : a.lastRank, rank));
                    }
                    a.lastRank = rank;
                }
            }
            peer.Send("RpcGetTopDataBack", type, page, ranked.Count, string.Join(";", rows));
        }

        // the match-score ranking: the accounts with a nick, the higher score first (the older account on a tie)
        private static List<Account> Ranked()
        {
            List<Account> ranked = Account.All().FindAll(a => !string.IsNullOrEmpty(a.nick));
            ranked.Sort((x, y) => x.matchScore != y.matchScore ? y.matchScore.CompareTo(x.matchScore) : x.uid.CompareTo(y.uid));
            return ranked;
        }

        // the player's own rank header "userLvl,rankData,rankOld,rankNew", ranked as RpcGetTopData ranks (0: unranked)
        private static string TopHeader(Account a)
        {
            int rank = Ranked().IndexOf(a) + 1;
            lock (Account.Social)
            {
                return string.Join(",", a.level, a.matchScore, a.lastRank == 0 ? rank : a.lastRank, rank);
            }
        }

        private static void MakeFriends(Account a, Account b)
        {
            a.friends.Add(b);
            b.friends.Add(a);
            a.Push("RpcPushFriend", FriendRow(b));
            b.Push("RpcPushFriend", FriendRow(a));
        }

        // "online,nick,lvl,offMillis,head"
        private static string FriendRow(Account f)
        {
            long off = f.Online ? 0L : (long)(DateTime.Now - f.offSince).TotalMilliseconds;
            return string.Join(",", f.Online ? "true" : "false", f.nick, f.level, off, f.headImg);
        }
    }

    // the int and bool arguments of the social calls, whatever tag they came with
    public static class SocialArgs
    {
        public static int Int(object[] args, int i)
        {
            int v;
            return int.TryParse(Arg.Str(args, i), out v) ? v : 0;
        }

        public static bool Bool(object[] args, int i)
        {
            string s = Arg.Str(args, i);
            return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
