// Stand-in server: the channel's web calls (port 11009): the server list and the event bulletin.
namespace GameServer
{
    using System;
    using System.Net;
    using System.Text;
    using System.Text.Json;
    using System.Threading;

    public static class HttpService
    {
        private static readonly DateTime started = DateTime.Now;

        public static void Start(string host, int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://" + host + ":" + port + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    Answer(listener.GetContext());
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body;
            string type = "text/plain; charset=utf-8";
            if (path == "/GetServer")
            {
                // one server: this one; the fields and JSON types of the client's ServerListInfo
                body = JsonSerializer.Serialize(new object[]
                {
                    new
                    {
                        serverId = "1",
                        serverName = "Local " + Program.Host,
                        serverAddress = Program.Host,
                        status = 1,
                        order = 1,
                        recommend = true,
                        icon = string.Empty,
                        onlineNum = LobbyService.Online.ToString(),
                    },
                });
                type = "application/json; charset=utf-8";
            }
            else if (path == "/GetEventBulletin")
            {
                body = "Local game server on " + Program.Host + ", up since " + started.ToString("yyyy-MM-dd HH:mm") + ".";
            }
            else
            {
                context.Response.StatusCode = 404;
                body = "not found";
            }
            Program.Log("http " + context.Request.RemoteEndPoint + " <- GET " + path + " -> " + context.Response.StatusCode);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = type;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
