/*
 * One selectable task row shows a task's name, a checkmark when that task is complete, and a
 * background tint for its selection state. A static field records the selected row across all
 * instances. Selecting a row therefore untints the previous one and sends the new task to TaskInfo
 * to show its details.
 */
using UnityEngine;
using System.Collections;

public class TaskListItemContent : MonoBehaviour
{
    public TaskItem m_TaskItemInfo;
    public UILabel m_TaskName;
    public UISlicedSprite m_TaskBackground;
    public UIFilledSprite m_Checkmark;
    public GameObject m_Mission;

    public string dyncColliderFunction = "DyncControlCollider";

    void Awake()
    {
        // Clicks on the mission object and calls to Select both go through ClickBtn.
        UIEventListener.Get(m_Mission).onClick += ClickBtn;
        m_Checkmark.gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        Destroy(GetComponent<UIPanel>());
    }

    public void SetTaskListItemContent(TaskItem task)
    {
        m_TaskItemInfo = task;
        m_TaskName.text = task.m_TaskName;
        if (task.m_TaskState ==  TaskItem.TaskItemState.TIS_Complete)
        {
        }
    }
    void OnEnable()
    {
        // Each activation resets the tint to unselected and rechecks the checkmark after 0.1 s;
        // the static selection itself is not cleared here.
        StartCoroutine(TaskTaste());
        UnSelect();
    }
    IEnumerator TaskTaste()
    {
        yield return new WaitForSeconds(0.1f);
        // A row with no task keeps whatever checkmark state it already had.
        if (m_TaskItemInfo != null)
        {
            if (m_TaskItemInfo.m_TaskState == TaskItem.TaskItemState.TIS_Complete)
            {
                m_Checkmark.gameObject.SetActive(true);
                m_Checkmark.color = Color.white;
            }
            else
            {
                m_Checkmark.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Shared by all rows: the single row currently shown as selected.
    /// </summary>
    static TaskListItemContent m_CurSelectItem;

    public void UnSelect()
    {
        m_TaskBackground.color = new Color(0.5f, 0.16f, 0.16f, 0.4f);
    }
    public void Select()
    {
        ClickBtn(gameObject);
    }

    /// <summary>
    /// Returns -1 when no task is set, because reading the ID then throws and the exception is
    /// caught.
    /// </summary>
    public int GetTaskItemID()
    {
        try
        {
            return m_TaskItemInfo.m_TaskID;
        }
        catch
        {
            return -1;
        }
    }

    private void ClickBtn(GameObject go)
    {
        // Clicking the row that is already selected does nothing. Otherwise this row is tinted,
        // its task details are shown, the previous row is untinted, and this row is recorded as
        // selected.
        if (m_CurSelectItem != this)
        {
            m_TaskBackground.color = new Color(1f, 0.5f, 0.5f, 0.4f);
            TaskInfo.Instance.ShowTaskItemInfo(m_TaskItemInfo);
            if (m_CurSelectItem)
            {
                m_CurSelectItem.UnSelect();
            }
            m_CurSelectItem = this;
        }
    }
}
