// Stand-in server: guilds ("teams"): create, show, bulletin, invite and join, kick, appoint, change captain, disband
// (a member who is not the captain quits). Posts: 0 member, 1 officer, 512 captain.
namespace GameServer
{
    using System.Collections.Generic;

    public class Guild
    {
        public const int MEMBER = 0;
        public const int OFFICER = 1;
        public const int CAPTAIN = 512;

        public int id;
        public string name;
        public int type;
        public int score;
        public string bulletin = string.Empty;
        public readonly List<Account> members = new List<Account>();
        public readonly List<Account> invited = new List<Account>();

        public Account Captain
        {
            get { return members.Find(m => m.post == CAPTAIN); }
        }

        // "nick,lv,battlePoint,post,outDay,state"
        public static string MemberRow(Account m)
        {
            int outDay = m.Online ? 0 : (int)(System.DateTime.Now - m.offSince).TotalDays;
            return string.Join(",", m.nick, m.level, 0, m.post, outDay, m.Online ? 1 : 0);
        }

        public void PushAll(string call, params object[] args)
        {
            foreach (Account m in members)
            {
                m.Push(call, args);
            }
        }
    }

    public static partial class LobbyService
    {
        private const int GUILD_NAME_MAX = 7;
        private const int BULLETIN_MAX = 100;
        // RPCOnCreateGuild(0, error): 1 already in a guild, 2 bad name, 3 name taken
        private const int GUILD_ERR_MEMBER = 1;
        private const int GUILD_ERR_NAME = 2;
        private const int GUILD_ERR_TAKEN = 3;

        private static readonly List<Guild> guilds = new List<Guild>();
        private static int lastGuildId;

        // RPCGetGuildInfo() -> RPCOnGetGuildInfo(name, type, members, score, bulletin, state), or RPCOnGetGuildList(
        // "name,type,captainId,captainNick,score,memNum;...") for a player in no guild
        private static void RPCGetGuildInfo(Peer peer, object[] args)
        {
            Account me = peer.account;
            if (me == null)
            {
                return;
            }
            lock (Account.Social)
            {
                if (me.guild != null)
                {
                    SendGuildInfo(me);
                    return;
                }
                List<string> rows = new List<string>();
                foreach (Guild g in guilds)
                {
                    rows.Add(string.Join(",", g.name, g.type, g.Captain.uid, g.Captain.nick, g.score, g.members.Count));
                }
                peer.Send("RPCOnGetGuildList", string.Join(";", rows));
            }
        }

        // RPCCreateGuild(name) -> RPCOnCreateGuild(guildId, type), then the new guild's info
        private static void RPCCreateGuild(Peer peer, object[] args)
        {
            Account me = peer.account;
            string name = Arg.Str(args, 0).Trim();
            if (me == null)
            {
                return;
            }
            lock (Account.Social)
            {
                int error = me.guild != null ? GUILD_ERR_MEMBER
                    : name.Length == 0 || name.Length > GUILD_NAME_MAX ? GUILD_ERR_NAME
                    : guilds.Exists(g => g.name == name) ? GUILD_ERR_TAKEN : 0;
                if (error != 0)
                {
                    peer.Send("RPCOnCreateGuild", 0, error);
                    return;
                }
                Guild guild = new Guild();
                guild.id = ++lastGuildId;
                guild.name = name;
                guilds.Add(guild);
                Join(guild, me, Guild.CAPTAIN);
                peer.Send("RPCOnCreateGuild", guild.id, guild.type);
                SendGuildInfo(me);
            }
        }

        // RPCPublishBulletin(text) -> RPCOnPublishBulletin(ok, bulletin) to the members; the captain's to publish
        private static void RPCPublishBulletin(Peer peer, object[] args)
        {
            Account me = peer.account;
            string text = Arg.Str(args, 0);
            lock (Account.Social)
            {
                if (me == null || me.guild == null)
                {
                    return;
                }
                if (me.post != Guild.CAPTAIN || text.Length == 0 || text.Length > BULLETIN_MAX)
                {
                    peer.Send("RPCOnPublishBulletin", false, me.guild.bulletin);
                    return;
                }
                me.guild.bulletin = text;
                me.guild.PushAll("RPCOnPublishBulletin", true, text);
            }
        }

        // RPCDisbandGuild(): the captain disbands (RPCOnDisbandGuild(true) to all); a member quits (RPCOnDisbandGuild(true)
        // to him, his leaving to the others as RPCOnKickOutGuildMemberRet(nick, true))
        private static void RPCDisbandGuild(Peer peer, object[] args)
        {
            Account me = peer.account;
            lock (Account.Social)
            {
                if (me == null || me.guild == null)
                {
                    peer.Send("RPCOnDisbandGuild", false);
                    return;
                }
                Guild guild = me.guild;
                if (me.post == Guild.CAPTAIN)
                {
                    guild.PushAll("RPCOnDisbandGuild", true);
                    foreach (Account m in guild.members)
                    {
                        m.guild = null;
                        m.post = Guild.MEMBER;
                    }
                    guilds.Remove(guild);
                    return;
                }
                Leave(guild, me);
                peer.Send("RPCOnDisbandGuild", true);
                guild.PushAll("RPCOnKickOutGuildMemberRet", me.nick, true);
            }
        }

