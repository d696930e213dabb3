/*
 * Moves RPC-style calls between game objects and a TCP connection that uses TripleDES. On the send
 * side, ObjectExtend.RPC writes an object id, an RPCMode value, a Protocol id and the arguments
 * into a shared buffer, then passes the result to Netbase.Send. On the receive side, conn_Receive
 * reads the same three leading values, finds the target method through the ObjectExtend registry,
 * decodes each parameter with readFuncList and queues an RPCCall. The NetUpdate coroutine then
 * invokes the queued calls on the Unity thread. Connect must run first, and NetCheck starts
 * NetUpdate only once the socket reports it is connected and ready.
 */
using UnityEngine;
using Behave.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.DescriptorProtos;
using Com.Game.Data;

public class Netbase : MonoBehaviour
{
    public GameValueDefine.PVP_PVE m_IsPvPMode = GameValueDefine.PVP_PVE.PVP;           //判断是否为PVP模式，false时为PVE模式

    public long m_GroupID = 1;

    public int m_Port = 25000;
    public int m_MaxConnection = 320;
    public int m_MaxGroupCount = 32;
    public int m_MaxGroupRoleCount = 10;
    /// <summary>
    /// NetUpdate reads this to choose a log on disconnect: 10000 and up goes to the PVP branch, 101
    /// to 9999 to the PVE branch, and anything lower logs nothing.
    /// </summary>
    public int m_MapID			= 0;

    public int CAPACITY_POLICY = 1;
    public bool m_IsServer = false;
    public bool m_IsSingleMode = false;
	/// <summary>
	/// When true, NetUpdate ends on its next pass; AsyncConnect resets it to false before creating
	/// a new socket.
	/// </summary>
	public bool m_IsClose = false;

    /// <summary>
    /// Static flag set to true in net_Connected and false in conn_Disconnect.
    /// </summary>
    public static bool isFight = false;
    public TcpSocket conn;


    #region 消息类型
    /// <summary>
    /// Maps a parameter type to its decoder; conn_Receive can only call RPC methods whose parameter
    /// types are all keys here.
    /// </summary>
    private static Dictionary<Type, ReadFunc> readFuncList = new Dictionary<Type, ReadFunc>();
    public static Netbase Singleton;
	#endregion

	#region 加密密钥
    /// <summary>
    /// Built in AsyncConnect and handed to each new TcpSocket; if setup throws, they keep their
    /// previous values, which are null on the first connect.
    /// </summary>
    System.Security.Cryptography.ICryptoTransform encrypt, decrypt;
	#endregion

    #region 内部结构
    /// <summary>
    /// Decodes one value from the stream into r and returns false if the stream could not supply
    /// it.
    /// </summary>
    private delegate bool ReadFunc(CodedInputStream cis, ref object r);

    public ConnectStatus ConnStatus;
    #endregion

    #region 逻辑处理
    Netbase() { }

    void Awake()
    {
        // Registers this component under id 0; Clear only removes ids of 50 and up, so this entry
        // survives reconnects.
        ObjectExtend.RegObject(this, 0);
        Singleton = this;

        // Awake fills a static dictionary with Add, which throws on a key already present, so this
        // setup expects a single Awake per process.
        readFuncList.Add(typeof(int), ReadInt32);
        readFuncList.Add(typeof(long), ReadInt64);
        readFuncList.Add(typeof(uint), ReadUInt32);
        readFuncList.Add(typeof(ulong), ReadUInt64);
        readFuncList.Add(typeof(float), ReadFloat);
        readFuncList.Add(typeof(double), ReadDouble);

        readFuncList.Add(typeof(Vector3), ReadVector3);
        readFuncList.Add(typeof(Quaternion), ReadQuat);
        readFuncList.Add(typeof(string), ReadStr);
        readFuncList.Add(typeof(bool), ReadBool);
    }

    public void Close()
    {
        if (conn != null)
            conn.Close();
    }

    void OnDestroy()
    {
        if (conn != null)
            conn.Close();
    }

    void OnApplicationQuit()
    {
        if (conn != null)
            conn.Close();
    }

