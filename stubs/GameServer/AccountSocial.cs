// Stand-in server: what an account keeps for the session and social calls: its lobby connection, heartbeats, the
// settings string its client saved, match score and rank, friends, guild and post.
namespace GameServer
{
    using System;
    using System.Collections.Generic;

    public partial class Account
    {
        // guards friends, requests and guilds, which the connections' threads share
        public static readonly object Social = new object();

        public Peer peer;
        public DateTime offSince = DateTime.Now;
        public int heartbeats;
        public string setting = string.Empty;
        public int matchScore = 1200;
        public int lastRank;
        public readonly List<Account> friends = new List<Account>();
        public Guild guild;
        public int post;

        public bool Online
        {
            get { return peer != null; }
        }

        /// <summary>The account's lobby connection: pushes to the account go there until it closes.</summary>
        public void Attach(Peer connection)
        {
            peer = connection;
            connection.Closed += () =>
            {
                if (peer == connection)
                {
                    peer = null;
                    offSince = DateTime.Now;
                }
            };
        }

        public void Push(string name, params object[] args)
        {
            LobbyService.Tell(peer, name, args);
        }

        public static Account ByNick(string wanted)
        {
            lock (byName)
            {
                foreach (Account a in byName.Values)
                {
                    if (!string.IsNullOrEmpty(wanted) && a.nick == wanted)
                    {
                        return a;
                    }
                }
            }
            return null;
        }

        public static List<Account> All()
        {
            lock (byName)
            {
                return new List<Account>(byName.Values);
            }
        }

        /// <summary>
        /// A flag of the settings string the client saved (SetUpModel.StringSets: window, quality, music, sound, mouse,
        /// addFriend, lookUserInfo, shieldInfo, refuseInvite, fullScreen); unset before the client saved one.
        /// </summary>
        public bool SettingOn(int field, bool unset)
        {
            string[] values = setting.Split(',');
            return field < values.Length && values[field].Length > 0 ? values[field] == "1" : unset;
        }
    }
}
