/*
 * Timer step whose completion only deactivates the object, skipping all the base completion work.
 */
using UnityEngine;

public class GuideTimerOK : GuideTimerTrigger {
	
	public override void OnGuideStepOk()
	{
		gameObject.SetActive(false);
	}
}