    /// <summary>
    /// Each scalar reader boxes the decoded value into r and passes on the stream's success flag.
    /// </summary>
    private static bool ReadInt32(CodedInputStream cis, ref object r)
    {
        int size = 0;
        bool s = cis.ReadInt32(ref size);
        r = size;
        return s;
    }
    private static bool ReadUInt32(CodedInputStream cis, ref object r)
    {
        uint size = 0;
        bool s = cis.ReadUInt32(ref size);
        r = size;
        return s;
    }
    /// <summary>
    /// Reads a varint and treats any nonzero value as true, which matches Send writing 1 or 0 for
    /// bools.
    /// </summary>
    private static bool ReadBool(CodedInputStream cis, ref object r)
    {
        uint size = 0;
        bool s = cis.ReadUInt32(ref size);
        r = size > 0 ? true : false;
        return s;
    }
    private static bool ReadInt64(CodedInputStream cis, ref object r)
    {
        long size = 0;
        bool s = cis.ReadInt64(ref size);
        r = size;
        return s;
    }
    private static bool ReadUInt64(CodedInputStream cis, ref object r)
    {
        ulong size = 0;
        bool s = cis.ReadUInt64(ref size);
        r = size;
        return s;
    }
    private static bool ReadFloat(CodedInputStream cis, ref object r)
    {
        float ff = 0;
        bool s = cis.ReadFloat(ref ff);
        r = ff;
        return s;
    }
    /// <summary>
    /// Reads x, y and z in order; the short-circuit stops at the first failed read and leaves r
    /// untouched.
    /// </summary>
    private static bool ReadVector3(CodedInputStream cis, ref object r)
    {
        float ff = 0, ff2 = 0, ff3 = 0;
        if (!cis.ReadFloat(ref ff) || !cis.ReadFloat(ref ff2) || !cis.ReadFloat(ref ff3))
            return false;
        r = new Vector3(ff, ff2, ff3);
        return true;
    }
    private static bool ReadQuat(CodedInputStream cis, ref object r)
    {
        float ff = 0, ff2 = 0, ff3 = 0, ff4 = 0;
        if (!cis.ReadFloat(ref ff) || !cis.ReadFloat(ref ff2) || !cis.ReadFloat(ref ff3) || !cis.ReadFloat(ref ff4))
            return false;
        r = new Quaternion(ff, ff2, ff3, ff4);
        return true;
    }

    private static bool ReadDouble(CodedInputStream cis, ref object r)
    {
        double ff = 0;
        bool s = cis.ReadDouble(ref ff);
        r = ff;
        return s;
    }

    private static bool ReadStr(CodedInputStream cis, ref object r)
    {
        string ff = string.Empty;
        bool s = cis.ReadString(ref ff);
        r = ff;
        return s;
    }

    public void Connect(string IP, int remotePort)
    {
        StartCoroutine(AsyncConnect(IP, remotePort));
    }
    /// <summary>
    /// Runs to completion in a single step, since its only yield is the final yield break.
    /// </summary>
    IEnumerator AsyncConnect(string IP, int remotePort)
    {
        // Drops registrations with id 50 or above left over from the previous session before a new
        // socket exists.
        ObjectExtend.Clear();

        // Unhooks these handlers before closing the old socket, so its events no longer reach this
        // instance; the Error handler stays attached.
        if (conn != null)
        {
            conn.Connected -= new EventHandler(net_Connected);
            conn.Disconnect -= new EventHandler(conn_Disconnect);
            conn.Receive -= new EventHandler<TcpSocket.DataArgs>(conn_Receive);

            conn.Close();
        }

        try
        {
            System.Security.Cryptography.TripleDESCryptoServiceProvider des_encrypt = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            System.Security.Cryptography.TripleDESCryptoServiceProvider des_decrypt = new System.Security.Cryptography.TripleDESCryptoServiceProvider();

            string pwd = "PLACEHOLDER_KEY_0123456789ABCDEF";

            // The IV comes from characters 0 to 7 and the key from characters 8 to 31, so pwd
            // needs at least 32 characters that each encode to a single byte.
            byte[] iv = new byte[8]; 
            Encoding.Default.GetBytes(pwd, 0, 8, iv, 0); 
            des_encrypt.IV = iv;
            des_decrypt.IV = iv; 

            // A 24-byte key gives three-key TripleDES.
            byte[] key = new byte[24];
            Encoding.Default.GetBytes(pwd, 8, 24, key, 0);
            des_encrypt.Key = key;
            des_decrypt.Key = key;

            des_encrypt.Mode = System.Security.Cryptography.CipherMode.CBC;
            des_encrypt.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            des_decrypt.Mode = System.Security.Cryptography.CipherMode.CBC;
            // Decryption uses no padding, so the decryptor returns the PKCS7 padding bytes added
            // by the encryptor instead of stripping them.
            des_decrypt.Padding = System.Security.Cryptography.PaddingMode.None;
            encrypt = des_encrypt.CreateEncryptor();

            decrypt = des_decrypt.CreateDecryptor();

        }
        catch (System.Exception)
        {
            // A failure is only logged, and the socket below is still created with whatever
            // transforms are already set.
            NGUIDebug.Log("Add conn failed.");
        }

		// Must be cleared before NetCheck starts, or a NetUpdate started later would end on its
		// first pass.
		m_IsClose = false;
        conn = new TcpSocket(encrypt, decrypt);
        conn.Error += new EventHandler<TcpSocket.StatusArgs>(net_Error);
        conn.Connected += new EventHandler(net_Connected);
        conn.Disconnect += new EventHandler(conn_Disconnect);
        conn.Receive += new EventHandler<TcpSocket.DataArgs>(conn_Receive);

        // Starts polling before Connect, so the check also covers a connection that completes
        // right away.
        StartCoroutine(NetCheck());
        conn.Connect(IP, remotePort);
        yield break;
    }
    public static bool IsConnected()
    {
		if (Singleton != null && Singleton.conn != null)
            return Singleton.conn.IsConnected;
		return false;
	}

