/*
 * Quest record built either from a server status string plus static task data, or directly from
 * static task fields. It carries the comparers used to order quest lists, and it decides whether a
 * quest shows in the quest panel from its type and state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class TaskItem
{
    #region Comparer

    public enum TaskItemState
    {
		TIS_None, ///< 无
		TIS_WaitActive, ///< 等待接受状态
		TIS_Active,		///< 接受状态
		TIS_Complete,	///< 完成状态
		TIS_Reverted,	///< 已经移除状态
		TIS_Failed,		///< 失败状态
    }

    public sealed class TaskItemOrderComparer : IComparer<TaskItem>
    {
        public int Compare(TaskItem x, TaskItem y)
        {
            // Orders by the display order parsed from the task type field.
            return x.m_TaskOrder.CompareTo(y.m_TaskOrder);
        }
    }
    /// <summary>
    /// 按照任务ID排序
    /// </summary>
    public sealed class TaskItemIDComparer : IComparer<TaskItem>
    {
        public int Compare(TaskItem x, TaskItem y)
        {
            return x.m_TaskID.CompareTo(y.m_TaskID);
        }
    }
    /// <summary>
    /// 按照任务状态,任务ID排序
    /// </summary>
    public sealed class TaskItemIDAndCompleteComparer : IComparer<TaskItem>
    {
        public int Compare(TaskItem x, TaskItem y)
        {
            // Completed tasks sort before all others; any other pair, including two non-completed
            // tasks in different states, is ordered by task ID. Example: a completed task with ID
            // 9 sorts before an active task with ID 2.
            if (x.m_TaskState == TaskItemState.TIS_Complete || y.m_TaskState == TaskItemState.TIS_Complete)
            {
                if (x.m_TaskState != y.m_TaskState)
                {
                    return x.m_TaskState == TaskItemState.TIS_Complete ? -1 : 1;
                }
            }
            return x.m_TaskID.CompareTo(y.m_TaskID);
        }
    }
    #endregion

    #region Constructors
    public TaskItem(string info)
    {
        // Dynamic fields are parsed first, because the static lookup that follows is keyed by the
        // parsed m_TaskID.
        UpdateTaskItem(info);
        UpdateTaskItemStaticInfo();
    }

    public TaskItem(int taskID, string taskName, string taskType, string taskDestination, int taskDestinationMaxCount, string taskDescription, string awards)
    {
        m_TaskID = taskID;
        m_TaskName = taskName;
        // The type field may carry an order after a comma; for example "X,3" gives type "X" and
        // order 3. Without a comma the order stays 0.
        string[] element = taskType.Split(',');
        m_TaskType = element[0];
        if (element.Length > 1)
            m_TaskOrder = int.Parse(element[1]);
        m_TaskDestination = taskDestination;
        m_TaskDestinationMaxCount = taskDestinationMaxCount;
        m_TaskDescription = taskDescription;

        // Awards read as experience, money, then groups of three prop values, one row per group.
        // Example: "100,50,7,1,2" gives experience 100, money 50 and one row {7,1,2}. With at most
        // one extra value, m_TaskAwardProps stays null.
        string[] elements = awards.Split(',');
        try
        {
            m_TaskAwardExperience = int.Parse(elements[0]);
            m_TaskAwardMoney = int.Parse(elements[1]);
            if (elements.Length - 2 > 1)
            {
                m_TaskAwardProps = new int[(elements.Length - 2) / 3, 3];
                int j = 2;
                int n= 0;
                while (j < elements.Length)
                {
                    m_TaskAwardProps[n, 0] = int.Parse(elements[j]);
                    m_TaskAwardProps[n, 1] = int.Parse(elements[j + 1]);
                    m_TaskAwardProps[n, 2] = int.Parse(elements[j + 2]);
                    j += 3;
                    n++;
                }
            }
        }
        catch
        {
            // When parsing fails, the fields set before the failure keep their values and a
            // warning is logged.
            Debug.LogWarning("TaskItem awardsinfo error!" + awards);
        }
    }
    #endregion

    #region Interface

    public int m_TaskID{get;set;}
    public string m_TaskName{get;set;}

    // 任务类型
    public string m_TaskType{get;set;}
    public int m_TaskOrder{get;set;}
    public string m_TaskDestination{get;set;}
    public int m_TaskDestinationCurCount{get;set;}

    public int m_TaskDestinationMaxCount{get;set;}

    public int m_TaskAwardExperience{get;set;}

    public int m_TaskAwardMoney{get;set;}

    public int[,] m_TaskAwardProps{get;set;}

    public string m_TaskDescription{get;set;}

    public TaskItemState m_TaskState{get;set;}

    #endregion

	#region U3D管理服务器发来的数据

    /// <summary>
    /// 更新任务状态,进度,ID
    /// </summary>
    /// <param name="info"></param>
    public void UpdateTaskItem(string info)
    {
        string[] element = info.Split(',');
        try
        {
            m_TaskID = int.Parse(element[0]);
            m_TaskState = (TaskItemState)int.Parse(element[1]);
            // The status string is split on commas, with field 0 the ID, field 1 the state code
            // and field 3 the current progress; field 2 is not read.
            m_TaskDestinationCurCount = int.Parse(element[3]);
        }
        catch
        {
            // On failure, values parsed before the error stay and the rest keep their earlier
            // values.
            Debug.LogError("UpdateTaskItem error!" + info);
        }
    }

    private void UpdateTaskItemStaticInfo()
    {
        m_TaskName = TaskInfoHelper.GetTaskName(m_TaskID);
        m_TaskType = TaskInfoHelper.GetTaskType(m_TaskID);
        m_TaskOrder = TaskInfoHelper.GetTaskOrder(m_TaskID);
        m_TaskDestination = TaskInfoHelper.GetTaskDestination(m_TaskID);
        m_TaskDestinationMaxCount = TaskInfoHelper.GetTaskDestinationMaxCount(m_TaskID);
        m_TaskDescription = TaskInfoHelper.GetTaskDescription(m_TaskID);
        m_TaskAwardExperience = TaskInfoHelper.GetTaskAwardExperience(m_TaskID);
        m_TaskAwardMoney = TaskInfoHelper.GetTaskAwardMoney(m_TaskID);
        m_TaskAwardProps = TaskInfoHelper.GetTaskAwardProps(m_TaskID);
    }
	#endregion

    public GameValueDefine.TASK_TYPE GetTaskType()
    {
        // Enum.Parse throws if m_TaskType is not a TASK_TYPE name; the match is case-sensitive.
        return (GameValueDefine.TASK_TYPE)System.Enum.Parse(typeof(GameValueDefine.TASK_TYPE), m_TaskType);
    }

    public bool NeedShowInPanel()
    {
        GameValueDefine.TASK_TYPE taskType = this.GetTaskType();
        // EliteLine tasks always show; others show only while waiting, active or complete.
        if (taskType == GameValueDefine.TASK_TYPE.EliteLine)
        {
            return true;
        }
        else
        {
            return this.m_TaskState == TaskItem.TaskItemState.TIS_Active || this.m_TaskState == TaskItem.TaskItemState.TIS_Complete || this.m_TaskState == TaskItem.TaskItemState.TIS_WaitActive;
        }
    }
}
