// Stand-in server: the accounts it has seen while it runs, found by login name, session token or nick.
namespace GameServer
{
    using System;
    using System.Collections.Generic;

    public partial class Account
    {
        /// <summary>
        /// The guideId given to accounts whose name does not start with "new"; its low 30 bits are
        /// all set.
        /// </summary>
        public const int ALL_GUIDES = 0x3FFFFFFF;
        /// <summary>
        /// The hero id written as openAvator "2,1" and as selectAvator for accounts that start with
        /// a nick.
        /// </summary>
        public const int STARTING_HERO = 2;
        public const int STARTING_MONEY = 5000;
        /// <summary>
        /// The longest nick SetNick accepts.
        /// </summary>
        public const int NICK_MAX = 7;

        /// <summary>
        /// Both maps, and lastUid, are read and changed only under lock(byName).
        /// </summary>
        private static readonly Dictionary<string, Account> byName = new Dictionary<string, Account>();
        private static readonly Dictionary<string, Account> byToken = new Dictionary<string, Account>();
        /// <summary>
        /// The first account created gets uid 10001.
        /// </summary>
        private static long lastUid = 10000;

        public string name;
        public string password;
        public long uid;
        public string nick;
        public int guideId;
        public string openAvator;
        public int selectAvator;
        public int level = 1;
        public int money = STARTING_MONEY;
        public int rmb;

        // password null: SDK login, the channel has checked the user
        public static Account Login(string name, string password, out string error)
        {
            error = string.Empty;
            // A null password passes (SDK login), but an empty string is refused.
            if (string.IsNullOrEmpty(name) || password == string.Empty)
            {
                error = "LOGIN_NAME_EMPTY";
                return null;
            }
            lock (byName)
            {
                Account account;
                if (!byName.TryGetValue(name, out account))
                {
                    account = new Account();
                    account.name = name;
                    account.password = password;
                    account.uid = ++lastUid;
                    // A name like "new1" starts with no nick, guideId 0 and no hero, so SetNick
                    // gives the hero later.
                    bool firstLogin = name.StartsWith("new", StringComparison.Ordinal);
                    account.nick = firstLogin ? string.Empty : name;
                    account.guideId = firstLogin ? 0 : ALL_GUIDES;
                    account.openAvator = firstLogin ? string.Empty : STARTING_HERO + ",1";
                    account.selectAvator = firstLogin ? 0 : STARTING_HERO;
                    byName.Add(name, account);
                }
                else if (password != null && password != account.password)
                {
                    error = "LOGIN_PWD_ERROR";
                    return null;
                }
                return account;
            }
        }

        public string NewToken()
        {
            string token = Guid.NewGuid().ToString("N");
            lock (byName)
            {
                // Nothing removes tokens, so each token issued keeps finding this account while
                // the server runs.
                byToken[token] = this;
            }
            return token;
        }

        public static Account ByToken(string token)
        {
            Account account;
            lock (byName)
            {
                // A null token is looked up as the empty string, since Dictionary throws on a null
                // key.
                byToken.TryGetValue(token ?? string.Empty, out account);
            }
            return account;
        }

        /// <summary>
        /// Sets the nick if it is free; else gives back a free one to propose (an empty nick asks for one).
        /// </summary>
        public bool SetNick(string wanted, out string result)
        {
            lock (byName)
            {
                // Accepted only when non-empty, at most 7 chars and not held by another account;
                // the account may keep its own nick.
                if (!string.IsNullOrEmpty(wanted) && wanted.Length <= NICK_MAX && !NickTaken(wanted))
                {
                    nick = wanted;
                    // The first nick of a "new" account also opens and selects the starting hero.
                    if (selectAvator == 0)
                    {
                        openAvator = STARTING_HERO + ",1";
                        selectAvator = STARTING_HERO;
                    }
                    result = wanted;
                    return true;
                }
                // Proposal example: uid 10001 gives "P10001"; if that is taken, n becomes 110001
                // and "P110001" is tried.
                long n = uid;
                string free = "P" + n % 1000000;
                while (NickTaken(free))
                {
                    n += 100000;
                    free = "P" + n % 1000000;
                }
                result = free;
                return false;
            }
        }

        private bool NickTaken(string wanted)
        {
            // Called only from SetNick, inside its lock on byName.
            foreach (Account other in byName.Values)
            {
                if (other != this && other.nick == wanted)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