    /// <summary>
    /// Enqueues a null call as a disconnect marker, which NetUpdate picks up on the Unity side in
    /// order after any calls received earlier.
    /// </summary>
    void conn_Disconnect(object sender, EventArgs e)
    {
        lock (ObjectExtend.Calls)
            ObjectExtend.Calls.Enqueue(null);

        if (ConnStatus != null)
            ConnStatus(false);

        isFight = false;
    }

    /// <summary>
    /// Drops data silently when there is no socket or it is not connected.
    /// </summary>
    public void Send(byte[] data, int len)
    {
        if (conn != null && IsConnected())
        {
            conn.Send(data, len, true);
        }
    }

    /// <summary>
    /// Expects three leading ints (object id, sender or mode, Protocol id), which match the three
    /// varints that ObjectExtend.Send writes.
    /// </summary>
    private void conn_Receive(object sender, TcpSocket.DataArgs e)
    {
        CodedInputStream cis = CodedInputStream.CreateInstance(e.data);
        int objid = 0;
        int sender_ID = 0;
        int funcid = 0;
        if (cis.ReadInt32(ref objid) && cis.ReadInt32(ref sender_ID) && cis.ReadInt32(ref funcid))
        {
        	// Unknown protocol ids are logged and dropped.
        	if (Enum.IsDefined(typeof(Protocol), funcid) == false)
            {
                Debug.LogWarning("错误的协议Id："+funcid);
                return;
            } 
            string func = ((Protocol)funcid).ToString();

            // A message for an unregistered object id is dropped without a log.
            ObjectExtend.MethodSet set = ObjectExtend.GetObj(objid);
        	if( set == null )
        	{
        		return;
        	}
            MethodInfo mi;
        	// GameObject registrations look the method up by name in the prebuilt table; plain
        	// object registrations use reflection, which finds only non-public instance methods.
        	if( set.set )
        	{
        		if( set.methods.ContainsKey(func) )
        			mi = set.methods[func].Value;
        		else
        			mi = null;
        	}
        	else
        	{
                mi = set.callobj.GetType().GetMethod(func, BindingFlags.NonPublic | BindingFlags.Instance);
        	}
            if (mi != null)
            {
                List<object> args = new List<object>();
                ParameterInfo[] infos = mi.GetParameters();
                foreach (ParameterInfo info in infos)
                {
                    // A parameter type with no decoder closes and nulls the connection, and the
                    // message is discarded.
                    if (readFuncList.ContainsKey(info.ParameterType) == false)
                    {
                        conn.Close();
                        conn = null;
                        return;
                    }

                    object o = null;
                    // The decoder's success flag is ignored, so a short message leaves o as null
                    // for this and later arguments.
                    readFuncList[info.ParameterType](cis, ref o);

                    args.Add(o);
                }

                lock (ObjectExtend.Calls)
        		{
					// For table entries, the target is the component that declared the method and
					// not the registered object.
					ObjectExtend.Calls.Enqueue(new ObjectExtend.RPCCall()
					{ 
						callobj = set.set? set.methods[func].Key: set.callobj,
						method = mi , 
						args = args.ToArray() 
					});
        		}
            }
        }
    }

