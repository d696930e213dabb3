/*
 * Panel content that lists the user's tasks for the current tab, where the tab data is an int bit
 * mask of task types. LoadTask shows the daily or challenge header according to the bits, fetches
 * and sorts the matching tasks, and clones one TaskItemContent per task into the grid through
 * SetData, passing the current elite step. Delegate handlers registered on enable react to task
 * activation, revert and data flush by updating rows in place or reloading. Each handler then asks
 * the tab to refresh its counters. The static inst points at the panel while it is set up and is
 * cleared on close.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TaskPanel : PanelContent
{
    public enum TaskItemAction
    {
        ActiveTask,
        FlashTask,
        RevertTask,
    }
    
    
    public UIGrid grid;
    public TaskItemContent taskItemPrefab;
    public TaskItemContent taskItemMainLine;
    public GameObject challengeText;
    public GameObject dailyText;
    public UILabel canRetSysNum;
    public UILabel retSysNum;
    public UILabel surplusSysNum;

    public static TaskPanel inst = null;  // the singleton 

    List<TaskItem> tasks;
    /// <summary>
    /// The current elite step, compared against m_TaskOrder; it starts at 1 and is passed to every
    /// row.
    /// </summary>
    int eliteTaskStep = 1;
    List<TaskItemContent> taskContents = new List<TaskItemContent>();
    /// <summary>
    /// The last loaded bit mask, reused by the parameterless LoadTask.
    /// </summary>
    int taskType = 2;

    public override void OnInit()
    {
        inst = this;
        dailyText.SetActive(false);
    }
    
    public override void OnBeforeCloseContent()
    {
    }
    public override void OnCloseContent()
    {
        // Clearing runs inside a try so that a failure is logged and the rest of the teardown
        // still runs.
        try
        {
            ContentListHelper.ClearAll(grid,true);
        }
        catch(Exception ex)
        {
            Debug.LogError("TaskPanel OnCloseContent Error!" + ex);
        }
        
        inst = null;

        if (taskItemMainLine)
        {
            taskItemMainLine.gameObject.SetActive(false);
        }

        gameObject.SetActive(false);

        if (dailyText)
        {
            dailyText.SetActive(false);
        }

        if (challengeText)
        {
            challengeText.SetActive(false);
        }
    }

    public override void SetPanelData(TabPanel tab, PanelContent beforePanelContent)
    {
        gameObject.SetActive(true);
        inst = this;
        this.tab =tab.gameObject;
        // The tab data is unboxed straight to int, so the tab must supply an int mask.
        LoadTask((int)tab.GetCurrentTabData());
        if (taskItemMainLine)
        {
            LoadMainLineTask();
        }

        grid.ResetScroll();
    }

    void LoadMainLineTask()
    {
        // Type 1 is fetched separately for the pinned main-line row, which shows only the first
        // task returned; the row is activated even when the list is empty.
        List<TaskItem> ts = TaskInfoHelper.GetUserTaskItemsByTaskType(1);
        if (ts != null && ts.Count > 0 && taskItemMainLine)
        {
            taskItemMainLine.SetData(ts[0],1,0);
        }

        taskItemMainLine.gameObject.SetActive(true);
    }

    public void LoadTask()
    {
        LoadTask(taskType);
    }

    public void LoadTask(int taskType)
    {
        if (dailyText)
        {
            dailyText.SetActive(false);
        }
        if (challengeText)
        {
            challengeText.SetActive(false);
        }
        // Both headers are reset first and at most one is then shown, with bit 8 taking precedence
        // over bit 16. Surplus is can-return minus returned, so 5 and 2 give 3.
        if ((taskType & 8) > 0)
        {
            if (dailyText)
            {
                dailyText.SetActive(true);
                canRetSysNum.text = TaskInfoHelper.GetSystemDayTaskCanRetCount().ToString();
                retSysNum.text = TaskInfoHelper.GetSystemDayTaskRetCount().ToString();
                surplusSysNum.text = (TaskInfoHelper.GetSystemDayTaskCanRetCount() - TaskInfoHelper.GetSystemDayTaskRetCount()).ToString();
            }
        }
        else if ((taskType & 16) > 0)
        {
            if (challengeText)
            {
                challengeText.SetActive(true);
            }
        }

        this.taskType = taskType;
        tasks = TaskInfoHelper.GetUserTaskItemsByTaskType(taskType);
        taskContents.Clear();
        ContentListHelper.ClearAll(grid, true);
        if (tasks != null)
        {
            // The bit-16 type is sorted by order and the step is derived from it; every other type
            // is sorted by ID and completion.
            if ((taskType & 16) > 0)
            {
                tasks.Sort(new TaskItem.TaskItemOrderComparer());
                eliteTaskStep = 1;
                // Walks the tasks in order, skipping waiting tasks and those below the current
                // step. A reverted task moves the step past itself, and any other task sets the
                // step to its own order. For example, orders 1 reverted, 2 active and 3 waiting
                // give step 2.
                for (int i = 0; i < tasks.Count; ++i)
                {
                    if (tasks[i].m_TaskState != TaskItem.TaskItemState.TIS_WaitActive && tasks[i].m_TaskOrder >= eliteTaskStep)
                    {
                        if (tasks[i].m_TaskState == TaskItem.TaskItemState.TIS_Reverted) //废除任务，需要激活其后续任务提示信息
                        {
                            eliteTaskStep = tasks[i].m_TaskOrder + 1;
                        }
                        else //激活任务，激活等待完成的任务步骤
                        {
                            eliteTaskStep = tasks[i].m_TaskOrder;
                        }
                    }
                }
            }
            else
            {
                tasks.Sort(new TaskItem.TaskItemIDAndCompleteComparer());
            }
            // Stops any coroutine still running on this panel before the grid is refilled.
            StopAllCoroutines();
            ContentListHelper.CloneEnumerator<TaskItemContent, List<TaskItem>, int>(SetData,tasks,this,taskItemPrefab.gameObject,grid, tasks.Count, false);
        }
    }

    /// <summary>
    /// Clone callback: fills the clone from the list entry at idx with the current type and step,
    /// then records it for the delegate handlers.
    /// </summary>
    public void SetData(TaskItemContent clones, List<TaskItem> packets, int idx)
    {
        clones.SetData(packets[idx], taskType, eliteTaskStep);
        taskContents.Add(clones);
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }

    #region DelegateEvents
    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.ACTIVE.ACTIVE_TASK)]
    void ActiveTask(int taskId)
    {
        // Only the first row with a matching ID is activated.
        foreach (TaskItemContent content in taskContents)
        {
            if (content.taskItem.m_TaskID == taskId)
            {
                content.ActiveTask();
                // SendMessage on the tab's transform reaches only components on the tab object.
                // Any with an UpdateTabInfo method, as TaskStateCount has, recount, and having no
                // receiver is not an error.
                if(tab)
                    tab.transform.SendMessage("UpdateTabInfo", SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
    }

    void ShowTaskAwardEffect(TaskItem taskRevert)
    {
    }

    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.ACTIVE.REVERT_TASK)]
    void RevertTask(int taskId)
    {
        TaskItem taskRevert = TaskInfoHelper.GetTaskItem(taskId);
        if (taskRevert != null)
        {
            ShowTaskAwardEffect(taskRevert);
        }
        // The removal from taskContents inside this loop is followed straight away by break, so
        // enumeration never continues over the changed list.
        foreach (TaskItemContent content in taskContents)
        {
            if (content.taskItem.m_TaskID == taskId)
            {
                // A task that no longer needs showing loses its row; otherwise the step moves past
                // its order so that later tasks unlock.
                if (!content.taskItem.NeedShowInPanel())
                {
                    taskContents.Remove(content);
                    ContentListHelper.Clear(grid, content.transform,true);
                }
                else
                {
                    eliteTaskStep = content.taskItem.m_TaskOrder + 1; ////大于任务发布后续任务
                }
                break;
            }
        }

        // Every row is refilled with the current step whenever it is above 1, including when it
        // was already above 1 before this revert.
        if (eliteTaskStep > 1)
        {
            //resort taskitemcontent
            foreach (TaskItemContent content in taskContents)
            {
                content.SetData(content.taskItem, taskType, eliteTaskStep);
            }
        }

        if(tab)
            tab.transform.SendMessage("UpdateTabInfo", SendMessageOptions.DontRequireReceiver);
    }

    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_TASK)]
    void FlashTask()
    {
        LoadTask();
        UpdateTabInfo();
    }
    #endregion
    void UpdateTabInfo()
    {
        if (tab)
            tab.transform.SendMessage("UpdateTabInfo", SendMessageOptions.DontRequireReceiver);
    }
}
