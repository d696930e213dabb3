using System;
using System.IO;
using Google.ProtocolBuffers;
using UnityEngine;

/// <summary>
/// 登录服/大厅服的调用：按方法名发送
/// 帧 = [u16 长度][00 00][方法名, 参数个数, 每个参数: 类型标记 i/l/b/s + 值]
/// </summary>
public static class RpcNetwork
{
    // 当前连接，没有连接时为 null
    public static RpcConnection connect;

    private static readonly MemoryStream stream = new MemoryStream();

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
            object[] rest = new object[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            args = rest;
            if (args.Length == 1 && args[0] is object[])
            {
                args = (object[])args[0];
            }
        }

        RpcConnection conn = connect;
        if (conn == null)
        {
            Debug.LogWarning("RpcNetwork: no connection, " + name + " not sent");
            return;
        }

        // 心跳在计时器线程发送，编码与发送都在锁内
        lock (stream)
        {
            stream.SetLength(0);
            stream.Write(new byte[4], 0, 4);
            CodedOutputStream cout = CodedOutputStream.CreateInstance(stream);
            cout.WriteStringNoTag(name);
            cout.WriteRawVarint32((uint)args.Length);
            foreach (object arg in args)
            {
                WriteArg(cout, arg);
            }
            cout.Flush();

            int length = (int)stream.Length - 4;
            if (length > ushort.MaxValue)
            {
                Debug.LogError("RpcNetwork: " + name + " is too long (" + length + " bytes)");
                return;
            }
            byte[] buffer = stream.GetBuffer();
            buffer[0] = (byte)length;
            buffer[1] = (byte)(length >> 8);
            try
            {
                conn.Send(buffer, length + 4);
            }
            catch (Exception e)
            {
                Debug.LogWarning("RpcNetwork: " + name + " not sent: " + e.Message);
            }
        }
    }

    private static void WriteArg(CodedOutputStream cout, object arg)
    {
        if (arg is bool)
        {
            cout.WriteRawVarint32('b');
            cout.WriteRawVarint32((bool)arg ? 1u : 0u);
        }
        else if (arg is long)
        {
            cout.WriteRawVarint32('l');
            cout.WriteInt64NoTag((long)arg);
        }
        else if (arg is int || arg is Enum)
        {
            cout.WriteRawVarint32('i');
            cout.WriteRawVarint32((uint)Convert.ToInt32(arg));
        }
        else
        {
            cout.WriteRawVarint32('s');
            cout.WriteStringNoTag(arg == null ? string.Empty : arg.ToString());
        }
    }
}