    /// <summary>
    /// Static, so it goes through Singleton; it raises ConnStatus(true) before isFight is set.
    /// </summary>
    static void net_Connected(object sender, EventArgs e)
    {
        if (Singleton.ConnStatus != null)
            Singleton.ConnStatus(true);

        isFight = true;
    }

    #region 游戏内公用RPC
    /// <summary>
    /// Called once by NetCheck after the connection is ready; it only copies the lobby room id into
    /// m_GroupID.
    /// </summary>
    void ValidUser()
    {
        LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
        m_GroupID = info.roomId;
    }

    [RPC]
    void RPC_LoginFailed(string err)
    {
        // Empty errors are ignored; a null err would throw on Length.
        if (err.Length == 0)
            return;
        Debug.LogError("RPC_ ErrLoginFailed " + err);
    }

    [RPC]
    void RPC_OnGetDifficultyMode(int mode)
    {
        SpawnPlayerInGroup.Instance.GetDifficultyMode(mode);
    }

    [RPC]
    void RPC_OnLoginGroupOK(int groupID)
    {
        LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
        
        RoleInfo.SelfRoleID = info.UID;
        RoleInfo.randomID = groupID;
    }
    #endregion

    /// <summary>
    /// Checks once a second and stops for good after it starts NetUpdate; while the socket is not
    /// ready it keeps looping.
    /// </summary>
    System.Collections.IEnumerator NetCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if ((conn != null) && conn.IsConnected && conn.canCheckNetData)
            {
                StartCoroutine(NetUpdate());
                ValidUser();
                yield break;
            }
        }
    }
    
    /// <summary>
    /// Drains the whole queue under its lock about every 10 ms, so conn_Receive blocks while queued
    /// calls run.
    /// </summary>
    private IEnumerator NetUpdate()
    {
        while (true)
        {
			if(m_IsClose)
				yield break;

            yield return new WaitForSeconds(0.01f);
            lock (ObjectExtend.Calls)
            {

                while (ObjectExtend.Calls.Count > 0)
                {
                    ObjectExtend.RPCCall call = null;

                    call = ObjectExtend.Calls.Dequeue();
                    // A null call is the marker from conn_Disconnect. It ends this pass only,
                    // calls still queued run on the next pass, and the coroutine keeps going until
                    // m_IsClose.
                    if (call == null || call.callobj == null)
                    {
                        Debug.Log("断开，结束网络更新"+ScenesDestoryControl.conDisconnect);
                        if (!ScenesDestoryControl.conDisconnect)
                        {
                            ScenesDestoryControl.DestoryNow(true);
                            // For example, m_MapID 10002 looks up a PVP map and logs a completed
                            // battle, while 150 looks up a PVE map and logs a failed one.
                            if (Netbase.Singleton.m_MapID >= 10000)
                            {
                                MapInfo map = MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVP,Netbase.Singleton.m_MapID);
                                if (map != null)
                                {
                                    string mapName = map.name;
                                    LogData.LogBattleCompleted(GameValueDefine.PVP_PVE.PVP.ToString(), string.Empty, string.Empty, mapName, GameTip.GetTip("BATTLE_DIS"));
                                }                                
                            }
                            else if (Netbase.Singleton.m_MapID >= 101)
                            {
                                string fightName = "塔防";
                                MapInfo map = MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVE, Netbase.Singleton.m_MapID);
                                if (map != null)
                                {
                                    string mapName = map.name;
                                    LogData.LogBattleFailed(GameValueDefine.PVP_PVE.PVE.ToString(), fightName, string.Empty, mapName, string.Empty, GameTip.GetTip("BATTLE_DIS"));
                                }
                            }
                        }
                        // Reset on every disconnect marker, so the flag skips teardown for one
                        // disconnect only.
                        ScenesDestoryControl.conDisconnect = false;
                        break;
                    }

                    try
                    {
                        Console.Log(call.method.Name, "Recv");
                        // Exceptions are logged per call, so one failing RPC does not stop the
                        // rest of the queue.
                        call.method.Invoke(call.callobj, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance, null, call.args, null);
                    }
                    catch (Exception err)
                    {
                        Console.LogError(err.ToString());
                    }
                }
            }
        }
    }

    private static void net_Error(object sender, TcpSocket.StatusArgs e)
    {
        NGUIDebug.Log(e.desc + "(" + e.code + ")");
    }
    #endregion
}

/// <summary>
/// 使MonoBehaviour可以进行方法Send，正式发布前可以取消
/// </summary>
static class ObjectExtend
{
	/// <summary>
	/// A resolved call waiting in the queue: target instance, method and decoded arguments.
	/// </summary>
	public class RPCCall
	{
		public object callobj;
		public MethodInfo method;
		public object[] args;
	}

