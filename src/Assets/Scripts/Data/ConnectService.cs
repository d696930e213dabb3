/*
 * Opens the TCP link to the login or lobby server. Both entry points share one routine: it
 * releases the current RpcConnection, waits up to 3 s for the connect, and on success installs a
 * new RpcConnection as RpcNetwork.connect. Because the old link is released first, a failed
 * attempt leaves no connection.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// 连接登录服/大厅服：阻塞连接（短超时），成功后替换 RpcNetwork.connect
/// </summary>
public static class ConnectService
{
    private const int CONNECT_TIMEOUT = 3000;

    // 大厅服下发的密钥；本地服不加密，只保存
    private static string lobbyServerKey;

    public static bool ConnectLogin(string ip, int port)
    {
        return Connect(ip, port);
    }

    public static bool ConnectLobby(string ip, int port)
    {
        return Connect(ip, port);
    }

    public static void SetLobbyServerKey(string key)
    {
        lobbyServerKey = key;
    }

    public static bool hasConnection()
    {
        // False when there is no connection, or when its receive loop has stopped or it was
        // released.
        RpcConnection conn = RpcNetwork.connect;
        return conn != null && conn.IsConnected;
    }

    private static bool Connect(string ip, int port)
    {
        RpcConnection old = RpcNetwork.connect;
        if (old != null)
        {
            old.ReleaseConnection();
        }

        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            // BeginConnect plus a wait handle caps the wait at CONNECT_TIMEOUT instead of the
            // system's connect timeout.
            IAsyncResult result = socket.BeginConnect(ip, port, null, null);
            if (!result.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT))
            {
                // Closing the socket abandons the pending connect.
                socket.Close();
                Debug.LogWarning("ConnectService: " + ip + ":" + port + " timed out");
                return false;
            }
            // EndConnect throws if the connect failed, which lands in the catch below.
            socket.EndConnect(result);
        }
        catch (Exception e)
        {
            socket.Close();
            Debug.LogWarning("ConnectService: " + ip + ":" + port + " " + e.Message);
            return false;
        }
        // Disables Nagle's algorithm so small frames are sent without batching delay.
        socket.NoDelay = true;
        RpcNetwork.connect = new RpcConnection(socket);
        return true;
    }
}
