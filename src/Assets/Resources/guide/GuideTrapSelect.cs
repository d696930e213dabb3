/*
 * Guide step for the PvE trap window that moves Hint_Arrow into the window and switches between
 * two arrow layouts by selection count. With nothing selected (setArrow0) the close button and the
 * window's own switch are disabled and the submit handler is removed; once something is selected
 * (setArrow) they are enabled and the handler is attached. A successful submit completes the step,
 * which unsubscribes both handlers, returns the arrow under HintManage at the origin and adds the
 * KeyGHint hint.
 */
using UnityEngine;

public class GuideTrapSelect : GuideTrigger {
	
	public string tipsText0;
	
	public string tipsText1;
	
	public Vector3 v30;
	
	public Vector3 v31;
	
	public Vector3 lineV30;
	
	public Vector3 lineV31;
	
	public Vector3 lineScaleV30;
	
	public Vector3 lineScaleV31;
	
	public override void StartTrigger(GuideModel model = null)
	{
		// The Q-key hint is cooled first so only the arrow guides the player during selection.
		HintManage.Instance.CoolHint(HintManage.warGuiHint.KeyQHint,false);
        warGUI.GuiObj["Hint_Arrow"].transform.parent = warPveTrapWin.Instance.transform;
		warGUIFloat.m_flotSwidth = true;
        warGUIBigMap.Instance.m_selfSwitch = false;
        warPveTrapWin.Instance.SelectLengthNum += trapCoun;
		
		setArrow0();
		
		base.StartTrigger(model);
	}
	
	/// <summary>
	/// Any nonzero count, e.g. 1 or 3, uses the second layout; zero returns to the first.
	/// </summary>
	void trapCoun(int Num)
	{
		if(Num == 0)
			setArrow0();
		else
			setArrow();
	}
	
	void setArrow0()
	{
        warPveTrapWin.Instance.m_selfSwitch = false;
		warPveTrapWin.Instance.submitTrap -= closeClick;
		warPveTrapWin.Instance.closeBunt.GetComponent<BoxCollider>().enabled = false;
		warGUI.GuiObj["Hint_Arrow"].transform.localPosition = v30;
		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_tips.text = tipsText0;
		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_flashOutLine.transform.localPosition = lineV30;
		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_flashOutLine.transform.localScale = lineScaleV30;
	}
	
	void setArrow()
	{
        warPveTrapWin.Instance.m_selfSwitch = true;
		warPveTrapWin.Instance.submitTrap += closeClick;
		warPveTrapWin.Instance.closeBunt.GetComponent<BoxCollider>().enabled = true;
		warGUI.GuiObj["Hint_Arrow"].transform.localPosition = v31;
		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_tips.text = tipsText1;
		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_flashOutLine.transform.localPosition = lineV31;
		warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_flashOutLine.transform.localScale = lineScaleV31;
	}
	
	void closeClick(bool result)
	{
		// A failed submit leaves the step running so the player can try again.
		if (result)
		{
			OnGuideStepOk();
			// After a successful submit the local player can no longer change shortcuts.
			PlayerInfo localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
			if (localPlayer != null)
				localPlayer.CanChangeShortCut = false;
		}
	}
	
	public override void OnGuideStepOk()
	{
        warPveTrapWin.Instance.SelectLengthNum -= trapCoun;
        warPveTrapWin.Instance.submitTrap -= closeClick;
        warPveTrapWin.Instance.m_selfSwitch = true;
        warGUI.GuiObj["Hint_Arrow"].transform.parent = warGUI.GuiObj["HintManage"].transform;
        warGUI.GuiObj["Hint_Arrow"].transform.localPosition = new Vector3(0, 0, 0);
		base.OnGuideStepOk();
		HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, false, 0);
	}
	
}
