/*
 * Wraps one socket. The constructor starts a background thread that reads frames through RpcFrame,
 * parses each into a method name and arguments, and hands them to LoadAllCustomRPC.Dispatch. This
 * continues until the read reports the end or throws. closed is set by ReleaseConnection or when
 * the loop ends, and IsConnected reports its opposite.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// 与登录服/大厅服的一条 TCP 连接：后台线程收帧，解出方法名与参数交给 LoadAllCustomRPC
/// </summary>
public class RpcConnection
{
    private readonly Socket socket;
    private volatile bool closed;

    public RpcConnection(Socket socket)
    {
        this.socket = socket;
        Thread thread = new Thread(ReceiveLoop);
        // A background thread does not keep the process alive when the game exits.
        thread.IsBackground = true;
        thread.Name = "RpcConnection";
        thread.Start();
    }

    public bool IsConnected
    {
        get { return !closed; }
    }

    public void Send(byte[] data, int len)
    {
        // Writes the first len bytes synchronously on the calling thread.
        socket.Send(data, 0, len, SocketFlags.None);
    }

    public void ReleaseConnection()
    {
        // closed is set before the socket closes, so the exception this causes in the receive
        // thread is not logged as a warning.
        closed = true;
        // The global is cleared only while it still points here, so releasing an old link never
        // drops a newer one.
        if (RpcNetwork.connect == this)
        {
            RpcNetwork.connect = null;
        }
        socket.Close();
    }

    private void ReceiveLoop()
    {
        byte[] body;
        try
        {
            while (RpcFrame.Receive(socket, out body))
            {
                string name;
                object[] args;
                // A frame that fails to parse is logged and skipped, and reading continues.
                if (!RpcFrame.Read(body, out name, out args))
                {
                    Debug.LogWarning("RpcConnection: bad frame (" + body.Length + " bytes)");
                    continue;
                }
                // Errors are caught per frame, so one failing dispatch does not stop the loop.
                try
                {
                    LoadAllCustomRPC.Dispatch(name, args);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
        catch (Exception e)
        {
            if (!closed)
            {
                Debug.LogWarning("RpcConnection: " + e.Message);
            }
        }
        // Reached on end of stream or on error, after which IsConnected returns false.
        closed = true;
    }
}
