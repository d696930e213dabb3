// Stand-in for the game's server (the real one is not rebuilt): it answers the client's calls in the order the
// client's handlers expect, with values computed from what the client sent.
//   HTTP  :11009  GET /GetServer (server list JSON, ServerListInfo fields), GET /GetEventBulletin (plain text)
//   login :11010  RpcLogin / RpcTokenLogin -> RpcLoginBack(token, lobbyIp, 11011, error, cacheIp, isSDK)
//   lobby :11011  RpcLoginHall -> RpcLoginHallBack; RpcLoadHallSucc -> RpcInitUserCollection, RpcInitOK;
//                 RpcSetNick -> RpcSetNickBack; "h" (heartbeat) needs no answer; other calls are logged and ignored
//   battle:11012  the client's Netbase connection, 3DES-encrypted (BattlePeer.cs, BattleService.cs)
// Frames as the client's RpcNetwork writes them: [u16 LE length][00 00][string name][varint argc]
// [per argument: varint tag 'i' int | 'l' long | 'b' bool | 's' string, then the value], written and read with the
// game's codec (stubs/Google.ProtocolBuffers, compiled in from there).
// Accounts (kept while the server runs): the login name (or the SDK token) is the account; the first login sets
// its password, a later login with another password, or an empty name or password, gets an error
// (LOGIN_NAME_EMPTY, LOGIN_PWD_ERROR). An account whose name starts with "new" is a first login: empty nick
// (the client opens its set-nick panel; RpcSetNick sets it) and no guide done. Any other account takes its
// name as nick, has every guide bit set (0x3FFFFFFF) and hero 2 opened, so the login reaches the lobby at once.
// Listens on 127.0.0.1, or on the local address given as first argument or in GAME_SERVER_HOST.
namespace GameServer
{
    using System;
    using System.Net;
    using System.Threading;

    public static class Program
    {
        // the login port is the one the client's ServerConfig names; the others follow it
        public static int HTTP_PORT = 11009;
        public static int LOGIN_PORT = 11010;
        public static int LOBBY_PORT = 11011;
        public static int BATTLE_PORT = 11012;

        public static string Host;

        public static int Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (!Start(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_HOST"), string.IsNullOrEmpty(port) ? 11009 : int.Parse(port)))
            {
                return 1;
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // starts the listeners in the background (the tests start the server in their own process)
        public static bool Start(string host, int httpPort = 11009)
        {
            Host = string.IsNullOrEmpty(host) ? "127.0.0.1" : host;
            HTTP_PORT = httpPort;
            LOGIN_PORT = httpPort + 1;
            LOBBY_PORT = httpPort + 2;
            BATTLE_PORT = httpPort + 3;
            IPAddress address;
            if (!IPAddress.TryParse(Host, out address) || address.Equals(IPAddress.Any) || address.Equals(IPAddress.IPv6Any))
            {
                Log("not a single local address: " + Host);
                return false;
            }

            HttpService.Start(Host, HTTP_PORT);
            Peer.Listen(address, LOGIN_PORT, "login", LoginService.Handlers);
            Peer.Listen(address, LOBBY_PORT, "lobby", LobbyService.Handlers);
            BattlePeer.Listen(address, BATTLE_PORT);
            Log("game server on " + Host + ": http " + HTTP_PORT + ", login " + LOGIN_PORT + ", lobby " + LOBBY_PORT + ", battle " + BATTLE_PORT);
            return true;
        }

        public static void Log(string line)
        {
            Console.WriteLine(line);
        }
    }
}
