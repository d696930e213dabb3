/*
 * Timer-driven GUI guide step that adds nothing to GuideTimerGUI's start behavior.
 */
using UnityEngine;

public class GuideShowRouteTimerGUI : GuideTimerGUI
{
	public override void StartTrigger(GuideModel model = null)
	{
		base.StartTrigger(model);
	}
	
}
