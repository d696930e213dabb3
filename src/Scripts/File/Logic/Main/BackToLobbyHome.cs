/*
 * Back button panel: a click sends a BACK_RETURN notification and loads the lobby. The panel
 * answers the SAVE_PANEL notification by saving itself and the DESTROY notification by destroying
 * its object through ModelPools.
 */
using UnityEngine;

public class BackToLobbyHome : SavePanel
{
	public GameObject back;

	public override void OnAwake()
	{
		UIEventListener.Get(back).onClick = OnBackClick;
	}

	public override void OnEnableIt()
	{
		
	}

	public override void OnDisableIt()
	{
	}

	public override System.Enum GetTargetMark()
	{
		return null;
	}

	public override void ResumeNotify()
	{

	}

	void OnBackClick(GameObject obj)
	{
		WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.BACK_RETURN, null);
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY, null, true, true);
	}

	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.SAVE_PANEL)]
	void SavePanelIt(bool loadMainUI, bool useDefaultLobby)
	{
		// Both notification arguments are ignored; Save is called with fixed flags.
		Save(true, false);
	}

	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
	void DestroyNow()
	{
        ModelPools.Destroy(gameObject);
	}
}
