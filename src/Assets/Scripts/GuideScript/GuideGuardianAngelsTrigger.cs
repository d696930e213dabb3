/*
 * Guide step that completes when the local player's role enters the MonsterTargetPosition trigger
 * area. It removes its enter handler when it completes.
 */
using UnityEngine;

public class GuideGuardianAngelsTrigger : GuideTrigger {

	public override void StartTrigger(GuideModel model = null) {
		base.StartTrigger(model);
		MonsterTargetPosition.Instance.AddTriggerEnterEvent( OnColliderGuardianAngels );
	}
	
	public void OnColliderGuardianAngels(RoleAttributeBase role) {
		// Any exception thrown while looking up the local player is swallowed, which leaves the
		// step unfinished.
		try{
			if(role == SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute) {
				OnGuideStepOk();
			}
		}catch{
		}
	}
	
	public override void OnGuideStepOk() {
		base.OnGuideStepOk();
		MonsterTargetPosition.Instance.DecTriggerEnterEvent( OnColliderGuardianAngels );
	}
}
