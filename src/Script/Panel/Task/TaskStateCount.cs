/*
 * Badge that shows how many tasks of one inspector-set type are in one state, and hides itself
 * when there are none. It refreshes on enable and whenever it receives the UpdateTabInfo message.
 * The elite type in the wait-active state is a special case: the badge only signals that such a
 * task exists and always shows 1.
 */
using UnityEngine;

public class TaskStateCount : MonoBehaviour {

    public GameValueDefine.TASK_TYPE taskType;// Setting By Inspector System,Don't Change.
    public GameObject countShow;// Setting By Inspector System,Don't Change.
    public UILabel count;// Setting By Inspector System,Don't Change.
    public TaskItem.TaskItemState taskState =  TaskItem.TaskItemState.TIS_Complete;// Setting By Inspector System,Don't Change.

    void UpdateTabInfo()
    {
        UpdateTaskStateCount();
    }

    void OnEnable()
    {
        UpdateTaskStateCount();
    }

    public void UpdateTaskStateCount()
    {
        //is eliteTask need show
        if (taskType == GameValueDefine.TASK_TYPE.EliteLine && taskState == TaskItem.TaskItemState.TIS_WaitActive)
        {
            if (TaskInfoHelper.IsHaveWaitActiveTask(GameValueDefine.TASK_TYPE.EliteLine))
            {
                if (count)
                {
                    count.text = 1.ToString();
                }
                if (countShow)
                {
                    countShow.SetActive(true);
                }
            }
            else
            {
                if (countShow)
                {
                    countShow.SetActive(false);
                }
            }
        }
        else
        {
            int countTask = TaskInfoHelper.GetTaskStateCountByType((int)taskType, taskState);
            // The badge is hidden when the count is zero, and also when no label is set even if
            // the count is positive.
            if (count && countTask > 0)
            {
                count.text = countTask.ToString();
                if (countShow)
                {
                    countShow.SetActive(true);
                }
            }
            else
            {
                if (countShow)
                {
                    countShow.SetActive(false);
                }
            }
        }
     }
}
