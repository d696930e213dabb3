/*
 * Guide timer trigger that logs when the "Hint_FirstIcon" panel is missing from warGUI.GuiObj,
 * then hands control to the base trigger.
 */
using UnityEngine;

public class GuideFirstSkillIcon : GuideTimerTrigger {

	public int skillID = 0;
	private string panelName = "Hint_FirstIcon";

	public override void StartTrigger(GuideModel model = null) {
		if( warGUI.GuiObj.ContainsKey(panelName) ) {
		}else{
			Debug.Log("+++++++++++++++++++++++++++++++++++++++++++ skill panel not find");
		}
		// This runs whether or not the panel was found, so a missing panel only adds a log line.
		base.StartTrigger(model);
	}
	
	public override void OnGuideStepOk() {
		if( warGUI.GuiObj.ContainsKey(panelName) ) {
		}
		base.OnGuideStepOk();
	}
}
