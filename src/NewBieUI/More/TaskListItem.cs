/*
 * Holds one group of task rows under a UIGrid, keyed by task ID so each task has at most one
 * TaskListItemContent. InsertTaskItem creates a row or reuses the existing one, refills it when it
 * is handed a different task object, and asks the grid to lay out again. Clear destroys every row
 * and empties the map. IsHaveTaskItem and SelectTaskItem let TaskList look up and select rows
 * across all of its groups.
 */
using UnityEngine;
using System.Collections.Generic;

//taskitem container
public class TaskListItem : MonoBehaviour
{
    public GameValueDefine.TASK_TYPE taskDefault;
    public TaskListItemContent m_TaskItemPrefab;
    public UIButtonTween m_Title;

    /// <summary>
    /// Maps a task ID to its row; this map is what InsertTaskItem checks for duplicates and what
    /// Clear destroys.
    /// </summary>
    Dictionary<int, TaskListItemContent> m_TaskItemList = new Dictionary<int, TaskListItemContent>();
    UIGrid gridSort;
    static Dictionary<string, int> qp;
    void Awake()
    {
        // InsertTaskItem sets repositionNow on this grid, so the grid component must sit on the
        // same object.
        gridSort = GetComponent<UIGrid>();
    }
    
   public void SetTaskListItemType(string type)
    {
        switch (type)
        {
            case "MainLine":
                type = LanguageDef.Instance().TaskType_MainLine;
                break;
            case "SubLine":
                type = LanguageDef.Instance().TaskType_SubLine;
                break;
            case "DayLine":
                type = LanguageDef.Instance().TaskType_DayLine;
                break;
            case "MasterLine":
                type = LanguageDef.Instance().TaskType_MasterLine;
                break;
            case "GuildLine":
                type = LanguageDef.Instance().TaskType_GuildLine;
                break;
            default:
                break;
        }
    }
    public bool IsHaveTaskItem(TaskItem taskItem)
    {
        return m_TaskItemList.ContainsKey(taskItem.m_TaskID);
    }
    /// <summary>
    /// Searches the rows by the ID each one reports rather than by key, selects the first match and
    /// returns true; false lets TaskList.SelectTaskItem try the next group.
    /// </summary>
    public bool SelectTaskItem(int taskID)
    {
        foreach (TaskListItemContent item in m_TaskItemList.Values)
        {
            if (item.GetTaskItemID() == taskID)
            {
                item.Select();
                return true;
            }
        }
        return false;
    }

    public void Clear()
    {
        // Unity defers Destroy to the end of the frame, so the row objects still exist right after
        // this returns, while the map is emptied at once.
        foreach (TaskListItemContent taskitem in m_TaskItemList.Values)
        {
            Destroy(taskitem.gameObject);
        }
        m_TaskItemList.Clear();
    }

    public void InsertTaskItem(TaskItem taskItem)
    {
        TaskListItemContent tlic = null;
        // A new ID gets a fresh prefab clone that is registered under that ID before it is filled.
        if (!m_TaskItemList.ContainsKey(taskItem.m_TaskID))
        {
            tlic = Instantiate(m_TaskItemPrefab) as TaskListItemContent;
            tlic.transform.localPosition = Vector3.zero;
            tlic.transform.localScale = Vector3.one;
            m_TaskItemList.Add(taskItem.m_TaskID,tlic);
        }
        else
        {
            tlic = m_TaskItemList[taskItem.m_TaskID];
        }

        // This is a reference comparison, so the row is refilled and reparented only when it is
        // handed a different TaskItem object; reinserting the same object leaves the row as it is.
        if (taskItem != tlic.m_TaskItemInfo)
        {
            tlic.SetTaskListItemContent(taskItem);
            // Setting the parent keeps world scale and so changes local scale, which is why the
            // local scale is reset again right after.
            m_TaskItemList[taskItem.m_TaskID].transform.parent = transform;
            m_TaskItemList[taskItem.m_TaskID].transform.localScale = new Vector3(1f, 1f, 1f);
        }


        // This makes the grid lay out its children again on its next update.
        gridSort.repositionNow = true;
        tlic.gameObject.SetActive(false);
    }

    public void OnRevertTask(int taskID)
    {
    }
}
