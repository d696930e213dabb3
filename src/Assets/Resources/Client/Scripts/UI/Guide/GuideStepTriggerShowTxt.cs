/*
 * NextStep here only unhooks the click listeners and does not complete the step. NotifyStepOK,
 * reached from the base completion, unhooks them and destroys the arrow.
 */
using UnityEngine;

public class GuideStepTriggerShowTxt : GuideStepTrigger {

    public override void NextStep(GameObject obj)
    {
        if (null != eventTrans && eventTrans.Length > 0)
        {
            foreach (var item in eventTrans)
            {
                UIEventListener.Get(item.gameObject).onClick -= NextStep;
            }
        }
    }

    public override void NotifyStepOK()
    {
        NextStep(this.gameObject);
        if (clone) Destroy(clone.gameObject);
    }
}
