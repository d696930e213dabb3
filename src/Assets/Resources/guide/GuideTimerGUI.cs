/*
 * Timer guide step that, when its named warGUI element exists and AnimSwicth is set, plays
 * AnimName on it with the SET_TRAP sound before the base timer starts; errors there are logged,
 * not thrown.
 */
using UnityEngine;

public class GuideTimerGUI : GuideTimerTrigger {
	
	public string ShowGUIElement;
	
	public string AnimName;
	
	public bool AnimSwicth;
	
	public override void StartTrigger(GuideModel model = null)
	{	
		try{
			if(warGUI.GuiObj.ContainsKey(ShowGUIElement) 
				&& AnimSwicth && AnimName != null)
                {
					warGUI.GuiObj[ShowGUIElement].animation.Play(AnimName);
                    BattleSceneAudio.Instance.PlayAudio(BattleSceneAudio.SET_TRAP);
                }
		}catch{
			Debug.LogWarning("GuideTimerGUI error!" + gameObject.name);
		}

		base.StartTrigger(model);
	}

	
	public override void OnGuideStepOk()
	{
		base.OnGuideStepOk();
	}
	
}
