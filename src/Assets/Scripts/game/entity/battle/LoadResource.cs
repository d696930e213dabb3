/*
 * Loads startup configuration: a one-time client flag kept in a static, and coroutines that fetch
 * XML files with WWW from an assetbundles folder and pass each text to a matching loader.
 * loadServer registers battle RPCs, then requests six files one after another, each yield
 * completing before the next request starts; a failed request is logged and the sequence goes on.
 * Each coroutine builds the same base URL from Application.dataPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加载资源
/// </summary>
public abstract class LoadResource : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by all subclasses; while it is true, loadClient returns false.
    /// </summary>
    public static bool clientIsLoaded = false;

    /// <summary>
    /// 加载客户端
    /// </summary>
    protected bool loadClient()
    {
        if (clientIsLoaded)
        {
            return false;
        }
        try
        {
        }
        catch { }
        clientIsLoaded = true;

        return true;
    }

    /// <summary>
    /// 加载Server配置
    /// </summary>
    protected IEnumerator loadServer()
    {
        // Runs before the first yield, so registration happens during the StartCoroutine call
        // itself.
        LoadAllCustomRPC.LoadAllBattleRpc();

        string path = Application.dataPath;
        string prefix = "file://";
        if (Application.isWebPlayer)
        {
            prefix = String.Empty;
        }
        else
        {
            // Drops the last segment, e.g. /Game/Game_Data becomes /Game, so assetbundles is found
            // beside the data folder.
            path = path.Substring(0, path.LastIndexOf("/"));
        }

        //连接服务器配置xml
        WWW www = new WWW(prefix + path + "/assetbundles/server-ip-config.xml");
        yield return www;

        if (www.error == null)
        {
            // The same file that loadClientDirectMode reads, but here it is parsed with the server
            // loader.
            new LoadServerIPConfigXml().load(www.text);
        }
        else
        {
            // The error is only logged; the coroutine still requests the next file.
            Debug.LogError(www.error);
        }

        www = new WWW(prefix + path + "/assetbundles/Server-XML/equip.xml");
        yield return www;
        if (www.error == null)
        {
        }
        else
        {
            Debug.LogError(www.error);
        }
        //掉落
        www = new WWW(prefix + path + "/assetbundles/Server-XML/dropinfo.xml");
        yield return www;

        if (www.error == null)
        {
            new LoadDropInfo().load(www.text);
        }
        else
        {
            Debug.LogError(www.error);
        }

        //陷阱
        www = new WWW(prefix + path + "/assetbundles/Server-XML/trap.xml");
        yield return www;

        if (www.error == null)
        {
            new LoadTrapInfo().load(www.text);
        }
        else
        {
            Debug.LogError(www.error);
        }

        www = new WWW(prefix + path + "/assetbundles/Server-XML/vip.xml");
        yield return www;

        if (www.error == null)
        {
            new LoadVipData().load(www.text);
        }
        else
        {
            Debug.LogError(www.error);
        }

        //load mapinfo data
        www = new WWW(prefix + path + "/assetbundles/Server-XML/mapinfo.xml");
        yield return www;

        if (www.error == null)
        {
            new LoadMapXml().load(www.text);
        }
        else
        {
            Debug.LogError(www.error);
        }
    }

    /// <summary>
    /// 加载伺服器的资料
    /// </summary>
    IEnumerator loadClientDirectMode()
    {
        string path = Application.dataPath;
        string prefix = "file://";
        if (Application.isWebPlayer)
        {
            prefix = String.Empty;
        }
        else
        {
            path = path.Substring(0, path.LastIndexOf("/"));
        }

        WWW www = new WWW(prefix + path + "/assetbundles/server-ip-config.xml");
        yield return www;

        if (www.error == null)
        {
            new LoadClientIPConfigXml().load(www.text);
        }
        else
        {
            Debug.LogError(www.error);
        }
    }

    /// <summary>
    /// 立即请求Ip
    /// </summary>
    /// <returns></returns>
    IEnumerator loadNow(string loadFile)
    {

        string path = Application.dataPath;
        string prefix = "file://";
        if (Application.isWebPlayer)
        {
            prefix = String.Empty;
        }
        else
        {
            path = path.Substring(0, path.LastIndexOf("/"));
        }

        // loadFile is appended as is, so it needs a leading slash, e.g.
        // /assetbundles/server-ip-config.xml.
        WWW www = new WWW(prefix + path + loadFile);
        yield return www;

        if (www.error == null)
        {
            // Any file named by loadFile is parsed as server IP config.
            new LoadServerIPConfigXml().load(www.text);
        }
        else
        {
            Debug.LogError(www.error);
        }
    }
}
