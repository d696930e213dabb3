// Stand-in server: one battle connection, in the client's Netbase wire format. Frames [u16 LE length][00 00][body];
// the body is the payload zero-padded to a multiple of 8 and 3DES-CBC encrypted with the key string of the client's
// Netbase (IV = its chars 0..7, key = chars 8..31), one chain per direction for the whole connection, no padding
// scheme. Payload: varint objid, varint sender (the RPCMode on the way in, 0 on the way out), varint Protocol id,
// then the arguments with no tags: int/bool varint, long varint64, float fixed32, string length + UTF-8, Vec3 3 floats,
// Quat 4 floats.
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using Google.ProtocolBuffers;

    public struct Vec3
    {
        public float x, y, z;

        public Vec3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    // a Quaternion as the client writes it (x, y, z, w)
    public struct Quat
    {
        public float x, y, z, w;

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ", " + w + ")";
        }
    }

    public class BattlePeer
    {
        public const string KEY = "PLACEHOLDER_KEY_0123456789ABCDEF";
        public const int SERVER = 0, OTHERS = 1, ALL = 2, OTHERS_BUFFERED = 5, ALL_BUFFERED = 6;

        private readonly Socket socket;
        private readonly string label;
        private readonly ICryptoTransform encrypt, decrypt;
        private readonly object sendLock = new object();

        public Fighter fighter;
        public int objid; // the object of the call being served

        private BattlePeer(Socket socket)
        {
            this.socket = socket;
            label = "battle " + socket.RemoteEndPoint;
            TripleDES des = TripleDES.Create();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.None;
            des.IV = Encoding.ASCII.GetBytes(KEY.Substring(0, 8));
            des.Key = Encoding.ASCII.GetBytes(KEY.Substring(8, 24));
            encrypt = des.CreateEncryptor();
            decrypt = des.CreateDecryptor();
        }

        public static void Listen(IPAddress address, int port)
        {
            TcpListener listener = new TcpListener(address, port);
            listener.Start();
            Start(() =>
            {
                while (true)
                {
                    BattlePeer peer = new BattlePeer(listener.AcceptSocket());
                    Start(peer.Run);
                }
            });
        }

        public void Send(int objid, Call call, params object[] args)
        {
            MemoryStream stream = new MemoryStream();
            CodedOutputStream cout = CodedOutputStream.CreateInstance(stream);
            cout.WriteRawVarint32((uint)objid);
            cout.WriteRawVarint32(SERVER);
            cout.WriteRawVarint32((uint)call);
            foreach (object arg in args)
            {
                if (arg is int)
                {
                    cout.WriteRawVarint32((uint)(int)arg);
                }
                else if (arg is long)
                {
                    cout.WriteInt64NoTag((long)arg);
                }
                else if (arg is bool)
                {
                    cout.WriteRawVarint32((bool)arg ? 1u : 0u);
                }
                else if (arg is float)
                {
                    cout.WriteFloatNoTag((float)arg);
                }
                else if (arg is Vec3)
                {
                    Vec3 v = (Vec3)arg;
                    cout.WriteFloatNoTag(v.x);
                    cout.WriteFloatNoTag(v.y);
                    cout.WriteFloatNoTag(v.z);
                }
                else if (arg is Quat)
                {
                    Quat q = (Quat)arg;
                    cout.WriteFloatNoTag(q.x);
                    cout.WriteFloatNoTag(q.y);
                    cout.WriteFloatNoTag(q.z);
                    cout.WriteFloatNoTag(q.w);
                }
                else
                {
                    cout.WriteStringNoTag((string)arg);
                }
            }
            Program.Log(label + " -> " + objid + "." + Format(call.ToString(), args));
            SendPayload(stream.ToArray());
        }

        // a payload as it came from another client (relays)
        public void SendPayload(byte[] payload)
        {
            int body = (payload.Length + 7) / 8 * 8;
            byte[] frame = new byte[4 + body];
            frame[0] = (byte)payload.Length;
            frame[1] = (byte)(payload.Length >> 8);
            Array.Copy(payload, 0, frame, 4, payload.Length);
            lock (sendLock)
            {
                encrypt.TransformBlock(frame, 4, body, frame, 4);
                try
                {
                    socket.Send(frame);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        // a graceful close (FIN), which the client's TcpSocket reads as a disconnect
        public void Close()
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            socket.Close();
        }

        private void Run()
        {
            Program.Log(label + " connected");
            byte[] head = new byte[4];
            try
            {
                while (ReadFully(head, head.Length))
                {
                    int length = BitConverter.ToUInt16(head, 0);
                    byte[] body = new byte[(length + 7) / 8 * 8];
                    if (!ReadFully(body, body.Length))
                    {
                        break;
                    }
                    decrypt.TransformBlock(body, 0, body.Length, body, 0);
                    Receive(body, length);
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
            BattleService.Disconnected(this);
        }

        private void Receive(byte[] body, int length)
        {
            MemoryStream stream = new MemoryStream(body, 0, length);
            CodedInputStream cin = CodedInputStream.CreateInstance(stream);
            int objid = 0, mode = 0, id = 0;
            if (!cin.ReadInt32(ref objid) || !cin.ReadInt32(ref mode) || !cin.ReadInt32(ref id))
            {
                Program.Log(label + " <- bad frame of " + length + " bytes");
                return;
            }
            Type[] types;
            string name = Enum.IsDefined(typeof(Call), id) ? ((Call)id).ToString() : "#" + id;
            if (!BattleService.Signatures.TryGetValue(name, out types))
            {
                bool relay = mode != SERVER && fighter != null;
                Program.Log(label + " <- " + objid + "." + name + " (" + (length - stream.Position) + " bytes of arguments)"
                    + (relay ? "  relayed, mode " + mode : "  (not served, ignored)"));
                if (relay)
                {
                    byte[] payload = new byte[length];
                    Array.Copy(body, payload, length);
                    BattleService.Relay(this, payload, mode == ALL || mode == ALL_BUFFERED);
                }
                return;
            }
            object[] args = new object[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                if (!Read(cin, types[i], out args[i]))
                {
                    Program.Log(label + " <- " + objid + "." + name + ": arguments cut short, ignored");
                    return;
                }
            }
            Program.Log(label + " <- " + objid + "." + Format(name, args));
            this.objid = objid;
            try
            {
                BattleService.Serve(this, name, args);
            }
            catch (Exception e)
            {
                Program.Log(label + "    " + name + " failed: " + e);
            }
        }

        // an argument as the client's ObjectExtend writes a value of that type
        private static bool Read(CodedInputStream cin, Type type, out object value)
        {
            int i = 0;
            long l = 0;
            float x = 0, y = 0, z = 0, w = 0;
            string s = null;
            bool ok;
            if (type == typeof(long))
            {
                ok = cin.ReadInt64(ref l);
                value = l;
            }
            else if (type == typeof(string))
            {
                ok = cin.ReadString(ref s);
                value = s;
            }
            else if (type == typeof(float))
            {
                ok = cin.ReadFloat(ref x);
                value = x;
            }
            else if (type == typeof(Vec3))
            {
                ok = cin.ReadFloat(ref x) && cin.ReadFloat(ref y) && cin.ReadFloat(ref z);
                value = new Vec3(x, y, z);
            }
            else if (type == typeof(Quat))
            {
                ok = cin.ReadFloat(ref x) && cin.ReadFloat(ref y) && cin.ReadFloat(ref z) && cin.ReadFloat(ref w);
                value = new Quat { x = x, y = y, z = z, w = w };
            }
            else
            {
                ok = cin.ReadInt32(ref i);
                value = type == typeof(bool) ? (object)(i != 0) : i;
            }
            return ok;
        }

        private bool ReadFully(byte[] buffer, int size)
        {
            int read = 0;
            while (read < size)
            {
                int n = socket.Receive(buffer, read, size - read, SocketFlags.None);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private static string Format(string name, object[] args)
        {
            StringBuilder line = new StringBuilder(name).Append('(');
            for (int i = 0; i < args.Length; i++)
            {
                line.Append(i > 0 ? ", " : string.Empty);
                line.Append(args[i] is string ? "\"" + args[i] + "\"" : Convert.ToString(args[i]));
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
