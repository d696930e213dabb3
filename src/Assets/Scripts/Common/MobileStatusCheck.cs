/*
 * Handles device and payment notifications and app pause. A disconnect shows a tip whose
 * confirmation tears down panels and scenes, releases the RPC connection and returns to the SDK
 * loading flow. Leaving payment either hides the wait tip or replays the resume path. Pausing ends
 * the log session and resuming restarts it.
 */
using UnityEngine;
using GameProtocol;
using JALMENO.RPC;

public class MobileStatusCheck :MonoBehaviour {

    public void MobileNetDisconnect(string msg)
    {
        CallBackProtocolHelper.SetTipWindowMsg(GameTip.GetTip("CONN_DISS"), true, false, () => {
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DESTROY);
            ScenesDestoryControl.DestoryNow(false);
            RpcNetwork.connect.ReleaseConnection();
            SDKLoading.ReLoadToSDK();
        });
        
        
    }

    /// <summary>
    /// 登除java传来的回到处登陆界面
    /// </summary>
    /// <param name="message"></param>
    public void LogOut(string message)
    {
        SDKLoading.ReLoadToSDK();
    }

    /// <summary>
    /// java传过来退出充值界面
    /// </summary>
    /// <param name="msg"></param>
    public void GetPayExit(string msg)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.CLOSE_WAIT_TIP, false);
    }
    /// <summary>
    /// java传过来退出充值界面
    /// </summary>
    /// <param name="message"></param>
    public void QuitPay(string message)
    {
        // Reuses the resume branch, which sends the shop Pay event and restarts logging.
        OnApplicationPause(false);
    }


    void OnApplicationPause(bool pause)
    {
        print("++OnApplicationPause+++++++++++++++++++++++++" + pause);
        if (pause)
        {
            LogData.LogEnd();
        }
        else
        {
            WindowHelper.SendNotifyEvent(GameEnum.SHOP_EVENT.Pay, false);
            LogData.LogStart(StaticData.talkingDataAppId,CurrentBundleVersion.channelId);
        }


    }

}
