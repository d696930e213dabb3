/*
 * Timer trigger that fills the "Hint_Text" panel with hintContent and shows it through AddHintGv.
 * nextStep schedules completion after m_InvokeTime seconds and hides the hint through
 * AddHintOther.
 */
using UnityEngine;

public class GuideHintListen : GuideTimerTrigger {
	
	/// <summary>
	/// 创建一个警示面板
	/// </summary>
	public bool m_imgSwicth = false;
	public string m_iconName;
	public string hintTitle;
	public string hintContent;
	public Vector3 iconScale;
	
	public override void StartTrigger(GuideModel model = null) {
			warGUI.GuiObj[ "Hint_Text"].GetComponent<HintText>().updateInf(hintContent);
			HintManage.Instance.AddHintGv(HintManage.warGuiHint.TextHint, true);
		base.StartTrigger(model);
	}
	
	public virtual void nextStep(){
		// Invoke finds OnGuideStepOk by name on this component, so renaming that method breaks the
		// call.
		base.Invoke("OnGuideStepOk", m_InvokeTime);
		HintManage.Instance.AddHintOther(HintManage.warGuiHint.TextHint, false);
	}
}
