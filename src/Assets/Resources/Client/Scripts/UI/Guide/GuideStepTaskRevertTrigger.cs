/*
 * After a 0.4 second delay, selects the first of m_TaskIDs that the TaskList on the panel named
 * m_MissionPanel accepts.
 */
using UnityEngine;

public class GuideStepTaskRevertTrigger : GuideStepTrigger
{
    public int[] m_TaskIDs;
    public string m_MissionPanel;
    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        Invoke("SelectTaskItem", 0.4f);
    }

    public void SelectTaskItem()
    {
        try
        {
            foreach (var item in m_TaskIDs)
            {
                // Stops at the first ID for which SelectTaskItem returns true; later IDs are not
                // tried.
                if (GuideDisplayControl.names[m_MissionPanel].GetComponent<TaskList>().SelectTaskItem(item))
                {
                    return;
                }
            }           
        }
        catch
        {
            Debug.LogWarning("Cannot find out MissionPanel "+m_MissionPanel);
        }
    }
}
