// Stand-in server: what a battle changed, told to the player's open lobby session. The battle stand-in reports each
// player's end (BattleOver): the battle counts in the account's record (battles, wins, kills, deaths, flights) and toward
// the accepted tasks of its kind and the battle activity; a campaign map won opens the next (the maps of the next hall
// login); the prize's money and experience come as an award does: RpcNotifyPersonInfo, RpcNotifyRoleExp, on a new level
// RpcNotifyUpgradeLvl and Lvs.xml's unlocks; then the tasks it moved (RpcGetActiveTaskListInfoBack) and the battle
// activity (RpcUserActivity). An account with no lobby session open gets the changes without the pushes.
namespace GameServer
{
    using System;

    public static partial class LobbyService
    {
        /// <summary>A fighter's battle ended (star: a won campaign map's stars); gives the experience the next level needs.</summary>
        public static int BattleOver(Fighter f, bool won, int star, int exp, int money)
        {
            Account a = f.account;
            Battle b = f.battle;
            lock (a)
            {
                bool tasksMoved = a.BattleOver(won, f.kills, b.IsPvp);
                a.deaths += f.deaths;
                a.flees += f.left ? 1 : 0;
                if (won && !b.IsPvp)
                {
                    a.MapWon(b.mapId, b.gameMode, star);
                }
                Peer lobby = a.peer;
                GiveAward(lobby, a, money, 0, exp, new int[0]);
                if (tasksMoved)
                {
                    SendTasks(lobby, a);
                }
                Tell(lobby, "RpcUserActivity", Account.ACTIVITY_BATTLE, a.activity[Account.ACTIVITY_BATTLE], false, string.Empty);
                return Account.LEVEL_EXP * a.level;
            }
        }

        /// <summary>A push to a lobby connection: none when there is none (an account offline), logged when it closed.</summary>
        public static void Tell(Peer peer, string name, params object[] args)
        {
            if (peer == null)
            {
                return;
            }
            try
            {
                peer.Send(name, args);
            }
            catch (Exception e)
            {
                Program.Log("    " + name + " not sent: " + e.Message);
            }
        }

        /// <summary>The experience and the record: RpcNotifyRoleExp(showTip, exp, level's start, next level's, winRate,
        /// fleeRate, winCnt, matchScore, matchCnt, matchWinCnt).</summary>
        public static void SendRoleExp(Peer peer, Account a)
        {
            Tell(peer, "RpcNotifyRoleExp", false, (int)a.exp, 0L, (long)Account.LEVEL_EXP * a.level, a.WinRate(), a.FleeRate(),
                (long)a.wins, a.matchScore, 0, 0);
        }
    }
}
