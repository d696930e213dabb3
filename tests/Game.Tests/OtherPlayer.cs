using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// Another player's client, for the jobs that need two: an account of the server's, logged in to the lobby over the
// wire as the game's client does (RpcLoginHall, RpcLoadHallSucc); sends calls and keeps what the server pushes to it.
public sealed class OtherPlayer : IDisposable
{
    readonly TcpClient lobby;
    readonly List<KeyValuePair<string, object[]>> received = new List<KeyValuePair<string, object[]>>();
    public readonly string Nick;
    public readonly GameServer.Account Account;

    public OtherPlayer(string name)
    {
        World.Server();
        Nick = name;
        string error;
        Account = GameServer.Account.Login(name, "pw", out error);
        lobby = new TcpClient("127.0.0.1", GameServer.Program.LOBBY_PORT);
        new Thread(Receive) { IsBackground = true }.Start();
        Send("RpcLoginHall", Account.NewToken(), "127.0.0.1");
        Send("RpcLoadHallSucc");
        Wait("RpcInitOK");
    }

    public void Send(string name, params object[] args)
    {
        lock (lobby) Write(lobby.GetStream(), name, args);
    }

    /// <summary>Runs the game's frames until the server has pushed this call to the player; gives its arguments.</summary>
    public object[] Wait(string name, float seconds = 5f)
    {
        object[] args = null;
        World.Until(() =>
        {
            lock (received)
            {
                int i = received.FindIndex(c => c.Key == name);
                if (i < 0) return false;
                args = received[i].Value;
                received.RemoveAt(i);
                return true;
            }
        }, seconds);
        if (args == null) throw new TimeoutException(Nick + " got no " + name);
        return args;
    }

    public void Dispose()
    {
        lobby.Close();
    }

    void Receive()
    {
        try
        {
            while (true)
            {
                KeyValuePair<string, object[]> call = Read(lobby.GetStream());
                lock (received) received.Add(call);
            }
        }
        catch (Exception) { }
    }

    // [u16 length][00 00][name][argc][tag 'i'/'l'/'b'/'s' + value]..., varints and UTF-8 strings as the game's codec
    static void Write(Stream s, string name, params object[] args)
    {
        MemoryStream body = new MemoryStream();
        WriteString(body, name);
        WriteVarint(body, (ulong)args.Length);
        foreach (object a in args)
        {
            if (a is bool b) { WriteVarint(body, 'b'); WriteVarint(body, b ? 1UL : 0UL); }
            else if (a is long l) { WriteVarint(body, 'l'); WriteVarint(body, (ulong)l); }
            else if (a is int i) { WriteVarint(body, 'i'); WriteVarint(body, (uint)i); }
            else { WriteVarint(body, 's'); WriteString(body, Convert.ToString(a)); }
        }
        int n = (int)body.Length;
        s.Write(new byte[] { (byte)n, (byte)(n >> 8), 0, 0 }, 0, 4);
        body.WriteTo(s);
    }

    static KeyValuePair<string, object[]> Read(Stream s)
    {
        byte[] head = ReadFully(s, 4);
        MemoryStream body = new MemoryStream(ReadFully(s, head[0] | head[1] << 8));
        string name = ReadString(body);
        object[] args = new object[(int)ReadVarint(body)];
        for (int i = 0; i < args.Length; i++)
        {
            switch ((char)ReadVarint(body))
            {
                case 'b': args[i] = ReadVarint(body) != 0; break;
                case 'l': args[i] = (long)ReadVarint(body); break;
                case 'i': args[i] = (int)ReadVarint(body); break;
                default: args[i] = ReadString(body); break;
            }
        }
        return new KeyValuePair<string, object[]>(name, args);
    }

    static byte[] ReadFully(Stream s, int n)
    {
        byte[] b = new byte[n];
        for (int read = 0, r; read < n; read += r)
            if ((r = s.Read(b, read, n - read)) <= 0) throw new EndOfStreamException();
        return b;
    }

    static void WriteVarint(Stream s, ulong v)
    {
        for (; v >= 0x80; v >>= 7) s.WriteByte((byte)(v | 0x80));
        s.WriteByte((byte)v);
    }

    static ulong ReadVarint(Stream s)
    {
        ulong v = 0;
        for (int shift = 0; ; shift += 7)
        {
            int b = s.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            v |= (ulong)(b & 0x7F) << shift;
            if (b < 0x80) return v;
        }
    }

    static void WriteString(Stream s, string v)
    {
        byte[] b = Encoding.UTF8.GetBytes(v ?? string.Empty);
        WriteVarint(s, (ulong)b.Length);
        s.Write(b, 0, b.Length);
    }

    static string ReadString(Stream s)
    {
        return Encoding.UTF8.GetString(ReadFully(s, (int)ReadVarint(s)));
    }
}
