// Stand-in server: chat (world to every other online player, guild to the other members, private to the named
// player) and the GM commands typed into chat, which set the player's money, diamonds or match score and push it.
namespace GameServer
{
    using System.Collections.Generic;

    public static partial class LobbyService
    {
        private const int CHAT_ALL = 1;
        private const int CHAT_UNION = 2;
        private const int CHAT_PRIVATE = 3;

        // RpcChat(type, name, content): name is the sender's nick, or the receiver's for a private chat
        // -> RpcChatBack(senderNick, content, type) to the receivers
        private static void RpcChat(Peer peer, object[] args)
        {
            Account me = peer.account;
            int type = SocialArgs.Int(args, 0);
            string content = Arg.Str(args, 2);
            if (me == null || content.Length == 0)
            {
                return;
            }
            List<Account> to = new List<Account>();
            if (type == CHAT_ALL)
            {
                to = Account.All();
            }
            else if (type == CHAT_UNION)
            {
                lock (Account.Social)
                {
                    if (me.guild != null)
                    {
                        to.AddRange(me.guild.members);
                    }
                }
            }
            else if (type == CHAT_PRIVATE)
            {
                Account other = Account.ByNick(Arg.Str(args, 1));
                if (other != null)
                {
                    to.Add(other);
                }
            }
            foreach (Account a in to)
            {
                if (a != me)
                {
                    a.Push("RpcChatBack", me.nick, content, type);
                }
            }
        }

        // RpcGMCommond(command, value): "money", "rmb" -> RpcNotifyPersonInfo; "score" (match score) -> RpcNotifyRoleExp
        private static void RpcGMCommond(Peer peer, object[] args)
        {
            Account a = peer.account;
            if (a == null)
            {
                return;
            }
            int value = SocialArgs.Int(args, 1);
            switch (Arg.Str(args, 0))
            {
                case "money":
                    a.money = value;
                    break;
                case "rmb":
                    a.rmb = value;
                    break;
                case "score":
                    a.matchScore = value;
                    SendRoleExp(peer, a);
                    return;
                default:
                    Program.Log("    unknown GM command");
                    return;
            }
            string guildName;
            int post;
            lock (Account.Social)
            {
                guildName = a.guild == null ? string.Empty : a.guild.name;
                post = a.guild == null ? -1 : a.post;
            }
            peer.Send("RpcNotifyPersonInfo", false, false, a.money, a.rmb, string.Empty, guildName, post);
        }
    }
}
