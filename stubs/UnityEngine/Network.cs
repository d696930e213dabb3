// Stand-in for Unity 4's built-in networking (Network, NetworkView, NetworkPlayer, the RPC attribute, RPCMode):
// plain holders, never connected; and WWW / AssetBundle, which fetch over HTTP or read files for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// WWW and Ping do their work on a thread-pool task and set a volatile done flag at the end, so
    /// their results count only once isDone is true, while the Network members return fixed failure
    /// codes or empty values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RPC : Attribute { }

    public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }
    public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
    public enum NetworkConnectionError
    {
        NoError = 0, RSAPublicKeyMismatch = 21, InvalidPassword = 23, ConnectionFailed = 15, TooManyConnectedPlayers = 18,
        ConnectionBanned = 22, AlreadyConnectedToServer = 16, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2,
        IncorrectParameters = -3, EmptyConnectTarget = -4, InternalDirectConnectFailed = -5, NATTargetNotConnected = 69,
        NATTargetConnectionLost = 71, NATPunchthroughFailed = 73
    }
    public enum NetworkStateSynchronization { Off = 0, ReliableDeltaCompressed = 1, Unreliable = 2 }

    public struct NetworkPlayer
    {
        public string ipAddress { get { return "0.0.0.0"; } }
        public int port { get { return 0; } }
        public string guid { get { return ""; } }
        public string externalIP { get { return "0.0.0.0"; } }
        public override string ToString() { return "0"; }
    }

    public struct NetworkViewID
    {
        public bool isMine { get { return true; } }
        public NetworkPlayer owner { get { return new NetworkPlayer(); } }
        public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
    }

    public struct NetworkMessageInfo
    {
        public double timestamp { get; set; }
        public NetworkPlayer sender { get; set; }
        public NetworkView networkView { get; set; }
    }

    public class NetworkView : Behaviour
    {
        public int group { get; set; }
        public NetworkViewID viewID { get; set; }
        public Component observed { get; set; }
        public NetworkStateSynchronization stateSynchronization { get; set; }
        public bool isMine { get { return true; } }
        /// <summary>
        /// Both RPC overloads have empty bodies, so nothing is sent or called, unlike Unity, which
        /// delivers the call to the chosen receivers.
        /// </summary>
        public void RPC(string name, RPCMode mode, params object[] args) { }
        public void RPC(string name, NetworkPlayer target, params object[] args) { }
        public static NetworkView Find(NetworkViewID viewID) { return null; }
    }

    public static class Network
    {
        public static bool isServer { get { return false; } }
        public static bool isClient { get { return false; } }
        public static NetworkPeerType peerType { get { return NetworkPeerType.Disconnected; } }
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
        public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
        public static string incomingPassword { get; set; } = "";
        public static int sendRate { get; set; } = 15;
        public static bool isMessageQueueRunning { get; set; } = true;
        public static double time { get { return Time.realtimeSinceStartup; } }
        public static int maxConnections { get; set; }
        public static void SetPassword(string password) { incomingPassword = password; }
        /// <summary>
        /// Both InitializeServer overloads return CreateSocketOrThreadFailure without opening a
        /// socket, and both Connect overloads return ConnectionFailed without trying, unlike Unity,
        /// which goes to the network.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) { return NetworkConnectionError.CreateSocketOrThreadFailure; }
        public static NetworkConnectionError InitializeServer(int connections, int listenPort) { return NetworkConnectionError.CreateSocketOrThreadFailure; }
        public static NetworkConnectionError Connect(string IP, int remotePort) { return NetworkConnectionError.ConnectionFailed; }
        public static NetworkConnectionError Connect(string IP, int remotePort, string password) { return NetworkConnectionError.ConnectionFailed; }
        public static void Disconnect() { }
        public static void Disconnect(int timeout) { }
        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification) { }
        /// <summary>
        /// Ignores group and makes only a local copy through Object.Instantiate, unlike Unity,
        /// which also creates the object on the other peers.
        /// </summary>
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) { return Object.Instantiate(prefab, position, rotation); }
        public static void Destroy(Object obj) { Object.Destroy(obj); }
        public static void Destroy(NetworkViewID viewID) { }
        public static void DestroyPlayerObjects(NetworkPlayer player) { }
        public static void RemoveRPCs(NetworkPlayer player) { }
        public static void RemoveRPCs(NetworkViewID viewID) { }
        public static void RemoveRPCsInGroup(int group) { }
        public static NetworkViewID AllocateViewID() { return new NetworkViewID(); }
        public static void SetSendingEnabled(int group, bool enabled) { }
        public static void SetSendingEnabled(NetworkPlayer player, int group, bool enabled) { }
        public static void SetReceivingEnabled(NetworkPlayer player, int group, bool enabled) { }
        public static void SetLevelPrefix(int prefix) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset) { this.asset = asset; }
        public Object asset { get; private set; }
    }

    // an asset bundle holds no assets here: prefabs and art are not part of the project
    public class AssetBundle : Object
    {
        public Object mainAsset { get { return null; } }
        /// <summary>
        /// Only checks that the file exists and never reads it, and CreateFromMemoryImmediate
        /// likewise ignores its bytes, so neither bundle reads any content.
        /// </summary>
        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null; }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
        public bool Contains(string name) { return false; }
        public Object Load(string name) { return null; }
        public Object Load(string name, Type type) { return null; }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(null); }
        public Object[] LoadAll() { return new Object[0]; }
        public Object[] LoadAll(Type type) { return new Object[0]; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
        public static bool enabled { get; set; } = true;
        /// <summary>
        /// CleanCache reports success without clearing anything and IsVersionCached always gives
        /// false, unlike Unity, which checks its cache.
        /// </summary>
        public static bool CleanCache() { return true; }
        public static bool IsVersionCached(string url, int version) { return false; }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
    }

    /// <summary>Fetches a URL in the background: http(s) through HttpClient, file:// and plain paths from disk.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool done;
        byte[] result = new byte[0];

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(() => Fetch(form == null ? null : new FormUrlEncodedContent(form.fields)));
        }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            Task.Run(() => Fetch(postData == null ? null : new ByteArrayContent(postData)));
        }

        void Fetch(HttpContent post)
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    HttpResponseMessage r = post == null ? http.GetAsync(url).Result : http.PostAsync(url, post).Result;
                    result = r.Content.ReadAsByteArrayAsync().Result;
                    if (!r.IsSuccessStatusCode) error = ((int)r.StatusCode) + " " + r.ReasonPhrase;
                }
                else
                {
                    string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
                    result = File.ReadAllBytes(path);
                }
            }
            catch (Exception e) { error = (e.InnerException ?? e).Message; }
            finally { done = true; }
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get; private set; }
        public byte[] bytes { get { return done ? result : new byte[0]; } }
        public string text { get { return done ? System.Text.Encoding.UTF8.GetString(result).TrimStart('\uFEFF') : ""; } }
        /// <summary>
        /// texture and audioClip give new empty objects and LoadImageIntoTexture does nothing, so
        /// downloaded image or sound bytes are never decoded, unlike Unity.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public AudioClip audioClip { get { return new AudioClip(); } }
        public AssetBundle assetBundle { get { return done && error == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
        public ThreadPriority threadPriority { get; set; }
        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
    }

    /// <summary>Pings a host in the background with the system's ping.</summary>
    public sealed class Ping
    {
        volatile bool done;
        int ms = -1;
        public Ping(string address)
        {
            ip = address;
            Task.Run(() =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply r = p.Send(address, 2000);
                        if (r.Status == System.Net.NetworkInformation.IPStatus.Success) ms = (int)r.RoundtripTime;
                    }
                }
                catch (Exception) { }
                done = true;
            });
        }
        public string ip { get; private set; }
        public void DestroyPing() { }
        public bool isDone { get { return done; } }
        public int time { get { return ms; } }
    }
}
