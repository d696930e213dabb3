  /// <summary>
  /// 如果添加了静态变量，需要在以下两个方法中进行初始化
  /// ResetGame,PreStartGame
  /// </summary>
  

  public class GlobalData
  {
    public static int ms_mapId = 101;

    /// <summary>
    /// Fixed to PC and Win here rather than read from the device.
    /// </summary>
    public static string g_deviceModel = "PC";
    public static string g_operatingSystem = "Win";


    public static string g_versionType = "universal"; // 对版本类型
    public static string g_versionNumber = "b1.0"; //对应奖励包版本号
    public static bool g_startPlatform = false; //是否直接进入匹配

    /// <summary>
    /// These identifiers start empty and g_netInfo at 0 until something assigns them.
    /// </summary>
    public static string g_imei = string.Empty;
    public static string g_mac = string.Empty;
    public static string g_ip = string.Empty;
    public static int g_netInfo = 0;
  }
