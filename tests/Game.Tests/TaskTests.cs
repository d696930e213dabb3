using JALMENO.RPC;
using UnityEngine;
using Xunit;

// J29: tasks the server keeps: fetched, accepted, abandoned, and completed by the battles its record counts
public class TaskTests
{
    /// <summary>
    /// Attribute arguments must be constants, so the PvE kind is cast once here for the InlineData
    /// rows.
    /// </summary>
    const int PVE = (int)GameValueDefine.PVP_PVE.PVE;

    // J29: the task panel lists the tasks; one is accepted with its start button, a battle of its kind completes it (the
    // lobby is told at the battle's end) and its award button claims taskinfo.xml's award; another accepted one, of
    // another kind, stays accepted and is abandoned without award
    [Fact]
    public void TasksFetchAcceptAbandonAndClaim()
    {
        // Each test logs in its own account, so server-side task and money state never carries
        // over between tests.
        EconomyTests.Enter("eco29");
        TaskPanel panel = Placeholder.Create<TaskPanel>();
        panel.PanelInit();
        TaskAction.GetActiveTaskListInfo();
        Assert.True(World.Until(() => TaskInfoHelper.IsInited()));
        panel.LoadTask(7);                                                  // main, side and daily lines
        // The task rows are built from the reply, so the test waits for all three instead of
        // reading the grid at once.
        Assert.True(World.Until(() => panel.grid.transform.childCount == 3));
        TaskItemContent first = Content(panel, 1);
        Assert.Equal("初次塔防", first.taskName.text);
        Assert.True(first.startBtn.activeSelf);

        // The button is clicked by message, the same way a real click reaches it.
        first.startBtn.SendMessage("OnClick");
        Assert.True(World.Until(() => TaskInfoHelper.IsActiveUserTask(1)));
        Assert.True(first.activeIcon.gameObject.activeSelf);
        TaskAction.SendActiveTask(3);
        Assert.True(World.Until(() => TaskInfoHelper.IsActiveUserTask(3)));

        World.BattleOver("eco29", PVE, 101, 0, true, 2, 0, 0);              // a PvE level won
        Assert.True(World.Until(() => TaskInfoHelper.IsCompleteUserTask(1)));
        Assert.True(TaskInfoHelper.IsActiveUserTask(3));                    // a PvP task
        TaskAction.SendRevertTask(3);                                       // abandoned: no award
        Assert.True(World.Until(() => State(3) == TaskItem.TaskItemState.TIS_Reverted));
        // Abandoning pays nothing, so the starting 5000 holds; the later award of 200 makes 5200.
        Assert.Equal(5000, EconomyTests.Money());
        // The row is looked up again on each check because the list can be rebuilt after a task
        // changes state.
        Assert.True(World.Until(() => Content(panel, 1) != null && Content(panel, 1).awardBtn.activeSelf));
        Assert.Equal("(1/1)", Content(panel, 1).conditionCount.text);
        Content(panel, 1).awardBtn.SendMessage("OnClick");
        Assert.True(World.Until(() => State(1) == TaskItem.TaskItemState.TIS_Reverted));
        Assert.True(World.Until(() => EconomyTests.Money() == 5200));        // award "100,200,11001,2,0": exp, money, props
        // The award gives 2 of item 11001 on top of the 10 already held: 10 + 2 = 12.
        Assert.Equal(12, PacketItemHelper.GetItemAllCnt(11001));
        // The award's 100 exp is enough to take the role from level 1 to 2.
        Assert.Equal(2, UserDataHelper.GetPrivateUserData().roleLevel);
        EconomyTests.Done(panel);
    }

    /// <summary>
    /// Returns null while no row shows the task yet, so callers wait for it with World.Until.
    /// </summary>
    static TaskItemContent Content(TaskPanel panel, int taskId)
    {
        foreach (TaskItemContent c in panel.grid.GetComponentsInChildren<TaskItemContent>())
            if (c.taskItem != null && c.taskItem.m_TaskID == taskId) return c;
        return null;
    }

    static TaskItem.TaskItemState State(int taskId)
    {
        // The task must already be in the active list, because Find gives null for an absent one.
        return TaskInfoHelper.GetActiveUserTaskItems().Find(t => t.m_TaskID == taskId).m_TaskState;
    }

