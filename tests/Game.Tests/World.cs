using System;
using System.Threading;
using UnityEngine;

// What the tests share: the game's boot objects, its tables, the stand-in server, and stepping the frame loop.
public static class World
{
    static bool tablesLoaded, serverStarted;

    /// <summary>The boot scene's objects that the game's code relies on (main-thread queue, RPC handlers, tables).</summary>
    public static void Boot()
    {
        if (!UnityEngine.Object.FindObjectOfType<CoroutineDelegate>()) new GameObject("CoroutineDelegate").AddComponent<CoroutineDelegate>();
        if (!tablesLoaded)
        {
            tablesLoaded = true;
            new GameObject("UILoading").AddComponent<UILoading>(); // tables, bad words, [RPCClient] handlers
        }
    }

    /// <summary>Starts the stand-in game server in this process (once) and points the client at it through
    /// the game's own IP setting.</summary>
    public static void Server()
    {
        Boot();
        if (!serverStarted)
        {
            serverStarted = true;
            string port = System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT"); // default 11009
            GameServer.Program.Start("127.0.0.1", string.IsNullOrEmpty(port) ? 11009 : int.Parse(port));
        }
        ServerConfig.Instance.loginIP = "127.0.0.1";
        ServerConfig.Instance.loginPort = GameServer.Program.LOGIN_PORT;
    }

    /// <summary>Runs frames of game time, sleeping a little each frame so that network replies can arrive.</summary>
    public static void Step(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 30f)
        {
            PlayerLoop.Step(1f / 30f);
            Thread.Sleep(1);
        }
    }

    /// <summary>Runs frames until the condition holds or the time runs out; returns the condition.</summary>
    public static bool Until(Func<bool> done, float seconds = 10f)
    {
        for (float t = 0; t < seconds && !done(); t += 1f / 30f)
        {
            PlayerLoop.Step(1f / 30f);
            Thread.Sleep(2);
        }
        return done();
    }
}
