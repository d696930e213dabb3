/*
 * Keeps the game's server list in one static instance, splits out the recommended servers, and
 * remembers the last-login server ID through PlayerPrefs. InitServerList must run with a non-empty
 * list before the getters return anything useful. When the stored ID matches no server in the new
 * list, it is erased. GetSelectServerInfo picks a default server and records its index.
 * GetPrevSelectServerInfo and GetNextSelectServerInfo then step cyclically from that index, and
 * return null until some index has been recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerListData
{
    public static ServerListData instance = new ServerListData();

    public static string EventBulletin = string.Empty;

    private static string LAST_LOGIN_SERVER = "last_login_server";
    private List<ServerListInfo> recommendServers = new List<ServerListInfo>();
    private List<ServerListInfo> serverList;
    private string lastLoginServerID;
    /// <summary>
    /// -1 means nothing is selected yet; only SetSelectServerInfo moves it off -1, when the given
    /// object is found in serverList.
    /// </summary>
    private int curServerIndex = -1;

    public string tokenId { get; set; }
    public int count { get; set; }
    public int page { get; set; }
    public int number { get; set; }

    public static void InitServerList(List<ServerListInfo> getList)
    {
        // An empty list returns early, so the previous serverList, recommended list and last-login
        // ID all stay as they were.
        if (getList.Count == 0)
        {
            return;
        }

        instance.lastLoginServerID = PlayerPrefs.GetString(LAST_LOGIN_SERVER);
        instance.recommendServers.Clear();

        bool isHave = false;
        foreach (ServerListInfo sinfo in getList)
        {
            if (sinfo.recommend)
            {
                instance.recommendServers.Add(sinfo);
            }
            if (sinfo.serverId == instance.lastLoginServerID)
            {
                isHave = true;
            }
        }
        // The stored ID matched no server in the new list, so the key and the cached ID are
        // dropped; GetLastLoginServer then returns null and selection falls back to recommended
        // servers.
        if (isHave == false)
        {
            PlayerPrefs.DeleteKey(LAST_LOGIN_SERVER);
            instance.lastLoginServerID = null;
        }
        // The caller's list object is stored by reference, so later changes to it show through
        // GetServerList and the index stepping.
        instance.serverList = getList;
    }

    public static List<ServerListInfo> GetServerList()
    {
        return instance.serverList;
    }

    public static string GetLastLoginServerID()
    {
        return instance.lastLoginServerID;
    }

    public static ServerListInfo GetLastLoginServer()
    {
        // Linear search by serverId; returns null when no ID is cached or when no entry matches.
        string lastLoginServerID = GetLastLoginServerID();
        if (!string.IsNullOrEmpty(lastLoginServerID))
        {
            foreach (ServerListInfo sinfo in instance.serverList)
            {
                if (sinfo.serverId.Equals(lastLoginServerID))
                {
                    return sinfo;
                }
            }
        }
        return null;
    }

    public static ServerListInfo GetSelectServerInfo()
    {
        // Fallback order: last-login server, then the first recommended server, then the first
        // server in the list; the chosen entry also becomes the current index for prev and next
        // stepping.
        ServerListInfo sinfo = GetLastLoginServer();
        if (sinfo == null)
        {
            sinfo = instance.recommendServers.Count > 0 ? instance.recommendServers[0] : null;
        }
        if (sinfo == null)
        {
            sinfo = instance.serverList != null && instance.serverList.Count > 0 ? instance.serverList[0] : null;
        }
        if (sinfo != null)
        {
            SetSelectServerInfo(sinfo);
        }
        return sinfo;
    }

    public static ServerListInfo GetPrevSelectServerInfo()
    {
        if (instance.serverList == null || instance.serverList.Count <= 0)
        {
            return null;
        }

        if (instance.curServerIndex == -1)
        {
            return null;
        }

        instance.curServerIndex--;

        // Wraps to the end; with 3 servers and index 0, the previous server is index 2.
        if (instance.curServerIndex < 0)
        {
            instance.curServerIndex = instance.serverList.Count - 1;
        }

        return instance.serverList[instance.curServerIndex];
    }

    public static ServerListInfo GetNextSelectServerInfo()
    {
        if (instance.serverList == null || instance.serverList.Count <= 0)
        {
            return null;
        }

        if (instance.curServerIndex == -1)
        {
            return null;
        }

        instance.curServerIndex++;

        // Wraps to the start; with 3 servers and index 2, the next server is index 0.
        if (instance.curServerIndex >= instance.serverList.Count)
        {
            instance.curServerIndex = 0;
        }

        return instance.serverList[instance.curServerIndex];
    }

    public static void SetSelectServerInfo(ServerListInfo serverInfo)
    {
        if (instance.serverList != null && instance.serverList.Count > 0)
        {
            // Matches by object reference, not by serverId; if the object appears twice the later
            // index wins, and no match leaves curServerIndex unchanged.
            for(int i = 0, cnt = instance.serverList.Count; i < cnt; ++i)
            {
                if(instance.serverList[i]== serverInfo)
                {
                    instance.curServerIndex = i;
                }
            }
        }
    }

    public static void SetLastLoginServer(ServerListInfo serverListInfo)
    {
        SetlastLoginServerID(serverListInfo.serverId);
    }

    public static void SetlastLoginServerID(string serverID)
    {
        // Only PlayerPrefs is written; the cached lastLoginServerID stays as it was until
        // InitServerList reads the key again.
        PlayerPrefs.SetString(LAST_LOGIN_SERVER, serverID);
    }

    public static ServerListInfo GetRecommendServer()
    {
        // Returns the first server flagged recommend in the last InitServerList call, or null if
        // there were none.
        List<ServerListInfo> list = GetRecommendServers();

        if(list.Count > 0)
        {
            return list[0];
        }

        return null;
    }

    public static List<ServerListInfo> GetRecommendServers()
    {
        return instance.recommendServers;
    }
}
