// Stand-in server: an account's progress: tasks (taskinfo.xml), daily activity (Activity.xml), achievements
// (Achievement.xml) and the battles and kills that move them.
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
        // the server's achievement rules for Achievement.xml's ids: id, battles, kills, points
        private static readonly int[,] ACHIEVEMENTS = { { 1, 1, 0, 10 }, { 2, 0, 100, 20 } };

        private SortedDictionary<int, TaskState> tasks;
        public readonly Dictionary<int, int> activity = new Dictionary<int, int>();
        public readonly List<int> activityAwards = new List<int>();
        public readonly SortedDictionary<int, DateTime> achieved = new SortedDictionary<int, DateTime>();
        public int battles, kills;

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

        /// <summary>A finished battle (the battle stand-in reports it): each accepted task counts it toward its Count,
        /// the battle activity counts it, achievements are checked; gives the tasks it completed.</summary>
        public List<int> BattleOver(bool won, int killed)
        {
            List<int> done = new List<int>();
            lock (this)
            {
                battles++;
                kills += killed;
                foreach (KeyValuePair<int, TaskState> kv in Tasks())
                {
                    XElement row = EconomyTables.Find("taskinfo.xml", "task", "Id", kv.Key);
                    if (kv.Value.state == TASK_ACTIVE && ++kv.Value.progress >= EconomyTables.Int(row, "Count"))
                    {
                        kv.Value.state = TASK_COMPLETE;
                        done.Add(kv.Key);
                    }
                }
                Count(ACTIVITY_BATTLE);
                for (int i = 0; i < ACHIEVEMENTS.GetLength(0); i++)
                {
                    if (!achieved.ContainsKey(ACHIEVEMENTS[i, 0]) && battles >= ACHIEVEMENTS[i, 1] && kills >= ACHIEVEMENTS[i, 2])
                    {
                        achieved[ACHIEVEMENTS[i, 0]] = DateTime.Now;
                    }
                }
            }
            return done;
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

        public static int AchievementPoints(int id)
        {
            for (int i = 0; i < ACHIEVEMENTS.GetLength(0); i++)
            {
                if (ACHIEVEMENTS[i, 0] == id)
                {
                    return ACHIEVEMENTS[i, 3];
                }
            }
            return 0;
        }
    }
}
