/// <summary>
/// Holds endpoint addresses, ports and mode flags for login, client, server and lobby connections,
/// shared through one static instance. The constructor sets defaults for the version and login
/// endpoint; other settings keep their type defaults until assigned.
/// </summary>
public class ServerConfig
{   
    public string serverId { get; set; }
    public string serverName { get; set; }
    public string loginIP { get; set; }
    public int loginPort { get; set; }
    public string clientIP { get; set; }
    public int clientPort { get; set; }
    public bool isPvpMode { get; set; }
    public bool isDirectMode { get; set; }
    public string serverIP { get; set; }
    public int serverPort { get; set; }
    public int debugTime { get; set; }
    public string lobbyIP { get; set; }
    public int lobbyPort { get; set; }
    public bool hasInit { get; set; }
    public string version { get; set; }
    public ServerListInfo selectServerListInfo;

    private static ServerConfig config = new ServerConfig();

    public ServerConfig()
    {
        hasInit = false;
        version = "local1.0";
        loginIP = "203.0.113.20";
        loginPort = 11010;
    }

    /// <summary>
    /// Always returns the same object, so settings written by one caller are seen by every other.
    /// </summary>
    public static ServerConfig Instance
    {
        get { return config; }
    }
}
