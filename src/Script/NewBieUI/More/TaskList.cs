/*
 * Drives the task list view. It is a singleton that maps the task-type names main, sub and day to
 * their TaskListItem groups and fills those groups from the user's active tasks. When the object
 * is active, InitTaskList clears every group and starts the SetTaskList coroutine; when it is
 * inactive, it only marks the list as changed so Update reloads it later. SetTaskList inserts each
 * non-reverted task into its group, reveals the groups that got rows, clicks their titles, picks
 * one task to select and passes the list to GuideLoader. OnEnable hides empty groups and triggers
 * a reload every time the view is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaskList : MonoBehaviour
{
    static TaskList inst;
    public static TaskList Instance
    {
        get { return inst; }
    }

    public TaskListItem taskMainList;
    public TaskListItem taskDayList;
    public TaskListItem taskSubList;

    bool m_Changed = false;
    UITable table;
    string mainTypeString,dayTypeString,subTypeString;
    /// <summary>
    /// Keys are enum member names so they can be compared directly with the string in
    /// TaskItem.m_TaskType.
    /// </summary>
    public Dictionary<string, TaskListItem> m_TaskTypes = new Dictionary<string, TaskListItem>();

    void Awake()
    {
        // Set in Awake, so Instance stays null until this object has awoken.
        inst = this;
        table = GetComponent<UITable>();

        mainTypeString = System.Enum.GetName(typeof(GameValueDefine.TASK_TYPE), GameValueDefine.TASK_TYPE.MainLine);
        subTypeString = System.Enum.GetName(typeof(GameValueDefine.TASK_TYPE), GameValueDefine.TASK_TYPE.SubLine);
        dayTypeString = System.Enum.GetName(typeof(GameValueDefine.TASK_TYPE), GameValueDefine.TASK_TYPE.DayLine);

        if (taskMainList)
        {
            m_TaskTypes.Add(mainTypeString, taskMainList);
        }
        else
        {
            Debug.LogWarning("There was no taskMainList Item.Check the gameObject.");
        }

        if (taskSubList)
        {
            m_TaskTypes.Add(subTypeString, taskSubList);
        }
        else
        {
            Debug.LogWarning("There was no taskSubList Item.Check the gameObject.");
        }

        if (taskDayList)
        {
            m_TaskTypes.Add(dayTypeString, taskDayList);
        }
        else
        {
            Debug.LogWarning("There was no taskDayList Item.Check the gameObject.");
        }
    }

    void Update()
    {
        // InitTaskList sets this flag while the object is inactive and clears it once it runs
        // while active.
        if (m_Changed)
        {
            InitTaskList(TaskInfoHelper.GetActiveUserTaskItems());
        }
    }

    IEnumerator SetTaskList(List<TaskItem> taskList,bool insert)
    {
        // The short wait lets rows destroyed by Clear, which Unity removes at the end of the
        // frame, disappear before child counts are read below.
        yield return new WaitForSeconds(0.03f);
        // taskSelect ends up as the last completed main-line task in list order, and taskbak as
        // the smallest ID among the main-line tasks that are not complete.
        int taskSelect = -1 ,taskbak = -1;
        List<TaskItem> taskcompleted = new List<TaskItem>();
        foreach (TaskItem task in taskList)
        {
            if (task.m_TaskState == TaskItem.TaskItemState.TIS_Reverted)
            {
                continue;
            }
            // A group is registered lazily only for the three known type names; any other type
            // stays unregistered and is logged below.
            if (!m_TaskTypes.ContainsKey(task.m_TaskType))
            {
                if (task.m_TaskType == mainTypeString)
                {
                    m_TaskTypes.Add(task.m_TaskType, taskMainList);
                }
                if (task.m_TaskType == subTypeString)
                {
                    m_TaskTypes.Add(task.m_TaskType, taskSubList);
                }
                if (task.m_TaskType == dayTypeString)
                {
                    m_TaskTypes.Add(task.m_TaskType, taskDayList);
                }
            }
            
            if (m_TaskTypes.ContainsKey(task.m_TaskType))
            {
                if (insert)
                    m_TaskTypes[task.m_TaskType].InsertTaskItem(task);
                if (task.m_TaskType == mainTypeString)
                {
                    if (task.m_TaskState == TaskItem.TaskItemState.TIS_Complete)
                    {
                        taskSelect = task.m_TaskID;
                    }
                    else if (taskbak == -1 || taskbak > task.m_TaskID)
                    {
                        taskbak = task.m_TaskID;
                    }
                }

                if (task.m_TaskState == TaskItem.TaskItemState.TIS_Complete)
                {
                    taskcompleted.Add(task);
                }

            }
            else
            {
                Debug.LogWarning("There was no tasktype which is " + task.m_TaskType);
            }

           
        }
        foreach (TaskListItem item in m_TaskTypes.Values)
        {
            // Reveals the parent of every group that has rows; HideNoItemList does the reverse for
            // empty groups.
            if (item.transform.childCount > 0)
                item.transform.parent.gameObject.SetActive(true);
        }
        // A second wait runs after the groups are made active and before their titles are clicked.
        yield return new WaitForSeconds(0.1f);
        foreach (TaskListItem item in m_TaskTypes.Values)
        {
            if (item.transform.childCount > 0)
                item.m_Title.OnClick();
        }

        // Selection priority is a completed main-line task, then the first completed task of any
        // group, then the lowest-ID unfinished main-line task. For example, unfinished main-line
        // tasks 7 and 4 with nothing complete select 4.
        if (taskSelect != -1)
        {
            SelectTaskItem(taskSelect);
        }
        else if(taskcompleted.Count>0)
        {
            SelectTaskItem(taskcompleted[0].m_TaskID);
        }
        else if (taskbak != -1)
        {
            SelectTaskItem(taskbak);
        }
        
        if (GuideLoader.Instance != null)
        {
            GuideLoader.Instance.CheckGuideIDWithTask(taskList);
        }
    }
    /// <summary>
    /// Returns true when at least one task belongs to no group, judged by task ID through
    /// IsHaveTaskItem.
    /// </summary>
    bool IsHaveNewTask(List<TaskItem> taskList)
    {
        List<TaskItem> temp = new List<TaskItem>();
        TaskItem[] items = new TaskItem[taskList.Count];
        taskList.CopyTo(items, 0);
        temp.AddRange(items);
        foreach (TaskItem task in items)
        {
            foreach (TaskListItem item in m_TaskTypes.Values)
            {
                if (item.IsHaveTaskItem(task))
                {
                    temp.Remove(task);
                    break;
                }

            }
        }

        if (temp.Count > 0)
        {
            return true;
        }

        return false;
    }

    public void InitTaskList(List<TaskItem> taskList)
    {
        // A coroutine cannot be started on an inactive object, so the inactive branch only defers
        // the reload.
        if(gameObject.activeSelf)
        {
            foreach (TaskListItem item in m_TaskTypes.Values)
            {
                item.Clear();
            }
            StartCoroutine(SetTaskList(taskList,true));
            m_Changed = false;
        }
        else
        {
            if (IsHaveNewTask(taskList))
            {
               
            }
            m_Changed = true;
        }
    }

    public void HideNoItemList()
    {
        foreach (TaskListItem item in m_TaskTypes.Values)
        {
            if (item.transform.childCount <= 0)
                item.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tries each group in dictionary order and stops at the first one that finds the ID; if that
    /// group's title has playDirection Toggle, the title is clicked as well.
    /// </summary>
    public bool SelectTaskItem(int taskID)
    {
        foreach (TaskListItem item in m_TaskTypes.Values)
        {
            if(item.SelectTaskItem(taskID))
            {
                if(item.m_Title.playDirection==AnimationOrTween.Direction.Toggle)
                    item.m_Title.OnClick();
                return true;
            }
        }
        return false;
    }

    public void OnTaskRevert(int taskId)
    {
        if (taskId < 0)
            Debug.Log("Revert Task Error!");
    }

    public void OnEnable()
    {
        HideNoItemList();
        InitTaskList(TaskInfoHelper.GetActiveUserTaskItems());
    }
}
