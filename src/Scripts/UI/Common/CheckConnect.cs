/*
 * Keeps a single persistent connection keeper. The first instance starts a timer that pings the
 * server while the user is online, handles the back key, and releases the connection on shutdown.
 * Later instances destroy themselves because the static onlyOne flag is already set.
 */
using UnityEngine;
using System;
using System.Threading;

public class CheckConnect : MonoBehaviour {

    bool isKeyDown = false;
    Timer timer;
    bool timerWait = true;
    static bool onlyOne = false;
    void Awake() {
        if (onlyOne) {
            NGUITools.Destroy(gameObject);
        } else {
            onlyOne = true;
            // The first ping comes after 1000 ms, then one every 20000 ms; the callback runs on a
            // thread-pool thread, not on Unity's main thread.
            timer = new Timer(KeepServerConn, null, 1000, 20000);
        }
    }

    void Start() {
        Console.I();
    }

    void Update() {
        // GetKey stays true while the key is held, so isKeyDown together with the 1.5 s Invoke
        // limits back handling to once per 1.5 s.
        if (!isKeyDown && Input.GetKey(KeyCode.Escape)) {
            isKeyDown = true;
            PlatformManager.CheckBackEvent();
            Invoke("ResetKeyDown", 1.5f);
        }
    }
    void ResetKeyDown() {
        isKeyDown = false;
    }
    /// <summary>
    /// 保持socket连接
    /// </summary>
    private void KeepServerConn(object obj) {
        // timerWait skips a tick while the previous RPC call has not yet returned.
        if (timerWait && UserDataHelper.GetPrivateUserData().hasOnline) {
            timerWait = false;
            RpcNetwork.RPC("h", null);
            timerWait = true;
        }
    }
    void OnDestroy() {
        LogData.LogEnd();
        // The web player cleans up on destroy; other platforms clean up on quit.
        if (Application.isWebPlayer) {
            if (RpcNetwork.connect != null) {
                RpcNetwork.connect.ReleaseConnection();
            }
            if (null != timer) {
                timer.Dispose();
            }
        }
    }
    void OnApplicationQuit() {
        if (!Application.isWebPlayer) {
            if (RpcNetwork.connect != null) {
                RpcNetwork.connect.ReleaseConnection();
            }
            if (null != timer) {
                timer.Dispose();
            }
        }
    }
    public static void Close() {
        if (RpcNetwork.connect != null) {
            RpcNetwork.connect.ReleaseConnection();
        }
    }
}
