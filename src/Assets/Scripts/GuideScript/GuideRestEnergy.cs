/*
 * Shows a picture-text hint made of hintContent and iconName. The step completes after timeLapse
 * seconds when timeLapseSwicth is set, otherwise when any role enters the MonsterTargetPosition
 * trigger area. Completion always hides the hint.
 */
using UnityEngine;

public class GuideRestEnergy : GuideTrigger {

	/// <summary>
	/// 剩余能量点创建的警示面板
	/// </summary>
	public string hintTitle;
	public string hintContent;
	public bool timeLapseSwicth = false;
	public float timeLapse = 0;
	public string iconName;
	public Vector3 iconScale;
	
	public override void StartTrigger(GuideModel model = null) {
			warGUI.GuiObj[ "Hint_PicText"].GetComponent<HintPicText>().updateInf( hintContent, iconName);
			HintManage.Instance.AddHintOther(HintManage.warGuiHint.PicTextHint, true);
		
		// Drops a pending timed completion from an earlier start, so a restart cannot finish
		// early.
		CancelInvoke("OnGuideStepOk");
		base.StartTrigger(model);
		if (timeLapseSwicth) {
			Invoke ("OnGuideStepOk", timeLapse);
		} else {
			MonsterTargetPosition.Instance.AddTriggerEnterEvent(gotoNext);
		}
	}
	
	/// <summary>
	/// Completes first and then removes itself, so only the first role that enters counts.
	/// </summary>
	void gotoNext (RoleAttributeBase role)
	{
		OnGuideStepOk();		
		MonsterTargetPosition.Instance.DecTriggerEnterEvent(gotoNext);
	}
	
	public override void OnGuideStepOk() {
		HintManage.Instance.AddHintOther(HintManage.warGuiHint.PicTextHint, false);
		base.OnGuideStepOk();
	}
}
