/*
 * Name and password login panel. A static instance set in Awake serves the static entry points, so
 * they need the panel to have woken first. A user who is already online skips straight to
 * LoginSucc without loading the lobby. LoginNow and SetUserName show a connecting popup and run
 * the login request through ThreadHelper.
 */
using UnityEngine;

public class LoginGame : MonoBehaviour {
    public enum LOGIN_GAME_DEF
    {
        LOGIN_BTN_STATUS,
    }

    public UIInput inputNameText;
    public UIInput inputPassText;
    public GameObject loginBtn;

    private bool colliderStatus;
    private bool updateCollider;

    private static LoginGame inst;

	void Awake() {
        inst = this;
        if (UserDataHelper.GetPrivateUserData().hasOnline)
        {
            LoginSucc(false);
            return;
        }

        inputNameText.text = string.Empty;
        inputPassText.text = string.Empty; 

        UIEventListener.Get(loginBtn).onClick = LoginNow;
	}

    private void RandomName(GameObject obj)
    {
        // Random.Range with ints excludes the upper bound, giving names from T0 to T999998.
        inputNameText.text = "T" + Random.Range(0, 999999);
    }

    void Update()
    {
        if (updateCollider)
        {
            SetBtnEnable(colliderStatus);
        }
    }

    public static void SetUserName(string userName)
    {
        inst.inputNameText.text = userName;
        inst.RobortLoginIn();
    }

    private void RobortLoginIn()
    {
        TipPopupWindowHelper.SetNoBtnWindowMsg("CONN_LOGIN_SERVER");
        ThreadHelper.RunThread(() => { Login(); });
    }

    public void LoginNow( GameObject caller)
    {
        // The exact name "throw error" divides by zero, so a DivideByZeroException leaves this
        // handler before any login starts.
        if (inputNameText.text == "throw error")
        {
            int y = 1;
            y--;
            int x = 1 / y;
        }

        // Names that are blank, whitespace only or fail the punctuation check only refocus the
        // name field.
        if (inputNameText.text.Trim().Length == 0 || !StringUtil.IsCorrectPunctuation(inputNameText.text))
        {
            inputNameText.selected = true;
            return;
        }

        SetBtnEnable(false);
        TipPopupWindowHelper.SetNoBtnWindowMsg("CONN_LOGIN_SERVER");
        ThreadHelper.RunThread(()=>{Login();});
	}

    public void Login()
    {
        JALMENO.RPC.LoginAction.Login(inputNameText.text, inputPassText.text);
    }

    public void OnNameSubmit(string txt)
    {
        LoginNow(gameObject);
    }

    public void OnPassSubmit(string txt)
    {
        LoginNow(gameObject);
    }

    public static void SetLoginBtnEnable(bool enable)
    {
        // Only records the wanted state, and Update applies it on Unity's main thread. Since
        // updateCollider is never cleared, the state is reapplied every frame after the first
        // call.
        inst.colliderStatus = enable;
        inst.updateCollider = true;
    }

    public static void LoginSucc(bool loadLobby =true)
    {
        // Destroys the parent object, taking the whole login panel with it.
        NGUITools.Destroy(inst.transform.parent.gameObject);


		Resources.UnloadUnusedAssets ();

		if (loadLobby)
		{
			LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY);
		}
		
    }

    private void SetBtnEnable(bool enable)
    {
        loginBtn.collider.enabled = inputNameText.enabled = enable;
    }

    public static void SetActive(bool act)
    {
        inst.gameObject.SetActive(act);
    }
}
