/*
 * Multi-stage guide for changing role during waves. When spawning starts, it briefly shows a money
 * hint and hides the G-key object. On each next-wave notice it shows hintTxt1, blocks the G key,
 * shows the local player's arrow tip, and listens for a role entering the target area. That entry
 * shows the C-key hint and waits for race selection to close, which restores the G key, hides the
 * arrow and completes. Handlers are removed along the way so the sequence ends cleanly.
 */
using UnityEngine;

public class GuideListenRoleChang : GuideTrigger {

	public string hintTxt1;
	public string hintTxt2;
	public float m_InvokeTime;
	public string myTitle;
	public string myContent;

	public override void StartTrigger (GuideModel model = null)
	{
		base.StartTrigger (model);
		
		SpawnPlayerInGroup.Instance.OnStartSpawnMonster += OnStartSpawnMonster;
		// Both handlers run on the same spawn-start event; StartmonyShow removes itself only when
		// its hint is hidden.
		SpawnPlayerInGroup.Instance.OnStartSpawnMonster += StartmonyShow;
	}
	
	void StartmonyShow(){
		warGUI.GuiObj["Hint_PicText"].GetComponent<HintPicText>().updateInf( myContent, "moneyIcon" );
		HintManage.Instance.AddHintGv(HintManage.warGuiHint.PicTextHint, true);
		// The money hint stays up for m_InvokeTime seconds.
		Invoke("moneyhindPanel", m_InvokeTime);
	}
	public void moneyhindPanel(){
		HintManage.Instance.AddHintGv(HintManage.warGuiHint.PicTextHint, false);
		SpawnPlayerInGroup.Instance.OnStartSpawnMonster -= StartmonyShow;
	}
	
	public void OnStartSpawnMonster() {

		warGUI.GuiObj["Hint_Key_G"].SetActive(false);
		
		// Removing before adding keeps exactly one subscription even if spawning starts more than
		// once.
		SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave -= OnNoticeSpawnNextWave;
		SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave += OnNoticeSpawnNextWave;
	}
	
	public void OnNoticeSpawnNextWave(GameValueDefine.PVP_PVE gMode, int time, int wave, int difficultyMode) {
		warGUI.GuiObj["Hint_PicText"].GetComponent<HintPicText>().updateInf( hintTxt1, "jiji" );
		// Blocks the G key until roleSelvect sets it back to true.
		SpawnPlayerInGroup.m_GKeyDown = false;
		HintManage.Instance.AddHintGv(HintManage.warGuiHint.PicTextHint, true);
		// Same remove-then-add pattern, so repeated waves never register hintcKey twice.
		MonsterTargetPosition.Instance.DecTriggerEnterEvent(hintcKey);
		MonsterTargetPosition.Instance.AddTriggerEnterEvent(hintcKey);
		if(SpawnPlayerInGroup.Instance && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null) {
			// Casts the base role to RoleAttribute to reach m_ArrowTip and passes this trigger's
			// transform to ShowArrow.
			if(((RoleAttribute)(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)).m_ArrowTip != null && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute != null) {
				((RoleAttribute)(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)).m_ArrowTip.ShowArrow(true, transform);	
			}
		} else {
			Debug.LogWarning("GetLocalPlayerInfo Error!");
		}
	}
	
	/// <summary>
	/// Fires for any role entering the target area, because no local-player check is made, and
	/// removes itself after the first call.
	/// </summary>
	void hintcKey(RoleAttributeBase role) {
		HintManage.Instance.AddHintOther(HintManage.warGuiHint.PicTextHint, false);
		// Re-subscribes with the remove-then-add pattern so race selection closing calls
		// roleSelvect once.
		warGUIraceSelect.Instance.closeEvent -= roleSelvect;
		warGUIraceSelect.Instance.closeEvent += roleSelvect;
		HintManage.Instance.AddHintOther(HintManage.warGuiHint.KeyCHint, true);
		MonsterTargetPosition.Instance.DecTriggerEnterEvent(hintcKey);
	}
	
	/// <summary>
	/// Final stage: removes every remaining handler before completing, so later spawns or waves no
	/// longer reach this trigger.
	/// </summary>
	void roleSelvect(int Num) {
		warGUIraceSelect.Instance.closeEvent -= roleSelvect;
		SpawnPlayerInGroup.Instance.OnStartSpawnMonster -= OnStartSpawnMonster;
		SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave -= OnNoticeSpawnNextWave;
		
		try {
			// If a UI entry is missing, the warning is logged and the arrow cleanup and completion
			// still run.
			HintManage.Instance.AddHintOther(HintManage.warGuiHint.KeyCHint, false);
			SpawnPlayerInGroup.m_GKeyDown = true;
			warGUI.GuiObj["Hint_Key_G"].SetActive(true);
		} catch {
			Debug.LogWarning("There was no warGUI GuiObj with name Hint_Key_C or Hint_Key_G!");
		}
		

		if(SpawnPlayerInGroup.Instance && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null) {
			if(((RoleAttribute)(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)).m_ArrowTip != null && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute != null) {
				((RoleAttribute)(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)).m_ArrowTip.ShowArrow(false, transform);	
			}
		} else {
			Debug.LogWarning("GetLocalPlayerInfo Error!");
		}

		OnGuideStepOk();
	}
}