        // RPCInviteJoinGuild(nick): a captain or officer invites a player in no guild -> RPCInviteUJoinGuild(uid, nick)
        private static void RPCInviteJoinGuild(Peer peer, object[] args)
        {
            Account me = peer.account;
            Account other = Account.ByNick(Arg.Str(args, 0));
            lock (Account.Social)
            {
                if (me == null || me.guild == null || me.post == Guild.MEMBER || other == null || other.guild != null)
                {
                    return;
                }
                if (!me.guild.invited.Contains(other))
                {
                    me.guild.invited.Add(other);
                }
            }
            other.Push("RPCInviteUJoinGuild", me.uid, me.nick);
        }

        // RPCInviteUJoinGuildRet(inviterUid): the invited player joins the inviter's guild ->
        // RPCOnAddGuildMemberRet(row, true) to the members, the guild's info to him
        private static void RPCInviteUJoinGuildRet(Peer peer, object[] args)
        {
            Account me = peer.account;
            string inviter = Arg.Str(args, 0);
            lock (Account.Social)
            {
                Guild guild = guilds.Find(g => g.invited.Contains(me) && g.members.Exists(m => m.uid.ToString() == inviter));
                if (me == null || me.guild != null || guild == null)
                {
                    return;
                }
                guild.invited.Remove(me);
                guild.PushAll("RPCOnAddGuildMemberRet", Guild.MemberRow(me), true);
                Join(guild, me, Guild.MEMBER);
                SendGuildInfo(me);
            }
        }

        // RPCKickOutGuildMember(nick): by a higher post -> RPCOnKickOutGuildMemberRet(nick, ok) to the members and him
        private static void RPCKickOutGuildMember(Peer peer, object[] args)
        {
            Account me = peer.account;
            string nick = Arg.Str(args, 0);
            lock (Account.Social)
            {
                Account other = Member(me, nick);
                if (other == null || other.post >= me.post)
                {
                    peer.Send("RPCOnKickOutGuildMemberRet", nick, false);
                    return;
                }
                me.guild.PushAll("RPCOnKickOutGuildMemberRet", nick, true);
                Leave(me.guild, other);
            }
        }

        // RPCAppointPost(nick, post): the captain makes a member officer (1) or member (0) -> RPCOnAppointPostRet
        private static void RPCAppointPost(Peer peer, object[] args)
        {
            Account me = peer.account;
            string nick = Arg.Str(args, 0);
            int post = SocialArgs.Int(args, 1);
            lock (Account.Social)
            {
                Account other = Member(me, nick);
                if (other == null || me.post != Guild.CAPTAIN || other == me || (post != Guild.MEMBER && post != Guild.OFFICER))
                {
                    peer.Send("RPCOnAppointPostRet", false, nick, post);
                    return;
                }
                other.post = post;
                me.guild.PushAll("RPCOnAppointPostRet", true, nick, post);
            }
        }

        // RPCChangeCaptain(nick): the captain hands over -> RPCOnChangeCaptainRet(ok, nick)
        private static void RPCChangeCaptain(Peer peer, object[] args)
        {
            Account me = peer.account;
            string nick = Arg.Str(args, 0);
            lock (Account.Social)
            {
                Account other = Member(me, nick);
                if (other == null || other == me || me.post != Guild.CAPTAIN)
                {
                    peer.Send("RPCOnChangeCaptainRet", false, nick);
                    return;
                }
                me.post = Guild.MEMBER;
                other.post = Guild.CAPTAIN;
                me.guild.PushAll("RPCOnChangeCaptainRet", true, nick);
            }
        }

        // the guild member of that nick in the caller's guild
        private static Account Member(Account me, string nick)
        {
            if (me == null || me.guild == null)
            {
                return null;
            }
            return me.guild.members.Find(m => m.nick == nick);
        }

        private static void Join(Guild guild, Account a, int post)
        {
            guild.members.Add(a);
            a.guild = guild;
            a.post = post;
        }

        private static void Leave(Guild guild, Account a)
        {
            guild.members.Remove(a);
            a.guild = null;
            a.post = Guild.MEMBER;
        }

        private static void SendGuildInfo(Account a)
        {
            Guild g = a.guild;
            List<string> rows = new List<string>();
            foreach (Account m in g.members)
            {
                rows.Add(Guild.MemberRow(m));
            }
            a.Push("RPCOnGetGuildInfo", g.name, g.type, string.Join(";", rows), g.score, g.bulletin, 0);
        }
    }
}
