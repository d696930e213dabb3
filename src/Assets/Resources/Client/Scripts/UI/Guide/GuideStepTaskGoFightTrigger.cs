/*
 * On start, selects m_TaskID in the task list and shows the go-fight button after 0.1 seconds.
 * Advancing flags a guide battle, requests a quick personal game on m_MapId, completes the step
 * and hides the button.
 */
using UnityEngine;
using JALMENO.RPC;

public class GuideStepTaskGoFightTrigger : GuideStepTrigger
{
    public int m_TaskID;
    public int m_MapId;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        try
        {
            TaskList.Instance.SelectTaskItem(m_TaskID);
            TaskInfo.Instance.Invoke("ShowGoFightButton", 0.1f);
        }
        catch
        {
            Debug.LogWarning("There is no TaskList component!");
        }
    }

    public override void NextStep(GameObject obj)
    {
        SetUpModel.isGuideBattle = true;
        GuideAction.SendQuickStartPersonGame(m_MapId, false);
        base.NextStep(obj);
        TaskInfo.Instance.HideGoFightButton();
    }
}
