/*
 * Drives the role-selection guide. OnNetworkLoadedLevel starts the trigger itself, turns on guide
 * mode, and hooks the game-start and race-select close events. On game start it turns off auto
 * start and places the hint arrow over the race panel using the configured offsets. When race
 * selection closes, it moves the arrow back under HintManage and completes the step.
 */
using UnityEngine;

public class GuideListenPVEStart : GuideTrigger {
	
	public string hintTxt;//显示文字
	/// <summary>
	/// Local position given to the hint arrow after it is parented under "GUI_Race".
	/// </summary>
	public Vector3 arrowV3;
	/// <summary>
	/// outLineV3 and outLineScaleV3 position and scale the arrow's flashing outline within that
	/// parent.
	/// </summary>
	public Vector3 outLineV3;
	public Vector3 outLineScaleV3;
	
	public void OnNetworkLoadedLevel() {
		base.StartTrigger(null);
		warGUIcentre.Instance.GameStart += gameStart;
		warGUIraceSelect.Instance.closeEvent += gameFinishStart;
		warGUIcentre.Instance.m_GuideMode = true;
	}
	
	void gameStart(string warModel){
		warGUIraceSelect.Instance.autoStart = false;
		warGUIcentre.Instance.m_GuideMode = true;
		
		// The zero-delay Invoke defers rolePanel so it runs outside the GameStart callback instead
		// of being called directly.
		Invoke ("rolePanel", 0.0f);
	}
	
	void rolePanel(){
		warGUImask.Instace.hintText.text = hintTxt;
		// The arrow is re-parented first, so arrowV3 is applied in the race panel's local space.
		warGUI.GuiObj["Hint_Arrow"].transform.parent = warGUI.GuiObj["GUI_Race"].transform;
		warGUI.GuiObj["Hint_Arrow"].transform.localPosition = arrowV3;

		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_flashOutLine.transform.localPosition = outLineV3;
		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_flashOutLine.transform.localScale = outLineScaleV3;

		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_tips.text = "点选人物卡牌";
	}
	
	void gameFinishStart(int Num) {
		// Only the close handler is removed here; the GameStart subscription stays.
		warGUIraceSelect.Instance.closeEvent -= gameFinishStart;
		
		try {
			// A missing arrow or HintManage entry is caught and logged, and the step still
			// completes.
			warGUI.GuiObj["Hint_Arrow"].transform.parent = warGUI.GuiObj["HintManage"].transform;
			warGUI.GuiObj["Hint_Arrow"].transform.localPosition = new Vector3 (0, 0, 0);
		} catch {
			Debug.LogWarning ("There was no warGUI Hint_Arrow or hintManage Object!");
		}

		OnGuideStepOk();
	}
}
