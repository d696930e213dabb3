// Stand-in for the channel SDK (sign-in and billing), which is not rebuilt: init and the version check answer ok,
// platform sign-in answers an error (no platform token), and billing always answers unpaid (the pay view is cancelled).
using System;
using UnityEngine;

public class PlatformError
{
    public PlatformError(string message)
    {
        Message = message;
    }

    public string Message { get; private set; }

    public override string ToString()
    {
        return Message;
    }
}

public static class PlatformPlugin
{
    private static string s_TestOrderId;
    private static int s_TestPaymentId;
    private static string s_TestPaymentType;

    public static void Initialize(int appId, string ua, int channelId, int broadcasterId, Action<string> onInitComplete,
        Action<PlatformError> onInitError, Action<int, int> onDownloadFileProgress)
    {
        Log("Initialize app " + appId + " channel " + channelId);
        onInitComplete("ok");
    }

    public static void AddLoginListener(Action<string> onLoginComplete, Action<PlatformError> onLoginError,
        Action<string> onRegisterComplete, Action<PlatformError> onRegisterError)
    {
        Log("sign-in is not available: no platform token");
        onLoginError(new PlatformError("platform sign-in is not available"));
    }

    public static void CheckClientVersion(string version, Action<string> onComplete, Action<PlatformError> onError, Action<int, int> onDownloadFileProgress)
    {
        Log("CheckClientVersion " + version + ": ok");
        onComplete("ok");
    }

    public static void SetGameInfoWhenLoginDone(string nickName, string serverName, string serverId, string roleId, string roleLevel)
    {
        Log("SetGameInfoWhenLoginDone " + nickName + " " + serverName + " " + serverId + " " + roleId + " " + roleLevel);
    }

    public static void OpenProfileView()
    {
        Log("OpenProfileView: no profile view");
    }

    // The pay view is cancelled: no order is made, so onChargeRequest is not called, unless a test set one order.
    public static void OpenPayCenterView(int payType, string uid, string nickName, string serverId, string serverName, string tokenId,
        int rate, int productId, string productType, int price, string productName, int amount, Action<string, int, string> onChargeRequest)
    {
        string orderId = s_TestOrderId;
        s_TestOrderId = null;
        if (orderId == null)
        {
            Log("OpenPayCenterView " + productName + " " + price + ": cancelled, unpaid");
            return;
        }
        Log("OpenPayCenterView " + productName + " " + price + ": order " + orderId + " requested (test), unpaid");
        onChargeRequest(orderId, s_TestPaymentId, s_TestPaymentType);
    }

    // For tests only: the next OpenPayCenterView reports this order as requested (still unpaid).
    public static void SetNextPayOrderForTests(string orderId, int paymentId, string paymentType)
    {
        s_TestOrderId = orderId;
        s_TestPaymentId = paymentId;
        s_TestPaymentType = paymentType;
    }

    private static void Log(string text)
    {
        Debug.Log("[Channel SDK stand-in] " + text);
    }
}

public static class PlatformManager
{
    public static void GameTips(string tip)
    {
        Debug.Log("[Channel SDK stand-in] tip: " + tip);
    }

    // The back key: the channel's exit dialog is not shown.
    public static void CheckBackEvent()
    {
        Debug.Log("[Channel SDK stand-in] back key");
    }
}
