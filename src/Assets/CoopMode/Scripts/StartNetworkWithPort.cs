using UnityEngine;

/// <summary>
/// Start takes one of three paths: host a server, join the battle server named in lobby data, or
/// join the fixed m_IP/m_StartPort pair.
/// </summary>
public class StartNetworkWithPort : MonoBehaviour {

    public bool m_IsServer = true;
    public bool m_IsValidUser = true;
    /// <summary>
    /// On a server this is replaced by the second command-line argument when that argument parses
    /// as an int.
    /// </summary>
    public int m_MaxConnection = 320;
    /// <summary>
    /// StartSvr tries this many consecutive ports; with the defaults that is 25000 through 25149.
    /// </summary>
    public int m_MaxGroupCount = 150;
    /// <summary>
    /// Passed as the connection limit to every Network.InitializeServer attempt.
    /// </summary>
    public int m_MaxGroupRoleCount = 10;

    public string m_IP = "172.16.1.16";
    /// <summary>
    /// StartSvr tries this port first, and a client that is not a valid user connects here. On a
    /// server the first command-line argument replaces it.
    /// </summary>
    public int m_StartPort = 25000;
    public string hall_IP = "172.16.1.2";
    public int hall_Port = 18184;
    public bool m_UseNat = false;
    public SpawnPlayerInGroup m_SpawnPlayer;
    /// <summary>
    /// Set in Awake, so Instance is null until some instance has woken; the last one to wake
    /// replaces any earlier one.
    /// </summary>
    private static StartNetworkWithPort instance;

    public int CAPACITY_POLICY = 1;
    public long m_GroupID = 1;

