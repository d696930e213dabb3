/*
 * Manages the platform login sequence that runs before the game. Init records device and OS
 * information once and fixes the screen to landscape. LoginPlatform either initializes the
 * platform plugin, whose callbacks chain through login and a client version check, or, when no
 * platform is used, sets a fixed token and jumps straight to the version-complete step.
 * onCheckVersionComplete then stores the token and either runs a pending loginOverAction or loads
 * the SDKLoadControl scene. GetServerList separately downloads the server list and the event
 * bulletin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using LitJson;
using UnityEngine;
/// <summary>
/// SDK代理轻易别改
/// </summary>
public class SDKDelegate
{
    public enum SDKLoginType
    {
        Login2Full,         //直接进入完整登陆流程
        Login2ServerList,   //点击登陆按钮之后，进入服务器列表
    }
    public static bool isLoadOver=false;
    /// <summary>
    /// Guards Init, so repeated calls keep the first platformStart value.
    /// </summary>
    private static bool hasInit = false;
    /// <summary>
    /// Stays null until a login succeeds or the non-platform path sets it. If it is still null at
    /// the version check, the player is sent back to the full login.
    /// </summary>
    private static string mTokenid = null;
    public static SDKLoginType loginType;
    public static Action loginOverAction = null;
    public static Action loginSuccAction = null;
    private static Action<MonoBehaviour> us = null;
	private static bool platformStart = false;
    //初始化SDK
	public static void Init(bool platformStart)
	{
		if (hasInit == true)
			return;
		hasInit = true;
		
		SDKDelegate.platformStart = platformStart;

		GlobalData.g_deviceModel = SystemInfo.deviceModel;
		string str = SystemInfo.operatingSystem;
		// Example: "Android OS 4.4 / API-19" loses " OS " to become "Android4.4 / API-19", is cut
		// at the slash, and is trimmed to "Android4.4".
		str = str.Replace(" OS ", string.Empty);
		int slashIndex = str.IndexOf("/");
		if (slashIndex >= 0)
			str = str.Remove(slashIndex);
		str = str.Trim();
		GlobalData.g_operatingSystem = str;
		
		// The two assignments in a row leave the orientation at LandscapeRight, and portrait
		// autorotation is turned off.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.orientation = ScreenOrientation.LandscapeRight;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
	}

    //运行平台功能初始化---下面是SDK的初始化
    public static IEnumerator LoginPlatform()
    {
		// When loading has already finished once, waits half a second before starting again.
		if (isLoadOver)
        {
            yield return new WaitForSeconds(0.5f);
        }
        if (platformStart)
        {
            //国际服
            GlobalData.g_startPlatform = true;
            int appId = 0;
            string ua = "YOUR_APP_UA";
            int channelId = 4;
            int broadcasterId = 1;
            // The plugin callbacks carry the flow forward: onInitComplete registers the login
            // listeners, and onLoginComplete starts the version check.
            PlatformPlugin.Initialize(appId, ua, channelId, broadcasterId, onInitComplete, onInitError, onDownloadFileProgress);
        }
        else
        {
            GlobalData.g_startPlatform = false;
            mTokenid = "testlogin!";
            onCheckVersionComplete("ok");
        }
    }

    #region SDK方法接口
    //SDK初始化完成--下面是登录
    private static void onInitComplete(string message)
    {
        // The message is split on '#'. Fields 1 to 4 fill network info, IMEI, MAC and IP, each
        // only when present, and field 0 is not used. Example: "a#2#x" sets g_netInfo to 2 and
        // g_imei to "x".
        string[] split = message.Split('#');
        if (split.Length > 1)
            GlobalData.g_netInfo = int.Parse(split[1]);
        if (split.Length > 2)
            GlobalData.g_imei = split[2];
        if (split.Length > 3)
            GlobalData.g_mac = split[3];
        if (split.Length > 4)
            GlobalData.g_ip = split[4];
        PlatformPlugin.AddLoginListener(onLoginComplete, onLoginError, onRegisterComplete, onRegisterError);

        //启动统计
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("channel", "1");
        LogData.LogEvent(GameTip.GetTip("TD_LOGIN"), dic);
    }

    //SDK初始化错误
    private static void onInitError(PlatformError err)
    {

    }

    /// <summary>
    /// 登录完成回调
    /// </summary>
    /// <param name="tokenid"></param>
    private static void onLoginComplete(string tokenid)
    {
        //登陆成功统计
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("channel", "1");
        LogData.LogEvent(GameTip.GetTip("TD_REG"), dic);

        // The success action runs once and is then cleared, so a later login does not repeat it.
        if (loginSuccAction != null)
        {
            loginSuccAction();
            loginSuccAction = null;
        }


        mTokenid = tokenid;

        //拿到版本配置
        PlatformPlugin.CheckClientVersion(GlobalData.g_versionNumber, onCheckVersionComplete, onCheckVersionError, onDownloadFileProgress);
    }

    private static void onDownloadFileProgress(int cur, int max)
    {
        SDKLoading.DownloadFileProgress(cur, max);
    }

    //登录错误
    private static void onLoginError(PlatformError err)
    {

    }

    //注册完成
    private static void onRegisterComplete(string userid)
    {

    }
    //注册错误
    private static void onRegisterError(PlatformError err)
    {

    }

    //检查版本完成
    private static void onCheckVersionComplete(string message)
    {
        // The work is handed to a MonoBehaviour through CoroutineDelegate.ToU3D, so a coroutine
        // can be started from this static class.
        CoroutineDelegate.ToU3D((mb) =>
        {
            if (mTokenid == null)
            {
                loginType = SDKLoginType.Login2Full;
                PlatformManager.GameTips(GameTip.GetTip("CONN_MAINLOGIN_FAILED"));
                Application.LoadLevel("SDKLoadControl");
                return;
            }
            ServerListData.instance.tokenId = mTokenid;
            mb.StartCoroutine(LoadScene());
        });
    }

    private static System.Collections.IEnumerator LoadScene()
    {
        // A pending loginOverAction takes precedence: it switches the login type to the server
        // list and is cleared after one use. Otherwise SDKLoadControl loads, with activation held
        // back until progress reaches 0.9.
        if(loginOverAction != null)
        {
            loginType = SDKLoginType.Login2ServerList;
            loginOverAction();
            loginOverAction = null;
        }
        else
        {
            AsyncOperation asyncOpe = Application.LoadLevelAsync("SDKLoadControl");
            asyncOpe.allowSceneActivation = false;
            while (asyncOpe.progress < 0.9f)
            {
                yield return new WaitForEndOfFrame();
            }
            asyncOpe.allowSceneActivation = true;
        }
    }

    //检查版本失败
    private static void onCheckVersionError(PlatformError err)
    {
        // A failed version check shows a tip and reloads SDKLoadControl.
        PlatformManager.GameTips(GameTip.GetTip("CHECK_VERSION_ERROR"));
        Application.LoadLevel("SDKLoadControl");
    }
    #endregion

    /// <summary>
    /// The bulletin is requested only after the server list succeeds, and action runs only when
    /// both downloads succeed; any error shows a tip and stops the coroutine.
    /// </summary>
    public static IEnumerator GetServerList(System.Action action)
    {
        WWW download = new WWW(StaticData.SERVERLIST_URL);
        yield return download;
        if (string.IsNullOrEmpty(download.error))
        {
            ServerListData.InitServerList(JsonMapper.ToObject<System.Collections.Generic.List<ServerListInfo>>(download.text));
        }
        else
        {
            PlatformManager.GameTips(download.error);
            yield break;
        }

        download = new WWW(StaticData.EVENT_BULLETIN_URL);
        yield return download;
        if (string.IsNullOrEmpty(download.error))
        {
            ServerListData.EventBulletin = download.text;
        }
        else
        {
            PlatformManager.GameTips(download.error);
            yield break;
        }

        if (action != null)
        {
            action();
        }

    }

}
