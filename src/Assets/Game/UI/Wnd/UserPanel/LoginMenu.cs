/*
 * Start menu with new-user and regular-user buttons; both disable the buttons, hide this menu and
 * show the LoginGame panel. Static helpers reach the single instance set in Awake.
 */
using UnityEngine;

public class LoginMenu : MonoBehaviour {
	public GameObject btn_newUser;
	public GameObject btn_regularUser;
	
	private static LoginMenu inst;
	
	private string tempUserName;
	
	public int guideMapId = 1;
	
	void Awake()
	{
		inst = this;
		// The device identifier followed by a random float between 0 and 1, regenerated on every
		// Awake.
		tempUserName = SystemInfo.deviceUniqueIdentifier + Random.value;
		UIEventListener.Get(btn_newUser).onClick += NewUser;
		UIEventListener.Get(btn_regularUser).onClick += RegularUser;
	}
	
	private void NewUser(GameObject go)
	{
		SetBtnEnable(false);
		gameObject.SetActive(false);
		LoginGame.SetActive(true);
	}

	private void RegularUser(GameObject go)
	{
		SetBtnEnable(false);
		gameObject.SetActive(false);
		LoginGame.SetActive(true);
	}
	
	public void SetBtnEnable(bool enable)
	{
		btn_newUser.collider.enabled = btn_regularUser.collider.enabled =  enable;
	}
	
	public static void SetLoginBtnEnable(bool enable)
	{
		inst.SetBtnEnable(enable);
	}
	
	public static string GetTempUserName()
	{
		return inst.tempUserName;
	}
	
	public static bool IsEnable()
	{
		if (inst != null)
		{
			return inst.gameObject.activeSelf;
		}
		return false;
	}

    /// <summary>
    /// Returns quietly without an instance; any exception from the quick-start request or the panel
    /// switch is swallowed.
    /// </summary>
    public static void LoginSucc()
    {
        try
        {
            if (inst == null)
                return;

            JALMENO.RPC.GuideAction.SendQuickStartPersonGame(inst.guideMapId, false);

			inst.gameObject.SetActive(false);
			
			LoadLinkModel.savePanelName = "RegUser";
        }
        catch { }
	}
	
	public static void SetEnable(bool e)
	{
		inst.gameObject.SetActive(e);
	}
}