    public static StartNetworkWithPort Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (m_IsServer)
        {
            // Element 0 is the executable path, so user arguments start at index 1. An argument
            // that fails to parse only logs and keeps the inspector value.
            string[] sPara = System.Environment.GetCommandLineArgs();
            if (sPara.Length > 1)
            {
                try
                {
                    m_StartPort = int.Parse(sPara[1]);
                }
                catch
                {
                    Debug.Log("Err CommandLine Args 1!");
                }
            }
            if (sPara.Length > 2)
            {
                try
                {
                    m_MaxConnection = int.Parse(sPara[2]);
                }
                catch
                {
                    Debug.Log("Err CommandLine Args 2!");
                }
            }

            // Called after both overrides, so the server binds with the parsed port and connection
            // count.
            StartSvr();
        }
        else if (m_IsValidUser)
        {
            Connect2Svr(UserDataHelper.GetPrivateUserData().battleIP, UserDataHelper.GetPrivateUserData().battlePort);
        }
        else
        {
            Connect2Svr(m_IP, m_StartPort);
        }
    }

    public void StartSvr()
    {
        // Ports are tried upward from m_StartPort and the first success returns. If every port
        // fails, the method returns without hosting.
        for (int i = 0; i < m_MaxGroupCount; i++)
        {
            NetworkConnectionError err =  Network.InitializeServer(m_MaxGroupRoleCount, m_StartPort + i, m_UseNat);
            // Only NoError ends the loop. Because the switch is the last statement in the loop
            // body, both break and continue move on to the next port.
            switch (err)
            {
                case NetworkConnectionError.NoError:
                    //Successful
                    return;
                case NetworkConnectionError.ConnectionFailed:
                    //The connection attempt failed without getting a reasonable error code. Look in the log for more information.
                    break;
                case NetworkConnectionError.TooManyConnectedPlayers:
                    //You can get this error on startup if internal connection limit is hit. 
                    //In that case you might have more luck by using lower connection limit.
				break;
                // This label has no statements, so it shares the AlreadyConnectedToAnotherServer
                // branch.
                case NetworkConnectionError.AlreadyConnectedToServer:
                    //You should not call Connect() from OnFailedToConnect() or OnDisconnectedFromServer(). You need to wait until Network.peerType is PeerType::Disconnected before trying a new connection.
                case NetworkConnectionError.AlreadyConnectedToAnotherServer:
                    //If we are trying to connect to serverA, and whilst that connection is in progress (has not succeeded or failed yet) 
                    //we make another attempt to connect to serverB.
                    continue;
                case NetworkConnectionError.InvalidPassword:
                    //If you call Connect() passing a non-empty password string then the server can reject the connection if the password is wrong.
                    break;
                case NetworkConnectionError.RSAPublicKeyMismatch:
                    //If you set Network.SetPassword, or passing a non-empty password string to Connect() then the password is sent to the server encrypted with 
                    //RSA public key. If this key is changed even on server, then you will get this error. Any other client which has connected to this 
                    //server previously, and locally cached its public key, will get the error until they remove their cached key 
                    //(you should let them know).
                    break;
                case NetworkConnectionError.ConnectionBanned:
                    //You may be banned if you disconnect earlier, and attempt reconnection to server in short distances 
                    //(the length may depend on the server setting).
                    break;
            };
        }
    }

    public void Connect2Svr(string ip,int port)
    {
        NetworkConnectionError err = Network.Connect(ip, port);

        // No case acts on the returned code. Every branch only leaves the switch.
        switch(err)
        {
            case NetworkConnectionError.NoError:
                    //Successful
                break;
            case NetworkConnectionError.ConnectionFailed:
                    //The connection attempt failed without getting a reasonable error code. Look in the log for more information.
                break;
            case NetworkConnectionError.TooManyConnectedPlayers:
                    //You can get this error on startup if internal connection limit is hit. 
                    //In that case you might have more luck by using lower connection limit.
                break;
            case NetworkConnectionError.AlreadyConnectedToServer:
                    //You should not call Connect() from OnFailedToConnect() or OnDisconnectedFromServer(). You need to wait until Network.peerType is PeerType::Disconnected before trying a new connection.
            case NetworkConnectionError.AlreadyConnectedToAnotherServer:
                    //If we are trying to connect to serverA, and whilst that connection is in progress (has not succeeded or failed yet) 
                    //we make another attempt to connect to serverB.
            case NetworkConnectionError.InvalidPassword:
                    //If you call Connect() passing a non-empty password string then the server can reject the connection if the password is wrong.
			break;
            // This label has no statements, so it shares ConnectionBanned's break.
            case NetworkConnectionError.RSAPublicKeyMismatch:
                    //If you set Network.SetPassword, or passing a non-empty password string to Connect() then the password is sent to the server encrypted with 
                    //RSA public key. If this key is changed even on server, then you will get this error. Any other client which has connected to this 
                    //server previously, and locally cached its public key, will get the error until they remove their cached key 
                    //(you should let them know).
			case NetworkConnectionError.ConnectionBanned:
                    //You may be banned if you disconnect earlier, and attempt reconnection to server in short distances 
                    //(the length may depend on the server setting).
			break;
        }
    }

    void OnServerInitialized()
    {
        // Logs the port actually bound, which can be above m_StartPort after earlier attempts
        // failed.
        Debug.Log("==> Local IP/port is " + Network.player.ipAddress + "/" + Network.player.port + ". Use this on clients to connect directly.");
    }

    void OnConnectedToServer()
    {
        Debug.Log("The player is " + Network.player);
    }

    void ValidUser()
    {
        LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
        // Stored before the call so a later LoginGroup sends the same room as the group id.
        m_GroupID = info.roomId;
        // This is the ObjectExtend extension, so the message goes out through Netbase.Singleton
        // rather than Unity's networkView.
        this.RPC("RPC_ValidUserOnServer", RPCMode.Server, Network.player,info.roomId,info.startGameToken);
    }

    void LoginGroup()
    {
        this.RPC("RPC_LoginGroup", RPCMode.Server, Network.player, m_GroupID);
    }

    [RPC]
    void RPC_ValidUserOnServer(NetworkPlayer player, int roomId, string token)
    {
        
    }

    [RPC]
    void RPC_LoginGroup(NetworkPlayer player, int groupID)
    {
        this.RPC("RPC_OnLoginGroupOK", player, player,groupID);
    }
    
    [RPC]
    void RPC_OnLoginGroupOK(NetworkPlayer player, int groupID)
    {
    }

    void OnPlayerConnected(NetworkPlayer player)
    {
        Debug.Log("the server info is " + Network.connections);
    }

    void OnDisconnectedFromServer()
    {
    }
}
