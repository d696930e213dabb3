// Stand-in server: what a battle adds to an account: experience, and a level for each LEVEL_EXP * level of it; deaths and
// flights (battles left before their end) beside the battles, wins and kills of AccountTasks.cs.
namespace GameServer
{
    public partial class Account
    {
        public const int LEVEL_EXP = 100;

        public long exp;
        public int deaths, flees;

        /// <summary>Adds battle experience, levelling up as it fills; gives the experience the next level needs.</summary>
        public int GainExp(int gained)
        {
            lock (this)
            {
                exp += gained;
                while (exp >= LEVEL_EXP * level)
                {
                    exp -= LEVEL_EXP * level;
                    level++;
                }
                return LEVEL_EXP * level;
            }
        }

        /// <summary>The share of battles won, as the client shows it ("75%").</summary>
        public string WinRate()
        {
            return (battles == 0 ? 0 : wins * 100 / battles) + "%";
        }

        public string FleeRate()
        {
            return (battles == 0 ? 0 : flees * 100 / battles) + "%";
        }
    }
}