    /// <summary>
    /// If set is true, methods maps each RPC method name to its declaring component and callobj
    /// stays null; if false, only callobj is used and methods resolve by reflection.
    /// </summary>
    public class MethodSet
    {
		public MethodSet( bool _set )
		{
			set = _set;
		}

		public bool set;
		public object callobj;
		public Dictionary<string,KeyValuePair<object, MethodInfo>> methods;
    }

    /// <summary>
    /// objList maps an id to its methods; objIndex maps a registered object or component back to
    /// its id, which Send writes as the object id.
    /// </summary>
    static Dictionary<int, MethodSet> objList = new Dictionary<int, MethodSet>();
    static Dictionary<object, int> objIndex = new Dictionary<object, int>();
	static Queue<RPCCall> calls = new Queue<RPCCall>();

	/// <summary>
	/// One fixed 10 KiB buffer serves every Send under a lock on buffer; the stream cannot grow, so
	/// a message that does not fit throws.
	/// </summary>
	static byte[] buffer = new byte[1024 * 10];
	static System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer);

    
	public static Queue<RPCCall> Calls { get { return calls; } }

	/// <summary>
	/// MonoBehaviour Object register for receive remote call.
	/// </summary>
	/// <param name="obj">MonoBehaviour object.</param>
	/// <param name="id">Object uid</param>
    public static void RegObject(object obj, int id)
    {
		// Any earlier registration under the same id is replaced, though the old object's objIndex
		// entry is kept.
		MethodSet set = new MethodSet(false);
		objList[id] = set;
		objList[id].callobj = obj;
		objIndex[obj] = id;
    }

	/// <summary>
	/// Register a gameobject and all its child MonoBehavior to receive remote call.
	/// </summary>
	/// <param name="obj">GameObject.</param>
	/// <param name="id">GameObject uid.</param>
	public static void RegObject(GameObject obj, int id)
	{
		//local calls
		Component[] coms = obj.GetComponentsInChildren(typeof(MonoBehaviour));

		//create a method dictionary
		Dictionary<string,KeyValuePair<object, MethodInfo>> foo = new Dictionary<string, KeyValuePair<object, MethodInfo>>();
		// Passing a GameObject picks this overload over the object one, because it is the more
		// specific match.
		objList[id] = new MethodSet(true);
		objList[id].methods = foo;

		//enum local calls
		foreach (Component c in coms)
		{
			int count = 0;
			if( c != null )
			{
				//enum methods which are tagged "RPC"
				for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach(MethodInfo m in type.GetMethods(BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Static|BindingFlags.Instance))
				{


					//store method tagged by "RPC" attribute
                    if (m.IsDefined(typeof(RPC), true))
						count ++;
                    // Collects RPC-tagged methods while walking base types up to MonoBehaviour;
                    // when two components define the same name, the one visited last wins.
                    if (m.IsDefined(typeof(RPC), true))
                    {
                        if (foo.ContainsKey(m.Name))
                            foo[m.Name] = new KeyValuePair<object, MethodInfo>(c, m);
                        else
                            foo.Add(m.Name, new KeyValuePair<object, MethodInfo>(c, m));
                    }
				}
			}
			if( count > 0 )
			{
				// Components without RPC methods get no index entry, so a Send from them writes
				// object id 0.
				objIndex[c] = id; // only store objects with RPC methods defined
			}
		}
	}

    public static bool IsRegObject(MonoBehaviour obj)
    {
        if (objIndex.ContainsKey(obj))
        {
            return true;
        }
        else
            return false;
    }


    public static MethodSet GetObj(int id)
    {
        if (objList.ContainsKey(id))
            return objList[id];
        else
            return null;
    }
    /// <summary>
    /// Unregister an object so that it will NOT receive any RPC call anymore.
    /// </summary>
    /// <param name="obj">MonoBehavior object or MonoBehavior Component of a gameobject.</param>
    public static void UnregObject(MonoBehaviour obj)
    {
        if (objIndex.ContainsKey(obj))
        {
            objList.Remove(objIndex[obj]);
            objIndex.Remove(obj);
        }
    }

	public static void UnregObject(int objid )
	{
		if( objList.ContainsKey(objid) )
		{
			objIndex.Remove( objList[objid] );
			objList.Remove(objid);
		}
	}

	public static void Clear()
    {
		List<int> removelist = new List<int>();
		foreach( KeyValuePair<int, MethodSet> kvp in objList )
		{
			// Ids below 50, such as Netbase's own 0, are kept.
			if( kvp.Key >= 50 )
				removelist.Add(kvp.Key);
		}
	
		foreach( int id in removelist )
		{
			objIndex.Remove( objList[id] );
			objList.Remove(id);
		}
    }


	/// <summary>
    /// Send message to remote endpoint
	/// </summary>
    /// <param name="obj">Local mono behavior object.</param>
    /// <param name="name">Remote function name.</param>
    /// <param name="mode">RPCMode: All, Others, Server.</param>
    /// <param name="args">Function parameters.</param>
    public static void RPC(this MonoBehaviour obj, string name, RPCMode mode, params object[] args)
    {
        Send(obj, name, mode, args);
    }

	/// <summary>
	/// Send message to other endpoints
	/// </summary>
	/// <param name="obj">Local mono behavior object.</param>
	/// <param name="name">Remote function name.</param>
	/// <param name="args">Function parameters.</param>
	public static void RPC(this MonoBehaviour obj, string name, params object[] args)
	{
		Send(obj, name, RPCMode.Others, args);
	}

	/// <summary>
	/// Message layout: 4 reserved bytes, then varints for object id, mode and Protocol id, then the
	/// arguments. For example, id 0, a mode and protocol below 128 and one int 3 take 4 bytes, so
	/// length is 4 and 8 bytes are sent.
	/// </summary>
	static void Send(MonoBehaviour obj, string name, RPCMode mode, params object[] args)
    {
        Console.Log(name, "Send");
        lock (buffer)
        {
            CodedOutputStream cout = CodedOutputStream.CreateInstance(stream);
            // Positioned after creating the output stream, because CodedOutputStream buffers and
            // writes nothing to the stream until Flush.
            stream.Position = 4;

            //写入对象ID
            if (obj != null && objIndex.ContainsKey(obj))
                cout.WriteRawVarint32((uint)objIndex[obj]);
            else
                cout.WriteRawVarint32(0);

            //写入发送者ID
            cout.WriteRawVarint32((uint)mode);


                //写入方法名
            Protocol p = Protocol.Undefined;
            try
            {
                // A name that is not a Protocol member is logged and nothing is sent.
                p = (Protocol)Enum.Parse(typeof(Protocol), name);
            }
            catch
            {
                Debug.LogError("不存在的RPC协议名:" + name);
                return;
            }
            cout.WriteRawVarint32((uint)p);

            cout.Flush();
            foreach (object o in args)
            {
                // A null argument throws here. Types that are not listed (double, ulong and
                // others) write nothing, which shifts every value the receiver reads after them.
                Type t = o.GetType();
                if (t == typeof(uint))
                    cout.WriteRawVarint32((uint)o);
                else if (t == typeof(int))
                    cout.WriteRawVarint32((uint)(int)o);
                else if (t == typeof(string))
                    cout.WriteStringNoTag((string)o);
                else if (t == typeof(float))
                    cout.WriteFloatNoTag((float)o);
                else if (t == typeof(Int64))
                    cout.WriteInt64NoTag((Int64)o);
                else if (t == typeof(Vector3))
                {
                    cout.WriteFloatNoTag(((Vector3)o).x);
                    cout.WriteFloatNoTag(((Vector3)o).y);
                    cout.WriteFloatNoTag(((Vector3)o).z);
                }
                else if (t == typeof(Quaternion))
                {
                    cout.WriteFloatNoTag(((Quaternion)o).x);
                    cout.WriteFloatNoTag(((Quaternion)o).y);
                    cout.WriteFloatNoTag(((Quaternion)o).z);
                    cout.WriteFloatNoTag(((Quaternion)o).w);
                }
                else if (t == typeof(bool))
                {
                    if ((bool)o)
                        cout.WriteRawVarint32(1);
                    else
                        cout.WriteRawVarint32(0);
                }
            }

            cout.Flush();

            //写入消息长度
            long length = stream.Position - 4;
            // Only the first two header bytes are written, holding the body length as a ushort, so
            // bodies over 65535 bytes would wrap.
            Array.Copy(BitConverter.GetBytes((ushort)length), buffer, 2);
            // Requires Netbase.Singleton to exist; Netbase.Send drops the message when it is not
            // connected.
            Netbase.Singleton.Send(buffer, (int)stream.Position);
        }
	}
}
