/*
 * Builds and parses the length-prefixed call frames exchanged with the login and lobby servers,
 * and reads whole frames from a blocking socket. Write reserves a 4-byte header and encodes the
 * method name, the argument count, and each argument as a one-character type mark followed by a
 * protobuf varint or string. It then patches the body length into the first two header bytes.
 * Receive reads the header and then exactly that many body bytes, and Read decodes a body back
 * into a name and an argument array.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Google.ProtocolBuffers;

/// <summary>
/// 登录服/大厅服调用的帧：[u16 长度][00 00][方法名, 参数个数, 每个参数: 类型标记 i/l/b/s + 值]
/// </summary>
public static class RpcFrame
{
    /// <summary>
    /// 整帧（含 4 字节帧头）；超过 u16 长度时为 null
    /// </summary>
    public static byte[] Write(string name, object[] args)
    {
        // The first four zero bytes are a placeholder for the header, and bytes 2 and 3 stay zero.
        MemoryStream stream = new MemoryStream();
        stream.Write(new byte[4], 0, 4);
        CodedOutputStream cout = CodedOutputStream.CreateInstance(stream);
        cout.WriteStringNoTag(name);
        cout.WriteRawVarint32((uint)args.Length);
        foreach (object arg in args)
        {
            WriteArg(cout, arg);
        }
        // CodedOutputStream buffers its writes, so it must be flushed before ToArray or the end of
        // the body would be missing.
        cout.Flush();
        byte[] frame = stream.ToArray();
        // Example: name "Login" with no arguments gives a body of 1 length byte, 5 name bytes and
        // 1 count byte, so length is 7 and the header becomes 07 00 00 00.
        int length = frame.Length - 4;
        if (length > ushort.MaxValue)
        {
            return null;
        }
        // The length is stored low byte first.
        frame[0] = (byte)length;
        frame[1] = (byte)(length >> 8);
        return frame;
    }

    /// <summary>
    /// Checks bool first, then long, then int or any enum, which is sent as its int value. Every
    /// other value goes as its ToString text, and null goes as an empty string, so a float reaches
    /// Read as a string.
    /// </summary>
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

    /// <summary>
    /// 读一帧的内容（帧头之后）：方法名与参数
    /// </summary>
    public static bool Read(byte[] body, out string name, out object[] args)
    {
        CodedInputStream cin = CodedInputStream.CreateInstance(new MemoryStream(body));
        name = null;
        args = null;
        int count = 0;
        // Fails on a truncated name or count, or on a negative count, before any array is
        // allocated.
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
                // A mark other than the four that Write emits fails the whole frame, because the
                // remaining bytes can no longer be split into arguments.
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

    /// <summary>
    /// 收一帧，给出帧头之后的内容；连接关闭时为 false
    /// </summary>
    public static bool Receive(Socket socket, out byte[] body)
    {
        byte[] head = new byte[4];
        body = null;
        if (!ReadFully(socket, head))
        {
            return false;
        }
        // Only the first two header bytes give the body length. A zero length yields an empty body
        // and returns true.
        body = new byte[BitConverter.ToUInt16(head, 0)];
        return ReadFully(socket, body);
    }

    /// <summary>
    /// Socket.Receive may return fewer bytes than asked, so this loops until the buffer is full. A
    /// return of 0 means the peer closed the connection.
    /// </summary>
    private static bool ReadFully(Socket socket, byte[] buffer)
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
}
