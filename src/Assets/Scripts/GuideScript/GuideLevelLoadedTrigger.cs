/*
 * Guide step that waits for the group network login. Unless the configured role is AnyOne, it then
 * selects that role, sets the guide's visible and hidden panels, and fills the trap window with
 * the sting trap and the monsters from MonsterSpawn.GetMonsterIDs(0). It can also show the control
 * hint, and it always completes.
 */
using UnityEngine;
using static StaticData;

public class GuideLevelLoadedTrigger : GuideTrigger {

	public bool showCtrl = false;
	
	public RoleAct m_Role2Choice = RoleAct.CannonMan;

	protected override void Awake ()
	{
		base.Awake ();
		// The handler is subscribed only if SpawnPlayerInGroup exists at Awake; otherwise this
		// step is never completed through login.
		if( SpawnPlayerInGroup.Instance ){
			SpawnPlayerInGroup.Instance.OnNetWorkLoginGroupOk += OnNetWorkLoginGroupOk;
		}
	}

	public void OnNetWorkLoginGroupOk() {
		if (m_Role2Choice != RoleAct.AnyOne) {
			SpawnPlayerInGroup.Instance.SelectRace ((int)m_Role2Choice);
			
			string[] exShowPanel = new string[]{"GUI_Sight", "redEnergy", "blueEnergy","Pve_Tc"};//屏幕显示的内容
			string[] exHidePanel = new string[]{"GUI_Race","Pve_Score","Pvp_GameOver","Pvp_Score"};//不需要显示的窗口
			warGUIcentre.Instance.GUIGuideStart(exShowPanel, exHidePanel);

			RoleTraps[] traps = new RoleTraps[] { RoleTraps.RT_Sting };
			MonsterPrefabID[] monsters = MonsterSpawn.GetMonsterIDs(0);
			warGUI.GuiObj["GUI_TrapWin"].GetComponent<warPveTrapWin>().changIcon(monsters, traps);
		}
		// showCtrl is checked even when the role is AnyOne.
		if (showCtrl) {
			warGUI.showGameObj( warGUI.GuiObj["Hint_Ctr"], true);
		}
		OnGuideStepOk();
	}
}
