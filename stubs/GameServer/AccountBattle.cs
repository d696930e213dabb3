// Stand-in server: what a battle adds to an account: experience, and a level for each LEVEL_EXP * level of it.
namespace GameServer
{
    public partial class Account
    {
        public const int LEVEL_EXP = 100;

        public long exp;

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
    }
}
