/*
 * Keeps the game's task definitions and the current player's task list in one static instance,
 * reached through static methods. InitXmlTask adds definitions one at a time, and the GetTask*
 * accessors look them up by ID. The player's tasks arrive as one delimited string through
 * SetActiveTaskList, which parses it into TaskItem objects and marks the helper as initialised.
 * The query methods then scan that list by task type and state. SetUserTaskReverted and
 * SetUserTaskActive change one item's state in place. Clear and SetInitedFalse drop the
 * initialised flag so callers can tell the list must be loaded again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;

public class TaskInfoHelper
{
    /// <summary>
    /// Single shared instance created with the class. Every static method reads and writes its
    /// fields, so all callers share one task state.
    /// </summary>
    private static readonly TaskInfoHelper inst = new TaskInfoHelper();

    /// <summary>
    /// Raw task list last given to SetActiveTaskList. PackUserActiveTask parses this field, so it
    /// must be set before that call.
    /// </summary>
    public string m_ActiveTaskList = string.Empty;
    /// <summary>
    /// Static task definitions keyed by task ID, filled by InitXmlTask and read by the GetTask*
    /// lookups.
    /// </summary>
    private Dictionary<int, TaskItem> m_GameTaskItems = new Dictionary<int, TaskItem>();
    private bool inited = false;
    private List<TaskItem> userTaskItems = new List<TaskItem>();
    /// <summary>
    /// Holds the same TaskItem objects as userTaskItems, grouped by the integer value of their task
    /// type, so a state change made through one view shows in the other.
    /// </summary>
    private Dictionary<int, List<TaskItem>> userTaskItemsByType = new Dictionary<int, List<TaskItem>>();
    /// <summary>
    /// Count supplied to SetActiveTaskList and returned as is; it is not derived from the task
    /// list.
    /// </summary>
    private int systemDayTaskCanRetCount;

    //包含指定任务类型的任务
    public static List<TaskItem> GetUserTaskItemsByTaskType(int taskType)
    {
        // Type matching here is a bit test: an item is kept when its type shares any bit with
        // taskType and NeedShowInPanel allows it. For example, a mask of 3 takes types with bit 1
        // or bit 2 set.
        List<TaskItem> ret = new List<TaskItem>();

        foreach(TaskItem item in inst.userTaskItems)
        {
            if (item != null && ((int)item.GetTaskType() & taskType) > 0 &&item.NeedShowInPanel())
            {
                ret.Add(item);
            }
        }
        // Returns null rather than an empty list when nothing matches, so callers must check for
        // null.
        if (ret.Count > 0)
            return ret;
        return null;        
    }

    public static bool IsInited()
    {
        return inst.inited;
    }

    public static void SetInitedFalse()
    {        
        inst.inited = false;
    }

    public static int GetSystemDayTaskRetCount()
    {
        int ret = 0;
        foreach (TaskItem item in inst.userTaskItems)
        {            
            // Counts only items whose type is exactly SystemDayLine and whose state is reverted.
            if (item.GetTaskType().Equals(GameValueDefine.TASK_TYPE.SystemDayLine) && item.m_TaskState == TaskItem.TaskItemState.TIS_Reverted)
                ret++;
        }
        return ret;
    }

    public static int GetSystemDayTaskCanRetCount()
    {
        return inst.systemDayTaskCanRetCount;
    }

    public static void SetActiveTaskList(string taskList,int systemDayTaskCanRetCount)
    {
        inst.m_ActiveTaskList = taskList;
        // Parses the string stored just above. The count and the inited flag are set only after
        // parsing returns, so if parsing throws, the flag is not set by this call.
        inst.PackUserActiveTask();
        inst.systemDayTaskCanRetCount = systemDayTaskCanRetCount;
        inst.inited = true;
    }

    //重置任务状态为已经领取奖励
    public static void SetUserTaskReverted(int taskId)
    {
        if (inst.userTaskItems != null && inst.userTaskItems.Count > 0)
        {
            foreach (TaskItem item in inst.userTaskItems)
            {
                // Only the first item with this ID changes, because the loop stops at the match.
                // The item is shared with userTaskItemsByType, so the grouped view sees the new
                // state too.
                if (item.m_TaskID == taskId)
                {
                    item.m_TaskState = TaskItem.TaskItemState.TIS_Reverted;
                    break;
                }
            }
        }
        
    }

    //重置任务状态为已经领完奖励未完成的状态
    public static void SetUserTaskActive(int taskId)
    {
        if (inst.userTaskItems != null && inst.userTaskItems.Count > 0)
        {
            foreach (TaskItem item in inst.userTaskItems)
            {
                // Same first-match rule as SetUserTaskReverted, but the state is set back to
                // active.
                if (item.m_TaskID == taskId)
                {
                    item.m_TaskState = TaskItem.TaskItemState.TIS_Active;
                    break;
                }
            }
        }

    }

    //是否有已完成的任务
    public static bool IsHaveCompleteTask(GameValueDefine.TASK_TYPE taskType = GameValueDefine.TASK_TYPE.UNSET)
    {
        if (inst.userTaskItems != null && inst.userTaskItems.Count > 0)
        {
            foreach (TaskItem item in inst.userTaskItems)
            {
                // A taskType of UNSET (0) matches every item. Otherwise the item's type must equal
                // taskType exactly, unlike the bit test in GetTaskStateCountByType.
                if ((((int)taskType == 0) ? true : (item.GetTaskType() == taskType)) && item.m_TaskState == TaskItem.TaskItemState.TIS_Complete)
                    return true;
            }
        }
        return false;
    }

    public static int GetTaskStateCountByType(int taskType,TaskItem.TaskItemState taskState)
    {
        int ret = 0;
        if (inst.userTaskItems != null && inst.userTaskItems.Count > 0)
        {                        
            foreach (TaskItem item in inst.userTaskItems)
            {
                // A taskType of 0 counts every item in the given state. Otherwise an item counts
                // when its type shares any bit with the taskType mask.
                if (((((int)taskType) == 0) ? true :( ((int)item.GetTaskType() & taskType) > 0 )) && item.m_TaskState == taskState)
                    ret++;
            }
        }
        return ret;
    }

    /// <summary>
    /// The Optional and DefaultParameterValue attributes make EliteLine the type used when the
    /// caller omits the argument.
    /// </summary>
    public static bool IsHaveWaitActiveTask([Optional, DefaultParameterValue(GameValueDefine.TASK_TYPE.EliteLine)] GameValueDefine.TASK_TYPE taskType)
    {
        bool ret = false;
        if (inst.userTaskItems != null && inst.userTaskItems.Count > 0)
        {
            // The result is true only if some matching item waits for activation and no matching
            // item is failed or active. A failed or active item returns false at once, even after
            // a waiting one has set ret. For example, the states WaitActive then Active give
            // false.
            foreach (TaskItem item in inst.userTaskItems)
            {
                if ((((int)taskType == 0) ? true : (item.GetTaskType() == taskType)) && item.m_TaskState == TaskItem.TaskItemState.TIS_Failed)
                    return false;
                if ((((int)taskType == 0) ? true : (item.GetTaskType() == taskType)) && item.m_TaskState == TaskItem.TaskItemState.TIS_Active)
                    return false;
                if ((((int)taskType == 0) ? true : (item.GetTaskType() == taskType)) && item.m_TaskState == TaskItem.TaskItemState.TIS_WaitActive)
                    ret = true;
            }
        }
        return ret;
    }

    //是否有失败的任务
    public static bool IsHaveFaildTask(GameValueDefine.TASK_TYPE taskType = GameValueDefine.TASK_TYPE.UNSET)
    {
        if (inst.userTaskItems != null && inst.userTaskItems.Count > 0)
        {
            foreach (TaskItem item in inst.userTaskItems)
            {
                // Uses the same filter as IsHaveCompleteTask: 0 matches all types, otherwise the
                // types must be equal.
                if ((((int)taskType == 0)?true:(item.GetTaskType() == taskType)) && item.m_TaskState == TaskItem.TaskItemState.TIS_Failed)
                    return true;
            }
        }
        return false;
    }

    public static bool IsActiveUserTask(int taskId)
    {
        if (inst.userTaskItems != null && inst.userTaskItems.Count > 0)
        {
            foreach (TaskItem item in inst.userTaskItems)
            {
                // An unknown ID, or an item with that ID in any other state, gives false.
                if (item.m_TaskID == taskId && item.m_TaskState == TaskItem.TaskItemState.TIS_Active)
                    return true;
            }
        }
        return false;
    }

    public static bool IsCompleteUserTask(int taskId)
    {
        if (inst.userTaskItems != null && inst.userTaskItems.Count > 0)
        {
            foreach (TaskItem item in inst.userTaskItems)
            {
                if (item.m_TaskID == taskId && item.m_TaskState == TaskItem.TaskItemState.TIS_Complete)
                    return true;
            }
        }
        return false;
    }

    public void PackUserActiveTask()
    {
        // Entries are separated by ';' and each starts with the task ID before its first ','. For
        // "12,x;0,y;", Split gives three entries: "12,x" becomes an item, "0,y" is skipped because
        // its ID is 0, and the empty last entry is skipped for its length. int.Parse throws on a
        // non-numeric ID.
        string[] taskInfos = m_ActiveTaskList.Split(';');
        userTaskItems.Clear();
        foreach (string info in taskInfos)
        {
            if (info.Length > 0)
            {
                int taskId = int.Parse(info.Split(',')[0]);
                if (taskId > 0)
                {
                    // TaskItem parses the full entry itself; this method reads only the ID, to
                    // filter.
                    TaskItem t = new TaskItem(info);
                    userTaskItems.Add(t);                    
                    // The first item of a type creates that type's group list.
                    if (!userTaskItemsByType.ContainsKey((int)t.GetTaskType()))
                    {
                        userTaskItemsByType.Add((int)t.GetTaskType(), new List<TaskItem>());
                    }
                    userTaskItemsByType[(int)t.GetTaskType()].Add(t);
                }
            }
        }
    }
    public static List<TaskItem> GetActiveUserTaskItems()
    {
        // Returns the live list, not a copy. A later SetActiveTaskList or Clear empties and
        // refills this same object under the caller.
        return inst.userTaskItems;
    }

    public static void InitXmlTask(string id,string name,string type,string dest,string count,string desc,string award)
    {
        // id and count go through int.Parse, which throws on non-numeric text. The other fields
        // are passed to TaskItem as strings.
        TaskItem t = new TaskItem(int.Parse(id), name, type, dest, int.Parse(count), desc, award);
        // The first definition for an ID wins; later ones with the same ID are dropped without
        // notice.
        if (!inst.m_GameTaskItems.ContainsKey(t.m_TaskID))
        {
            inst.m_GameTaskItems.Add(t.m_TaskID, t);
        }        
    }

    public static TaskItem GetTaskItem(int id)
    {
        // Each GetTask* lookup returns a neutral value for an unknown ID: null for objects and
        // arrays, string.Empty for text and 0 for numbers.
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id];
        return null;
    }

    public static string GetTaskName(int id)
    {
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskName;
        return string.Empty;
    }

    public static string GetTaskType(int id)
    {
        // Returns the definition's type text, not the enum that TaskItem.GetTaskType gives for the
        // player's items.
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskType;
        return string.Empty;
    }

    public static int GetTaskOrder(int id)
    {
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskOrder;
        return 0;
    }

    public static string GetTaskDestination(int id)
    {
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskDestination;
        return string.Empty;
    }

    public static int GetTaskDestinationMaxCount(int id)
    {
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskDestinationMaxCount;
        return 0;
    }

    public static string GetTaskDescription(int id)
    {
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskDescription;
        return string.Empty;
    }

    public static int GetTaskAwardExperience(int id)
    {
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskAwardExperience;
        return 0;
    }

    public static int GetTaskAwardMoney(int id)
    {
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskAwardMoney;
        return 0;
    }

    public static int[,] GetTaskAwardProps(int id)
    {
        if (inst.m_GameTaskItems.ContainsKey(id))
            return inst.m_GameTaskItems[id].m_TaskAwardProps;
        return null;
    }
    public static void Clear()
    {
        // Resets only the player's task state. The definitions loaded by InitXmlTask stay cached.
        inst.m_ActiveTaskList = string.Empty;
        inst.inited = false;
        inst.userTaskItems.Clear();
    }
}
