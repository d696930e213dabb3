using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Google.ProtocolBuffers;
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
        socket.Send(data, 0, len, SocketFlags.None);
    }

    public void ReleaseConnection()
    {
        closed = true;
        if (RpcNetwork.connect == this)
        {
            RpcNetwork.connect = null;
        }
        socket.Close();
    }

    private void ReceiveLoop()
    {
        byte[] head = new byte[4];
        try
        {
            while (ReadFully(head))
            {
                byte[] body = new byte[BitConverter.ToUInt16(head, 0)];
                if (!ReadFully(body))
                {
                    break;
                }
                string name;
                object[] args;
                if (!ReadCall(body, out name, out args))
                {
                    Debug.LogWarning("RpcConnection: bad frame (" + body.Length + " bytes)");
                    continue;
                }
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
        closed = true;
    }

    private bool ReadFully(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
            if (n <= 0)
            {
                return false;
            }
            read += n;
        }
        return true;
    }

    private static bool ReadCall(byte[] body, out string name, out object[] args)
    {
        CodedInputStream cin = CodedInputStream.CreateInstance(new MemoryStream(body));
        name = null;
        args = null;
        int count = 0;
        if (!cin.ReadString(ref name) || !cin.ReadInt32(ref count) || count < 0)
        {
            return false;
        }
        args = new object[count];
        for (int i = 0; i < count; i++)
        {
            int tag = 0;
            if (!cin.ReadInt32(ref tag))
            {
                return false;
            }
            bool ok;
            switch (tag)
            {
                case 'i':
                    int iv = 0;
                    ok = cin.ReadInt32(ref iv);
                    args[i] = iv;
                    break;
                case 'l':
                    long lv = 0;
                    ok = cin.ReadInt64(ref lv);
                    args[i] = lv;
                    break;
                case 'b':
                    uint bv = 0;
                    ok = cin.ReadUInt32(ref bv);
                    args[i] = bv > 0;
                    break;
                case 's':
                    string sv = null;
                    ok = cin.ReadString(ref sv);
                    args[i] = sv;
                    break;
                default:
                    return false;
            }
            if (!ok)
            {
                return false;
            }
        }
        return true;
    }
}
