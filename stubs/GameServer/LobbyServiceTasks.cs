// Stand-in server: tasks, daily activity, achievements, and the awards and level-ups they give:
//   at hall login the daily-login activity counts
//   RpcGetActiveTaskListInfo -> RpcGetActiveTaskListInfoBack(tasks, daily resets the VIP level allows)
//   RpcActiveTask(id) -> RpcActiveTaskBack(id, or -1); RpcRevertTask(id): a complete task gives its award, an accepted
//   one is abandoned -> RpcRevertTaskBack(id)
//   RpcGetActivityInfo -> RpcUserActivity; RpcGetAcvitityAward(point) -> award, RpcGetAcvitityAwardBack(point)
//   RpcGetZlData -> RpcCjDataBack(overview, 1); RpcGetTabData(type, ext) -> RpcCjDataBack(the type's state, 2); an
//   achievement earned in a battle -> RpcCjDataBack(new ones, 3) (Account.BattleOver)
//   awards: RpcNotifyPersonInfo, RpcPushPacketItemBack, RpcNotifyRoleExp, and on a new level RpcNotifyUpgradeLvl,
//   the traps and skills Lvs.xml and skills.xml open then (RpcUserTrapPush, RpcOpenSkillPush)
namespace GameServer
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public static partial class LobbyService
    {
        private static void HallDataTasks(Peer peer)
        {
            lock (peer.account)
            {
                peer.account.Count(Account.ACTIVITY_LOGIN);
            }
        }

        /// <summary>Gives an award: money, diamonds, experience (levelling up) and props ("propId,count" pairs).</summary>
        public static void GiveAward(Peer peer, Account a, int money, int rmb, int exp, int[] props)
        {
            a.money += money;
            a.rmb += rmb;
            SendMoney(peer, a);
            Dictionary<Item, int> changed = new Dictionary<Item, int>();
            for (int i = 0; i + 1 < props.Length; i += 2)
            {
                if (props[i] > 0 && props[i + 1] > 0)
                {
                    changed[a.AddItem(props[i], props[i + 1])] = props[i + 1];
                }
            }
            if (changed.Count > 0)
            {
                SendBag(peer, changed);
            }
            if (exp > 0)
            {
                int was = a.level;
                a.GainExp(exp);
                SendRoleExp(peer, a);
                for (int lvl = was + 1; lvl <= a.level; lvl++)
                {
                    Tell(peer, "RpcNotifyUpgradeLvl", lvl);
                    Unlock(peer, a, lvl);
                }
            }
        }

        // what Lvs.xml opens at a level: a new trap (a single id; "a,b" is the upgrade strengthening makes), and the
        // skills skills.xml opens at it
        private static void Unlock(Peer peer, Account a, int lvl)
        {
            XElement row = EconomyTables.Find("Lvs.xml", "lvup", "lv", lvl);
            string trap = row == null ? string.Empty : EconomyTables.Str(row, "trap");
            if (trap.Length > 0 && trap.IndexOf(',') < 0 && !a.traps.ContainsKey(int.Parse(trap)))
            {
                int first = EconomyTables.Ints(EconomyTables.Trap(int.Parse(trap)), "Lev", '|')[0];
                a.traps[int.Parse(trap)] = first;
                Tell(peer, "RpcUserTrapPush", trap + "," + first, false);
            }
            string skills = a.OpenSkills();
            if (skills.Length > 0)
            {
                Tell(peer, "RpcOpenSkillPush", skills, false);
            }
        }

        // RpcGetActiveTaskListInfo() -> the tasks
        private static void RpcGetActiveTaskListInfo(Peer peer, object[] args)
        {
            Account a = peer.account;
            lock (a)
            {
                SendTasks(peer, a);
            }
        }

        // RpcGetActiveTaskListInfoBack(tasks, the daily task resets (vip.xml's purview 40) at the VIP level)
        private static void SendTasks(Peer peer, Account a)
        {
            XElement reset = EconomyTables.Rows("vip.xml", "purview").Find(r => EconomyTables.Str(r, "purviewType") == "40");
            int vip = a.VipLevel();
            int canRevert = vip > 0 ? EconomyTables.Ints(reset, "vipData", ',')[vip - 1] : 0;
            Tell(peer, "RpcGetActiveTaskListInfoBack", a.TaskRows(), canRevert);
        }

        // RpcActiveTask(taskId): a task waiting (or failed) is accepted
        private static void RpcActiveTask(Peer peer, object[] args)
        {
            Account a = peer.account;
            int id = EconomyArg.Int(args, 0);
            lock (a)
            {
                TaskState t;
                bool ok = a.Tasks().TryGetValue(id, out t) && (t.state == Account.TASK_WAIT || t.state == 5);
                if (ok)
                {
                    t.state = Account.TASK_ACTIVE;
                    t.progress = 0;
                }
                peer.Send("RpcActiveTaskBack", ok ? id : -1);
            }
        }

        // RpcRevertTask(taskId): a complete task gives taskinfo.xml's Award "exp,money,propId,count,_,...", an accepted
        // one is given up without it; either is then done with
        private static void RpcRevertTask(Peer peer, object[] args)
        {
            Account a = peer.account;
            int id = EconomyArg.Int(args, 0);
            lock (a)
            {
                TaskState t;
                if (!a.Tasks().TryGetValue(id, out t) || (t.state != Account.TASK_COMPLETE && t.state != Account.TASK_ACTIVE))
                {
                    return;
                }
                if (t.state == Account.TASK_COMPLETE)
                {
                    int[] award = EconomyTables.Ints(EconomyTables.Find("taskinfo.xml", "task", "Id", id), "Award", ',');
                    List<int> props = new List<int>();
                    for (int i = 2; i + 1 < award.Length; i += 3)
                    {
                        props.Add(award[i]);
                        props.Add(award[i + 1]);
                    }
                    GiveAward(peer, a, award.Length > 1 ? award[1] : 0, 0, award.Length > 0 ? award[0] : 0, props.ToArray());
                }
                t.state = Account.TASK_REVERTED;
                peer.Send("RpcRevertTaskBack", id);
            }
        }

        // RpcGetActivityInfo() -> RpcUserActivity(0, 0, true, state)
        private static void RpcGetActivityInfo(Peer peer, object[] args)
        {
            lock (peer.account)
            {
                peer.Send("RpcUserActivity", 0, 0, true, peer.account.ActivityRows());
            }
        }

        // RpcGetAcvitityAward(point): Activity.xml's award box of that point, once, when the day's points reach it
        private static void RpcGetAcvitityAward(Peer peer, object[] args)
        {
            Account a = peer.account;
            int point = EconomyArg.Int(args, 0);
            lock (a)
            {
                XElement box = EconomyTables.Rows("Activity.xml", "award").Find(r => EconomyTables.Str(r, "point") == point.ToString());
                if (box == null || a.activityAwards.Contains(point) || a.ActivityPoints() < point)
                {
                    return;
                }
                a.activityAwards.Add(point);
                XElement give = box.Element("award");
                GiveAward(peer, a, EconomyTables.Int(give, "money"), EconomyTables.Int(give, "gold"), EconomyTables.Int(give, "exp"),
                    new[] { EconomyTables.Int(give, "propId"), EconomyTables.Int(give, "propCnt") });
                peer.Send("RpcGetAcvitityAwardBack", point);
            }
        }

        // RpcGetZlData(ext) -> RpcCjDataBack("lastType,lastId,yyMMdd@all,page1,page2,page3,page4,page5@points", 1): done
        // of cj.xml's achievements as "done/total", in all and in each page (type / 10000); this connection is then told
        // of achievements newly earned
        private static void RpcGetZlData(Peer peer, object[] args)
        {
            Account a = peer.account;
            lock (a)
            {
                if (a.cjPeer != peer)
                {
                    a.cjPeer = peer;
                    a.cjTold.Clear();
                }
                int[] done = new int[6], total = new int[6];
                int points = 0, last = 0;
                string mine = "0,,";
                foreach (XElement row in EconomyTables.Rows("cj.xml", "cj"))
                {
                    int id = EconomyTables.Int(row, "id"), type = EconomyTables.Int(row.Parent, "id");
                    total[0]++;
                    total[type / 10000]++;
                    if (a.achieved.ContainsKey(id))
                    {
                        done[0]++;
                        done[type / 10000]++;
                        points += EconomyTables.Int(row, "point");
                        if (last == 0 || a.achieved[id] >= a.achieved[last])
                        {
                            last = id;
                            mine = type + "," + id + "," + a.achieved[id].ToString("yyMMdd");
                        }
                    }
                }
                string[] counts = new string[6];
                for (int i = 0; i < counts.Length; i++)
                {
                    counts[i] = done[i] + "/" + total[i];
                }
                peer.Send("RpcCjDataBack", mine + "@" + string.Join(",", counts) + "@" + points, 1);
            }
        }

        // RpcGetTabData(type, ext ",id,id,": its achievements with targets the client has not achieved yet) ->
        // RpcCjDataBack("type@id,yyMMdd;id,NULL,key*key;...", 2): the type's achieved ones (but those this connection was
        // told of as new: its client has moved them already) and the targets reached of those in ext
        private static void RpcGetTabData(Peer peer, object[] args)
        {
            Account a = peer.account;
            int type = EconomyArg.Int(args, 0);
            string ext = Arg.Str(args, 1);
            lock (a)
            {
                List<string> rows = new List<string>();
                foreach (XElement row in EconomyTables.Rows("cj.xml", "cj"))
                {
                    int id = EconomyTables.Int(row, "id");
                    if (EconomyTables.Int(row.Parent, "id") != type)
                    {
                        continue;
                    }
                    if (a.achieved.ContainsKey(id) && !(a.cjPeer == peer && a.cjTold.Contains(id)))
                    {
                        rows.Add(id + "," + a.achieved[id].ToString("yyMMdd"));
                    }
                    else if (!a.achieved.ContainsKey(id) && ext.Contains("," + id + ","))
                    {
                        List<int> reached = a.Rules(id, true);
                        if (reached.Count > 0)
                        {
                            rows.Add(id + ",NULL," + string.Join("*", reached));
                        }
                    }
                }
                peer.Send("RpcCjDataBack", type + "@" + string.Join(";", rows), 2);
            }
        }
    }
}
