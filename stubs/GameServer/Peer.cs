// Stand-in server: one client connection; reads and writes the frames of the client's RpcNetwork.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using Google.ProtocolBuffers;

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
            MemoryStream stream = new MemoryStream();
            stream.Write(new byte[4], 0, 4);
            CodedOutputStream cout = CodedOutputStream.CreateInstance(stream);
            cout.WriteStringNoTag(name);
            cout.WriteRawVarint32((uint)args.Length);
            foreach (object arg in args)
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
                else if (arg is int)
                {
                    cout.WriteRawVarint32('i');
                    cout.WriteRawVarint32((uint)(int)arg);
                }
                else
                {
                    cout.WriteRawVarint32('s');
                    cout.WriteStringNoTag(arg == null ? string.Empty : arg.ToString());
                }
            }
            cout.Flush();
            byte[] frame = stream.ToArray();
            int length = frame.Length - 4;
            frame[0] = (byte)length;
            frame[1] = (byte)(length >> 8);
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
                int tag = 0, iv = 0;
                long lv = 0;
                uint bv = 0;
                string sv = null;
                if (!cin.ReadInt32(ref tag))
                {
                    return false;
                }
                if (tag == 'i' && cin.ReadInt32(ref iv))
                {
                    args[i] = iv;
                }
                else if (tag == 'l' && cin.ReadInt64(ref lv))
                {
                    args[i] = lv;
                }
                else if (tag == 'b' && cin.ReadUInt32(ref bv))
                {
                    args[i] = bv > 0;
                }
                else if (tag == 's' && cin.ReadString(ref sv))
                {
                    args[i] = sv;
                }
                else
                {
                    return false;
                }
            }
            return true;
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
