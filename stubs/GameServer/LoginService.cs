// Stand-in server: the login connection (port 11010). Checks the account and sends the lobby's address.
namespace GameServer
{
    using System;
    using System.Collections.Generic;

    public static class LoginService
    {
        public static readonly Dictionary<string, Action<Peer, object[]>> Handlers = new Dictionary<string, Action<Peer, object[]>>
        {
            { "RpcLogin", RpcLogin },
            { "RpcTokenLogin", RpcTokenLogin },
        };

        // RpcLogin(name, pwd, deviceModel, os, versionType, versionNumber)
        private static void RpcLogin(Peer peer, object[] args)
        {
            string error;
            Account account = Account.Login(Arg.Str(args, 0), Arg.Str(args, 1), out error);
            LoginBack(peer, account, error, false);
        }

        // RpcTokenLogin(token, deviceModel, os, versionType, versionNumber, netInfo, imei, mac, ip, "true")
        private static void RpcTokenLogin(Peer peer, object[] args)
        {
            string error;
            Account account = Account.Login(Arg.Str(args, 0), null, out error);
            LoginBack(peer, account, error, true);
        }

        // RpcLoginBack(token, lobbyIp, lobbyPort, error, cacheIp, isSDK)
        private static void LoginBack(Peer peer, Account account, string error, bool isSDK)
        {
            if (account == null)
            {
                peer.Send("RpcLoginBack", string.Empty, string.Empty, 0, error, string.Empty, isSDK);
                return;
            }
            peer.Send("RpcLoginBack", account.NewToken(), Program.Host, Program.LOBBY_PORT, string.Empty, Program.Host, isSDK);
        }
    }

    // the arguments of a call, read with the type the handler wants whatever tag they came with
    public static class Arg
    {
        public static string Str(object[] args, int i)
        {
            return i < args.Length && args[i] != null ? Convert.ToString(args[i]) : string.Empty;
        }
    }
}
