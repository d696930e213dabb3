/*
 * Guide step that shows the G-key hint and completes once monster spawning starts, or completes at
 * once if spawning is already under way. It also lets the local player change shortcuts.
 */
using UnityEngine;

public class GuideGkey : GuideTrigger {

	public string hintText;

	public override void StartTrigger(GuideModel model = null) {
		base.StartTrigger(model);
		HintManage.Instance.CoolHint(HintManage.warGuiHint.KeyGHint, true);
		HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, true);
		if (!MonsterSpawn.isSpawning()) {
			// The handler removes itself before completing, so it runs once per start.
			SpawnPlayerInGroup.Instance.OnStartSpawnMonster += OnStartSpawnMonster;
		} else {
			OnGuideStepOk();
			HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, false);
		}

		// The shortcut flag is set only when the local player and its role attribute are both
		// present.
		if (SpawnPlayerInGroup.Instance) {
			PlayerInfo pInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
			if( pInfo != null && pInfo.m_RoleAttribute != null ){
				pInfo.CanChangeShortCut = true;
			}
		}
	}
	
	public void OnStartSpawnMonster(){
		SpawnPlayerInGroup.Instance.OnStartSpawnMonster -= OnStartSpawnMonster;
		OnGuideStepOk();
		HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, false);
	}
}
