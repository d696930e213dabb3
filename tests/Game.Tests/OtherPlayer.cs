using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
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
        // The reader thread starts before the first send, so no push from the login is lost.
        lobby = new TcpClient("127.0.0.1", GameServer.Program.LOBBY_PORT);
        new Thread(Receive) { IsBackground = true }.Start();
        // Logs in with a fresh token from the server's account, then reports the hall loaded.
        // Returns only once RpcInitOK has come.
        Send("RpcLoginHall", Account.NewToken(), "127.0.0.1");
        Send("RpcLoadHallSucc");
        Wait("RpcInitOK");
    }

    public void Send(string name, params object[] args)
    {
        // The lock keeps the frames of sends from different threads from mixing.
        lock (lobby) Write(lobby.Client, name, args);
    }

    /// <summary>Runs the game's frames until the server has pushed this call to the player; gives its arguments.</summary>
    public object[] Wait(string name, float seconds = 5f)
    {
        object[] args = null;
        World.Until(() =>
        {
            lock (received)
            {
                // Takes the first matching call only, so repeated pushes of one name are read in
                // order.
                int i = received.FindIndex(c => c.Key == name);
                if (i < 0) return false;
                args = received[i].Value;
                received.RemoveAt(i);
                return true;
            }
        }, seconds);
        // A null means no such push came in time.
        if (args == null) throw new TimeoutException(Nick + " got no " + name);
        return args;
    }

    public void Dispose()
    {
        // Closing the socket makes the blocked read fail, which ends the reader thread.
        lobby.Close();
    }

    void Receive()
    {
        // Any read failure, the close included, ends the thread quietly.
        try
        {
            while (true)
            {
                KeyValuePair<string, object[]> call = Read(lobby.Client);
                lock (received) received.Add(call);
            }
        }
        catch (Exception) { }
    }

    // the game's own lobby frames
    static void Write(Socket s, string name, params object[] args)
    {
        s.Send(RpcFrame.Write(name, args));
    }

    static KeyValuePair<string, object[]> Read(Socket s)
    {
        byte[] body;
        string name;
        object[] args;
        // A frame that cannot be received or parsed ends the stream.
        if (!RpcFrame.Receive(s, out body) || !RpcFrame.Read(body, out name, out args))
            throw new EndOfStreamException();
        return new KeyValuePair<string, object[]>(name, args);
    }
}
