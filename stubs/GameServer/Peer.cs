// Stand-in server: one client connection; reads and writes the frames of the client's RpcNetwork.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public class Peer
    {
        private readonly Socket socket;
        private readonly string label;
        private readonly object sendLock = new object();

        public Account account;

        public event Action Closed;

        private Peer(Socket socket, string service)
        {
            this.socket = socket;
            label = service + " " + socket.RemoteEndPoint;
        }

        public static void Listen(IPAddress address, int port, string service, Dictionary<string, Action<Peer, object[]>> handlers)
        {
            TcpListener listener = new TcpListener(address, port);
            listener.Start();
            Start(() =>
            {
                while (true)
                {
                    Peer peer = new Peer(listener.AcceptSocket(), service);
                    Start(() => peer.Run(handlers));
                }
            });
        }

        public void Send(string name, params object[] args)
        {
            byte[] frame = RpcFrame.Write(name, args);
            Program.Log(label + " -> " + Format(name, args));
            lock (sendLock)
            {
                socket.Send(frame);
            }
        }

        public void Close()
        {
            socket.Close();
        }

        private void Run(Dictionary<string, Action<Peer, object[]>> handlers)
        {
            Program.Log(label + " connected");
            byte[] body;
            try
            {
                while (RpcFrame.Receive(socket, out body))
                {
                    string name;
                    object[] args;
                    if (!RpcFrame.Read(body, out name, out args))
                    {
                        Program.Log(label + " <- bad frame of " + body.Length + " bytes");
                        continue;
                    }
                    Action<Peer, object[]> handler;
                    bool served = handlers.TryGetValue(name, out handler);
                    Program.Log(label + " <- " + Format(name, args) + (served ? string.Empty : "  (not served, ignored)"));
                    if (!served)
                    {
                        continue;
                    }
                    try
                    {
                        handler(this, args);
                    }
                    catch (Exception e)
                    {
                        Program.Log(label + "    " + name + " failed: " + e.Message);
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            socket.Close();
            Program.Log(label + " closed");
            if (Closed != null)
            {
                Closed();
            }
        }

        private static string Format(string name, object[] args)
        {
            StringBuilder line = new StringBuilder(name).Append('(');
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0)
                {
                    line.Append(", ");
                }
                if (args[i] is string)
                {
                    line.Append('"').Append(args[i]).Append('"');
                }
                else
                {
                    line.Append(args[i] is bool ? ((bool)args[i] ? "true" : "false") : Convert.ToString(args[i]));
                }
            }
            return line.Append(')').ToString();
        }

        private static void Start(ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
