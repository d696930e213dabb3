/*
 * Shows a text hint built from hintContent, then waits for the local player's role to enter the
 * MonsterTargetPosition trigger. On completion it hides the hint and removes its enter handler.
 */
using UnityEngine;

/// <summary>
/// Guide显示找到无畏巨人模块
/// </summary>
public class GuideHintFindMonster : GuideTrigger {
	public string hintContent;

	public override void StartTrigger(GuideModel model = null) {
		HintManage.Instance.AddHintOther(HintManage.warGuiHint.TextHint, true);
		// Needs a "Hint_Text" entry that carries a HintText component; the hint is shown first and
		// its text is filled in after.
		warGUI.GuiObj["Hint_Text"].GetComponent<HintText>().updateInf(hintContent);
		MonsterTargetPosition.Instance.AddTriggerEnterEvent( OnColliderGuardianAngels );
		base.StartTrigger(model);
	}

	public void OnColliderGuardianAngels(RoleAttributeBase role) {
		try {
			if( role == SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute) {
				OnGuideStepOk();
			}
		}catch{
		}
	}

	public override void OnGuideStepOk() {
		// Hides the hint before the base completion moves the guide on, and removes the handler
		// afterwards.
		HintManage.Instance.AddHintOther(HintManage.warGuiHint.TextHint, false);
		base.OnGuideStepOk();
		MonsterTargetPosition.Instance.DecTriggerEnterEvent( OnColliderGuardianAngels );
	}
}
