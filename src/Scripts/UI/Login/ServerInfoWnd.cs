/*
 * The login server picker. It shows the recommended, last-used and selected servers, and it pings
 * every listed server every three seconds while active, colouring the selected server's ping and
 * state. Confirming stores the choice in ServerConfig and starts the login. ServerListData holds
 * the list and the current choice, and this window mirrors them. isLogin blocks new selections and
 * repeated confirms while a login is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JALMENO;
using Net;

using UnityEngine;

public class ServerInfoWnd : MonoBehaviour
{
    public enum Action
    {
        LoginBack,
    }

    public GameObject sServerInfoBackground;

    public UITexture sServerInfoForeground;

    public EffectController serverChangeEffect;

    public TweenAlpha serverChangeAlpha;

    public AudioClip serverChangeAudio;

    public UILabel pingTxt;

    public GameObject[] pingIcon;

    public GameObject[] serverStates;

    public GameObject lastServer;

    public UITexture lastServerIcon;

    public GameObject recommendServer;

    public UITexture recommendServerIcon;

    public GameObject loginServer;

    public EffectController[] loginEffects;

    public AudioClip loginAudio;

    public GameObject loginWnd;

    public GameObject changeLeft;

    public GameObject changeRight;

    public UILabel eventBulletin;

    private ServerListInfo recommendServerListInfo;

    private ServerListInfo lastServerListInfo;

    private ServerListInfo selectServerListInfo;

    private bool isLogin;

    private Vector2 startPos;

    private Vector2 direction;

    private bool directionChosen;

    /// <summary>
    /// Set in Awake to the most recently awakened window.
    /// </summary>
    public static ServerInfoWnd Instance
    {
        get;
        set;
    }

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(loginServer).onClick = OnSelectServer;
        UIEventListener.Get(changeLeft).onClick = OnSelectLeftServer;
        UIEventListener.Get(changeRight).onClick = OnSelectRightServer;
        UIEventListener.Get(lastServer).onClick = OnSelectLastServer;
        UIEventListener.Get(recommendServer).onClick = OnSelectRecommendServer;
        lastServer.SetActive(false);
        recommendServer.SetActive(false);
        // In the MainGUI scene this window starts hidden and the login window is shown. Elsewhere
        // the window hides if the user is already online; otherwise it fills its data after a 0.2
        // second delay.
        if (Application.loadedLevelName == "MainGUI")
        {
            loginWnd.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
            if (info != null && info.hasOnline)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Invoke("InitData", 0.2f);
            }            
            loginWnd.SetActive(false);
        }        
    }

    public UILabel version;

    public void SetVersion()
    {
      
        if (version)
        {       
            version.text = "版本号：" + CurrentBundleVersion.version;
        }
        
    }

    void OnEnable()
    {
        Camera uiCam = NGUITools.FindCameraForLayer(gameObject.layer);
        // The UI camera's audio is stopped while this window shows and played again in OnDisable.
        if (null != uiCam) uiCam.audio.Stop();
        // In the editor, LoginMain is switched off and the data is filled at once instead of
        // waiting for the Awake delay.
        if (UnityEngine.Application.isEditor)
        {
            LoginMain.EnableNow(false);
            InitData();
        }
        eventBulletin.text = ServerListData.EventBulletin;
        // The ping loop runs until the GameObject is deactivated or destroyed, since Unity stops a
        // MonoBehaviour's coroutines then.
        StartCoroutine(CheckServerPing());
    }

    void OnDisable()
    {
        Camera uiCam = NGUITools.FindCameraForLayer(gameObject.layer);
        if (null != uiCam) uiCam.audio.Play();
    }

    private void OnSelectLeftServer(GameObject go)
    {
        ShowPrevSelectServerInfo();
    }

    private void OnSelectRightServer(GameObject go)
    {
        ShowNextSelectServerInfo();
    }

    /// <summary>
    /// The view is updated first and the shared selection second. A null last server is ignored by
    /// ShowSelectServerInfo but is still passed on to SetSelectServerInfo.
    /// </summary>
    private void OnSelectLastServer(GameObject go)
    {
        ShowSelectServerInfo(lastServerListInfo);
        ServerListData.SetSelectServerInfo(lastServerListInfo);
    }

    private void OnSelectRecommendServer(GameObject go)
    {
        ShowSelectServerInfo(recommendServerListInfo);
        ServerListData.SetSelectServerInfo(recommendServerListInfo);
    }

    private void OnSelectServer(GameObject go)
    {
        // Repeated clicks are ignored until isLogin is cleared by the login callback, or by
        // LoginServer finding the server not ready.
        if (isLogin)
        {
            return;
        }
        isLogin = true;

        if (loginEffects != null)
        {
            foreach (EffectController entry in loginEffects)
            {
                entry.Play();
            }
        }

        if (loginAudio != null)
        {
            AudioSource.PlayClipAtPoint(loginAudio, Vector3.zero);
        }
        // Effects and sound play first, and the real login starts half a second later.
        Invoke("LoginServer", 0.5f);
    }

    private void LoginServer()
    {
        // Cancelling drops any other queued LoginServer call, so one confirm leads to one login.
        CancelInvoke("LoginServer");

        // A server marked NotReady shows the closed tip and unlocks the picker instead of logging
        // in. The code reads selectServerListInfo without a check, so a server must be selected
        // before confirming.
        if (selectServerListInfo.serverStatus == ServerListInfo.Status.NotReady)
        {
            PopupTipInfoMsg.SetMsg("SERVER_CLOSED");
            isLogin = false;
            return;
        }

        // The chosen server is saved as the last login and copied into ServerConfig before the
        // analytics event and the login, so later steps read it from there.
        ServerListData.SetLastLoginServer(selectServerListInfo);
        ServerConfig.Instance.selectServerListInfo = selectServerListInfo;
        ServerConfig.Instance.serverId = selectServerListInfo.serverId;
        ServerConfig.Instance.serverName = selectServerListInfo.serverName;
        ServerConfig.Instance.loginIP = selectServerListInfo.serverAddress;
        Dictionary<String, System.Object> dict = new Dictionary<String, System.Object>();
        dict.Add("serverId", selectServerListInfo.serverId);
        dict.Add("serverName", selectServerListInfo.serverName);
        LogData.LogEvent(GameTip.GetTip("TD_SELECT_SERVER"), dict);
        // The editor hands over to LoginMain, while builds run the login on a worker thread.
        if (Application.isEditor)
        {
            LoginMain.EnableNow(true);
        }
        else
        {
            ThreadHelper.RunThread(() => Login());
        }
    }

    public void Login()
    {
        // The callback passed here clears isLogin, so the picker accepts input again whenever
        // LoginAction invokes it.
        JALMENO.RPC.LoginAction.Login(ServerListData.instance.tokenId, () => { isLogin = false; });
    }

    /// <summary>
    /// Fills the recommended, last and selected slots from ServerListData and shows the version
    /// label.
    /// </summary>
    private void InitData()
    {
        ShowRecommendServerInfo(ServerListData.GetRecommendServer());
        ShowLastServerInfo(ServerListData.GetLastLoginServer());
        ShowSelectServerInfo(ServerListData.GetSelectServerInfo());
        SetVersion();
    }

    private IEnumerator CheckServerPing()
    {
        List<ServerListInfo> serverListInfos = ServerListData.GetServerList();
        // A null or empty list at start ends the loop for good. The list is read once, so the loop
        // keeps pinging the same collection.
        if (serverListInfos == null || serverListInfos.Count == 0)
        {
            yield break;
        }
        while (true)
        {
            foreach (ServerListInfo serverListInfo in serverListInfos)
            {
                // Each finished ping refreshes the selected server's display. With five servers,
                // that means up to five refreshes every three seconds.
                serverListInfo.PingNow(this, () => SwitchServerTime());
            }
            yield return new WaitForSeconds(3.0f);
        }
    }

    /// <summary>
    /// Only the selected server is shown, and nothing happens until one is set.
    /// </summary>
    private void SwitchServerTime()
    {
        if (selectServerListInfo != null)
        {
            // A negative ping time means timeout: grey text, with the ping icons left as they
            // were.
            if (selectServerListInfo.pingTime < 0)
            {
                pingTxt.text = "time out";
                pingTxt.color = Color.gray;
                pingTxt.effectColor = Color.gray;
            } 
            else
            {
                pingTxt.text = selectServerListInfo.pingTime + " ms";
                // Bands are above 100 ms for icon 2, 51 to 100 ms for icon 1, and 0 to 50 ms for
                // icon 0. For example, 75 ms shows "75 ms" with icon 1 and orange glow.
                if (selectServerListInfo.pingTime > 100)
                {
                    pingTxt.color = new Color(160f/255, 70f/255, 0f/255);
                    pingTxt.effectColor = new Color(255f/255, 56f/255, 0f/255);
                    ShowPingIcon(2);
                }
                else if (selectServerListInfo.pingTime > 50)
                {
                    pingTxt.color = new Color(160f/255, 70f/255, 0f/255);
                    pingTxt.effectColor = new Color(255f/255, 175f/255, 0f/255);
                    ShowPingIcon(1);
                }
                else
                {
                    pingTxt.color = new Color(120f/255, 160f/255, 0f/255);
                    pingTxt.effectColor = new Color(0f/255, 120f/255, 0f/255);
                    ShowPingIcon(0);
                }
            }
            // Hot servers show state marker 1, and every other status shows marker 0.
            switch (selectServerListInfo.serverStatus)
            {
                case ServerListInfo.Status.Hot:
                    ShowServerState(1);
                    break;
                default:
                    ShowServerState(0);
                    break;
            }
        }
    }

    private void ShowPingIcon(int index)
    {
        // Only the icon at index is activated, so -1 or any index outside the array hides them
        // all.
        for (int i = 0; i < pingIcon.Length; i++)
        {
            if (i == index)
            {
                pingIcon[i].SetActive(true);
            }
            else
            {
                pingIcon[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// A null server stores null and leaves the recommend button's active state unchanged.
    /// </summary>
    private void ShowRecommendServerInfo(ServerListInfo serverListInfo)
    {
        recommendServerListInfo = serverListInfo;
        if (serverListInfo != null)
        {
            recommendServer.SetActive(true);
        recommendServerIcon.mainTexture = Resources.Load("GUI/Icon/ServerList/" + serverListInfo.icon) as Texture2D;
        }
    }

    /// <summary>
    /// A null server stores null and leaves the last-server button's active state unchanged.
    /// </summary>
    private void ShowLastServerInfo(ServerListInfo serverListInfo)
    {
        lastServerListInfo = serverListInfo;
        if (serverListInfo != null)
        {
            lastServer.SetActive(true);
        lastServerIcon.mainTexture = Resources.Load("GUI/Icon/ServerList/" + serverListInfo.icon) as Texture2D;
    }

    }

    private void ShowSelectServerInfo(ServerListInfo serverListInfo)
    {
        // The call is ignored during login, for the server already shown, and for null. This also
        // keeps the change effect from replaying when the same server is picked twice.
        if (isLogin || selectServerListInfo==serverListInfo || serverListInfo == null)
            return;
        selectServerListInfo = serverListInfo;
        // The indicators are cleared before SwitchServerTime refills them from the new server's
        // ping and status.
        ShowPingIcon(-1);
        ShowServerState(-1);
        pingTxt.text = string.Empty;
        SwitchServerTime();
        if (serverChangeEffect)
        {
            serverChangeEffect.Play();
        }
        if (serverChangeAudio)
        {
            AudioSource.PlayClipAtPoint(serverChangeAudio, Vector3.zero);
        }
        if (string.IsNullOrEmpty(serverListInfo.icon))
        {
            // The default icon name is written back into the server info, so later reads of its
            // icon see it too.
            serverListInfo.icon = "Server2";
        }
        // The selected view loads the icon's "b" variant, while the small buttons use the plain
        // icon name.
        sServerInfoForeground.mainTexture = Resources.Load("GUI/Icon/ServerList/" + serverListInfo.icon + "b") as Texture2D;
        if (serverChangeAlpha)
        {
            // Reset before Play restarts the fade from the beginning on every change.
            serverChangeAlpha.Reset();
            serverChangeAlpha.Play(true);
        }
    }

    private void ShowServerState(int index)
    {
        for (int i = 0; i < serverStates.Length; i++)
        {
            if (i == index)
            {
                serverStates[i].SetActive(true);
            }
            else
            {
                serverStates[i].SetActive(false);
            }
        }
    }

    public void ShowPrevSelectServerInfo()
    {
        // ServerListData decides the stepping order, and the result passes the same checks as any
        // other selection.
        ShowSelectServerInfo(ServerListData.GetPrevSelectServerInfo());
    }

    public void ShowNextSelectServerInfo()
    {
        ShowSelectServerInfo(ServerListData.GetNextSelectServerInfo());
    }
}