    // a battle counts toward an accepted task of its kind only: task 1 a PvE level won, task 2 the monsters killed in PvE
    // (20), task 3 a PvP battle
    [Theory]
    [InlineData(1, PVE, true, 0, TaskItem.TaskItemState.TIS_Complete)]
    [InlineData(1, PVE, false, 5, TaskItem.TaskItemState.TIS_Active)]
    [InlineData(1, 1, true, 5, TaskItem.TaskItemState.TIS_Active)]
    [InlineData(2, PVE, false, 20, TaskItem.TaskItemState.TIS_Complete)]
    [InlineData(2, 1, true, 20, TaskItem.TaskItemState.TIS_Active)]
    [InlineData(3, 1, false, 0, TaskItem.TaskItemState.TIS_Complete)]
    [InlineData(3, PVE, true, 5, TaskItem.TaskItemState.TIS_Active)]
    public void BattleCountsTowardTasksOfItsKind(int task, int pvpPveFb, bool won, int kills, TaskItem.TaskItemState after)
    {
        // Each data row gets its own account; the bool prints as True or False, e.g. row (3, 1,
        // false, 0) gives "eco29k31False0".
        string name = "eco29k" + task + pvpPveFb + won + kills;
        // The account starts with the task already accepted on the server, so no accept request is
        // sent.
        EconomyTests.Enter(name, a => a.Tasks()[task].state = GameServer.Account.TASK_ACTIVE);
        TaskAction.GetActiveTaskListInfo();
        Assert.True(World.Until(() => TaskInfoHelper.IsInited() && State(task) == TaskItem.TaskItemState.TIS_Active));
        // A PvE battle uses map 101 and any other kind uses map 10000.
        World.BattleOver(name, pvpPveFb, pvpPveFb == PVE ? 101 : 10000, 0, won, kills, 0, 0);
        Assert.True(World.Until(() => UserDataHelper.GetPrivateUserData().userActivity.activityData.Count > 0));  // its last push
        Assert.Equal(after, State(task));
    }

    // accepting: a waiting or failed task becomes accepted; any other stays; claiming: only a complete task pays, and once
    [Theory]
    [InlineData(1, true, TaskItem.TaskItemState.TIS_Active)]
    [InlineData(5, true, TaskItem.TaskItemState.TIS_Active)]
    [InlineData(2, true, TaskItem.TaskItemState.TIS_Active)]
    [InlineData(3, true, TaskItem.TaskItemState.TIS_Complete)]
    [InlineData(4, true, TaskItem.TaskItemState.TIS_Reverted)]
    [InlineData(1, false, TaskItem.TaskItemState.TIS_WaitActive)]
    [InlineData(3, false, TaskItem.TaskItemState.TIS_Reverted)]
    [InlineData(4, false, TaskItem.TaskItemState.TIS_Reverted)]
    public void TaskStateRule(int state, bool accept, TaskItem.TaskItemState after)
    {
        string name = "eco29r" + state + accept;
        // The raw server state is set before login; the rows map states 1 and 5 to accepted, 2
        // stays, 3 is complete, and 4 is reverted.
        EconomyTests.Enter(name, a => a.Tasks()[2].state = state);
        if (accept) TaskAction.SendActiveTask(2);
        else TaskAction.SendRevertTask(2);
        // These frames let the request reach the server before the list is fetched again.
        World.Step(0.5f);
        TaskAction.GetActiveTaskListInfo();
        Assert.True(World.Until(() => TaskInfoHelper.IsInited() && State(2) == after, 2f));
        // Only claiming (revert) a complete task pays.
        bool paid = !accept && state == 3;
        Assert.Equal(paid ? 5100 : 5000, EconomyTests.Money());             // task 2: 50 exp, 100 money
        // Accept rows end here; the repeated claim only applies to revert rows.
        if (accept) return;
        TaskAction.SendRevertTask(2);                                       // a second claim pays nothing
        World.Step(0.5f);
        // The server's own balance is read, because the client is not refreshed after the second
        // claim.
        Assert.Equal(paid ? 5100 : 5000, EconomyTests.Server(name).money);
    }
}
