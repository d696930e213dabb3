// Stand-in server: an account's progress: tasks (taskinfo.xml), daily activity (Activity.xml), achievements
// (cj.xml) and the battles, wins and kills that move them.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class TaskState
    {
        public int state = Account.TASK_WAIT;
        public int progress;
    }

    public partial class Account
    {
        // TaskItem.TaskItemState
        public const int TASK_WAIT = 1, TASK_ACTIVE = 2, TASK_COMPLETE = 3, TASK_REVERTED = 4;
        // the activities the server counts: Activity.xml ids of the daily login and of a finished battle
        public const int ACTIVITY_LOGIN = 1, ACTIVITY_BATTLE = 2;
        // the battles a task of taskinfo.xml counts, as its Dest names them: task id, kind (a PvE level won, the monsters
        // killed in PvE, a PvP battle)
        private const int PVE_WON = 1, MONSTERS = 2, PVP_BATTLE = 3;
        private static readonly int[,] TASK_KINDS = { { 1, PVE_WON }, { 2, MONSTERS }, { 3, PVP_BATTLE } };
        // the server's achievement rules for cj.xml's ids: id, target key (0: the achievement itself), battles, wins and
        // kills needed; one with targets is earned when each of them is reached
        private static readonly int[,] ACHIEVEMENTS = { { 1, 0, 1, 0, 0 }, { 2, 0, 0, 0, 100 }, { 3, 1, 1, 0, 0 }, { 3, 2, 0, 0, 10 },
            { 4, 0, 10, 0, 0 }, { 5, 0, 0, 1, 0 }, { 6, 0, 0, 10, 0 }, { 7, 0, 0, 0, 1000 } };

        private SortedDictionary<int, TaskState> tasks;
        public readonly Dictionary<int, int> activity = new Dictionary<int, int>();
        public readonly List<int> activityAwards = new List<int>();
        public readonly SortedDictionary<int, DateTime> achieved = new SortedDictionary<int, DateTime>();
        public int battles, wins, kills;
        // the lobby connection that asked for the achievement overview (its client then takes newly earned ones), and the
        // achievements told it as newly earned: that client has them on its achieved lists already
        public Peer cjPeer;
        public readonly List<int> cjTold = new List<int>();

        /// <summary>Every task of taskinfo.xml, waiting to be accepted until the player takes it.</summary>
        public SortedDictionary<int, TaskState> Tasks()
        {
            if (tasks == null)
            {
                tasks = new SortedDictionary<int, TaskState>();
                foreach (XElement row in EconomyTables.Rows("taskinfo.xml", "task"))
                {
                    tasks[EconomyTables.Int(row, "Id")] = new TaskState();
                }
            }
            return tasks;
        }

        /// <summary>The task list as TaskItem reads it: "id,state,count,progress;...".</summary>
        public string TaskRows()
        {
            List<string> rows = new List<string>();
            foreach (KeyValuePair<int, TaskState> kv in Tasks())
            {
                XElement row = EconomyTables.Find("taskinfo.xml", "task", "Id", kv.Key);
                rows.Add(kv.Key + "," + kv.Value.state + "," + EconomyTables.Int(row, "Count") + "," + kv.Value.progress);
            }
            return string.Join(";", rows);
        }

        /// <summary>A finished battle (the battle stand-in reports it; killed: in PvE the monsters): each accepted task of
        /// its kind counts it toward its Count, the battle activity counts it, achievements are checked (those earned are
        /// told to a client showing them); tells whether a task moved.</summary>
        public bool BattleOver(bool won, int killed, bool pvp = false)
        {
            bool moved = false;
            lock (this)
            {
                battles++;
                wins += won ? 1 : 0;
                kills += killed;
                foreach (KeyValuePair<int, TaskState> kv in Tasks())
                {
                    int n = Counted(kv.Key, pvp, won, killed);
                    if (kv.Value.state == TASK_ACTIVE && n > 0)
                    {
                        int count = EconomyTables.Int(EconomyTables.Find("taskinfo.xml", "task", "Id", kv.Key), "Count");
                        kv.Value.progress = Math.Min(kv.Value.progress + n, count);
                        kv.Value.state = kv.Value.progress >= count ? TASK_COMPLETE : TASK_ACTIVE;
                        moved = true;
                    }
                }
                Count(ACTIVITY_BATTLE);
                List<string> earned = new List<string>();
                bool tell = cjPeer != null && cjPeer == peer;
                foreach (XElement row in EconomyTables.Rows("cj.xml", "cj"))
                {
                    int id = EconomyTables.Int(row, "id");
                    if (!achieved.ContainsKey(id) && Earned(id))
                    {
                        achieved[id] = DateTime.Now;
                        earned.Add(EconomyTables.Str(row.Parent, "id") + "," + id + "," + achieved[id].ToString("yyMMdd"));
                        if (tell)
                        {
                            cjTold.Add(id);
                        }
                    }
                }
                if (tell && earned.Count > 0)
                {
                    Push("RpcCjDataBack", string.Join("@", earned), 3);     // "type,id,yyMMdd@...": newly earned
                }
            }
            return moved;
        }

        // what a battle counts toward a task, by the task's kind (0 for a task of another kind)
        private static int Counted(int taskId, bool pvp, bool won, int killed)
        {
            for (int i = 0; i < TASK_KINDS.GetLength(0); i++)
            {
                if (TASK_KINDS[i, 0] == taskId)
                {
                    int kind = TASK_KINDS[i, 1];
                    return kind == PVP_BATTLE ? (pvp ? 1 : 0) : pvp ? 0 : kind == PVE_WON ? (won ? 1 : 0) : killed;
                }
            }
            return 0;
        }

        /// <summary>One more of an activity today.</summary>
        public void Count(int activityId)
        {
            int n;
            activity.TryGetValue(activityId, out n);
            activity[activityId] = n + 1;
        }

        /// <summary>The activity points of the day: the points of each activity done its taskCnt times.</summary>
        public int ActivityPoints()
        {
            int points = 0;
            foreach (XElement row in EconomyTables.Rows("Activity.xml", "task"))
            {
                int n;
                activity.TryGetValue(EconomyTables.Int(row, "id"), out n);
                points += n >= EconomyTables.Int(row, "taskCnt") ? EconomyTables.Int(row, "point") : 0;
            }
            return points;
        }

        /// <summary>The activity state as RpcUserActivity reads it: "id,cnt;..." then "_" and the awards taken.</summary>
        public string ActivityRows()
        {
            List<string> rows = new List<string>();
            foreach (KeyValuePair<int, int> kv in activity)
            {
                rows.Add(kv.Key + "," + kv.Value);
            }
            return string.Join(";", rows) + (activityAwards.Count > 0 ? "_" + string.Join(";", activityAwards) : string.Empty);
        }

        /// <summary>The rules of an achievement (their target keys), those the account has reached or all of them.</summary>
        public List<int> Rules(int id, bool reachedOnly)
        {
            List<int> keys = new List<int>();
            for (int i = 0; i < ACHIEVEMENTS.GetLength(0); i++)
            {
                bool reached = battles >= ACHIEVEMENTS[i, 2] && wins >= ACHIEVEMENTS[i, 3] && kills >= ACHIEVEMENTS[i, 4];
                if (ACHIEVEMENTS[i, 0] == id && (reached || !reachedOnly))
                {
                    keys.Add(ACHIEVEMENTS[i, 1]);
                }
            }
            return keys;
        }

        public bool Earned(int id)
        {
            List<int> all = Rules(id, false);
            return all.Count > 0 && Rules(id, true).Count == all.Count;
        }
    }
}
