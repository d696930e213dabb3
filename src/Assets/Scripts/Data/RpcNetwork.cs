/*
 * Sends a named call to the current login or lobby connection as one RpcFrame after normalising
 * the argument list. Failures are logged rather than thrown, and sends from different threads go
 * one at a time under a shared lock.
 */
using System;
using UnityEngine;

/// <summary>
/// 登录服/大厅服的调用：按方法名发送（帧见 RpcFrame）
/// </summary>
public static class RpcNetwork
{
    // 当前连接，没有连接时为 null
    public static RpcConnection connect;

    private static readonly object sendLock = new object();

    /// <summary>
    /// 调用格式里开头的 null（回调位）去掉；其后单独一个 object[] 时展开为参数
    /// </summary>
    public static void RPC(string name, params object[] args)
    {
        if (args == null)
        {
            args = new object[0];
        }
        if (args.Length > 0 && args[0] == null)
        {
            // Example: RPC("Buy", null, new object[] { 3, "gem" }) drops the null and unwraps the
            // inner array, so the arguments sent are 3 and "gem".
            object[] rest = new object[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            args = rest;
            if (args.Length == 1 && args[0] is object[])
            {
                args = (object[])args[0];
            }
        }

        // The static field is read once, so a concurrent change cannot make it null between the
        // check and the send.
        RpcConnection conn = connect;
        if (conn == null)
        {
            Debug.LogWarning("RpcNetwork: no connection, " + name + " not sent");
            return;
        }

        byte[] frame = RpcFrame.Write(name, args);
        if (frame == null)
        {
            Debug.LogError("RpcNetwork: " + name + " is too long");
            return;
        }
        // 心跳在计时器线程发送，发送在锁内
        lock (sendLock)
        {
            try
            {
                conn.Send(frame, frame.Length);
            }
            catch (Exception e)
            {
                Debug.LogWarning("RpcNetwork: " + name + " not sent: " + e.Message);
            }
        }
    }
}
