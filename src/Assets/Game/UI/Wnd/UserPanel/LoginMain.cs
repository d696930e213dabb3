/*
 * Holds the login screen root in a static instance. LoginSucc destroys it if present and unloads
 * unused assets, then loads the lobby only when loadLobby is true and the AI operation guide is
 * completed. EnableNow does nothing without an instance.
 */
using UnityEngine;

public class LoginMain : MonoBehaviour {
    private static LoginMain inst;
    void Awake()
    {
        inst = this;
        if (UserDataHelper.GetPrivateUserData().hasOnline)
        {
            LoginSucc(false);
            return;
        }
    }

    public static void LoginSucc(bool loadLobby = true)
    {
        if (inst != null)
        {
            NGUITools.Destroy(inst.gameObject);

            Resources.UnloadUnusedAssets();
        }

        LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
        if (info.IsCompletedGuide(GameEnum.GuideID.GUIDE_AI_OPERATE) && loadLobby)
        {
            LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY);
        }
    }

    public static void EnableNow(bool status)
    {
        if (inst)
            inst.gameObject.SetActive(status);
    }
}
