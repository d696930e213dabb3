/*
 * Advances as soon as it starts, right after the base setup, so the step completes immediately.
 */
using UnityEngine;

public class GuideStepOverTrigger : GuideStepTrigger
{
    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        NextStep(this.gameObject);
    }
}
