/*
 * Shows either the old-cat panel or the plain text hint with hintTitle, depending on oldcatPanel,
 * then runs the base timer. On completion it hides the same panel, but only when m_InvokeTime is
 * above 0.
 */
using UnityEngine;

/// <summary>
/// 老猫面板显示用来提示
/// </summary>
public class GuideOldcatTalk : GuideTimerTrigger {
	
	public bool oldcatPanel = false;
	public HintManage.warGuiHint hintPanel;
	public string hintTitle;
	public string hintContent;
	/// <summary>
	/// Remembers which hint was shown, so OnGuideStepOk hides that same one.
	/// </summary>
	private HintManage.warGuiHint targetName;
	private string nameText;
	
	public override void StartTrigger(GuideModel model=null) {
		if (oldcatPanel) {
			targetName = HintManage.warGuiHint.oldCat;
			nameText = "Hint_OldCatPanel";
			
		} else {
			targetName = HintManage.warGuiHint.TextHint;
			nameText = "Hint_Text";
		}
		// If the panel entry is missing, a warning is logged and the timer still starts.
		try {
			HintManage.Instance.AddHintOther(targetName, true);
			warGUI.GuiObj[nameText].GetComponent<HintText>().updateInf(hintTitle);
		} catch {
			Debug.LogWarning("GuideOldcatTalk warGUI has no object!" + nameText);
		}
		base.StartTrigger(model);
	}
	
	public override void OnGuideStepOk() {
		if(m_InvokeTime > 0) {
			HintManage.Instance.AddHintOther(targetName, false);
		}
		base.OnGuideStepOk();
	}
}
