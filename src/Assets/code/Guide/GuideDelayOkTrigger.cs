/*
 * Delays step completion by delayOkTime seconds through Invoke, and completes at once when the
 * delay is zero or negative.
 */
using UnityEngine;

public class GuideDelayOkTrigger : GuideTrigger
{
    public float delayOkTime;

    public override void OnGuideStepOk()
    {
        if (delayOkTime > 0f)
        {
            Invoke("GuideStepOk", delayOkTime);
        }
        else
        {
            base.OnGuideStepOk();
        }
    }

    void GuideStepOk()
    {
        base.OnGuideStepOk();
    }
}
