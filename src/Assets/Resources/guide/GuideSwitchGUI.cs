/*
 * Guide step that shows and then hides named warGUI elements, skipping names missing from
 * warGUI.GuiObj, then starts and at once completes itself, acting as an instant GUI switch in a
 * guide sequence.
 */
using UnityEngine;

public class GuideSwitchGUI : GuideTrigger {
	
	public string[] ShowGUIElement;
	
	public string[] HideGUIElement;
	
	public override void StartTrigger(GuideModel model = null)
	{
		CancelInvoke("OnGuideStepOk");
		
		if (ShowGUIElement.LongLength > 0)
		{
			for(int i = 0; i < ShowGUIElement.LongLength; i++)
			{
				string objName = ShowGUIElement[i];
				if(warGUI.GuiObj.ContainsKey(objName))
				{
					warGUI.showGameObj( warGUI.GuiObj[objName], true);
				}
			}
		}
		// Hiding runs after showing, so a name in both lists ends up hidden.
		if (HideGUIElement.LongLength > 0)
		{
			for(int i = 0; i < HideGUIElement.LongLength; i++)
			{
				string objName = HideGUIElement[i];
				if(warGUI.GuiObj.ContainsKey(objName))
				{
					warGUI.showGameObj( warGUI.GuiObj[objName], false);
				}
			}
		}
		base.StartTrigger(model);
		OnGuideStepOk();
	}
}
