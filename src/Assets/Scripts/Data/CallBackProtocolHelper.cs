/*
 * Shows tip popups from any thread. Calls made on the recorded main thread go straight to
 * TipPopupWindow, while others are queued onto the main thread through CoroutineDelegate.
 */
using System;
using System.Threading;

/// <summary>
/// 网络线程里弹出提示窗：转到主线程再交给 TipPopupWindow
/// </summary>
public static class CallBackProtocolHelper
{
    /// <summary>
    /// Stays -1 until Init runs. Managed thread ids are positive, so until then every call takes
    /// the queued path.
    /// </summary>
    private static int mainThreadId = -1;

    // 在主线程调用（UILoading.Awake），记下主线程
    public static void Init()
    {
        mainThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    public static void SetTipWindowMsg(string msg, bool showCloseBtn, bool autoClose)
    {
        // The overload without a callback passes null for the action.
        SetTipWindowMsg(msg, showCloseBtn, autoClose, null);
    }

    public static void SetTipWindowMsg(string msg, bool showCloseBtn, bool autoClose, Action action)
    {
        if (Thread.CurrentThread.ManagedThreadId == mainThreadId)
        {
            TipPopupWindow.SetTip(msg, showCloseBtn, autoClose, action);
        }
        else
        {
            CoroutineDelegate.SwitchToMainThread(() => TipPopupWindow.SetTip(msg, showCloseBtn, autoClose, action));
        }
    }
}
