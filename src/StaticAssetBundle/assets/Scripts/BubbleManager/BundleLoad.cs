using UnityEngine;
using System.Collections.Generic;
using System;

public static class CurrentBundleVersion
{
    public static readonly string version = "0.0.34";
    public static readonly string channelId = "100000";
}

public class BundleLoad : MonoBehaviour {
    public bool m_CacheData = false;
    public string m_BundleName = string.Empty;
    WWW m_WWW;
    static public string AssetbundleBaseURL
    {
        get
        {
            if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return Application.dataPath + "/assetbundles/";
            }
            else
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return "jar:file://" + Application.dataPath + "!/assets/assetbundles/";
                }
                else
                {
                    return "file://" + Application.dataPath + "/../assetbundles/";
                }
            }
        }
    }
    /// <summary>
    /// Shared by every BundleLoad and subclass. Nothing here removes entries, so a cached bundle
    /// name keeps the same WWW for every caller.
    /// </summary>
    static protected Dictionary<string, WWW> wwws = new Dictionary<string, WWW>();
    /// <summary>
    /// Returns null for an empty bundle name. When not caching, each component creates its own
    /// request on first access and keeps it in m_WWW.
    /// </summary>
    public WWW WWW
    {
        get
        {
            if (m_BundleName != string.Empty)
            {
                if (m_CacheData)
                {
                    if (!wwws.ContainsKey(m_BundleName))
                    {
                        if (AssetbundleBaseURL.StartsWith("http://"))
                        {
                            wwws.Add(m_BundleName, new WWW(AssetbundleBaseURL + m_BundleName + "?ver=" + ServerConfig.Instance.version));
                        }
                        else
                        {
                            wwws.Add(m_BundleName, new WWW(AssetbundleBaseURL + m_BundleName));
                        }
                    }
                    return wwws[m_BundleName];
                }
                else
                {
                    if (m_WWW != null)
                    {
                        return m_WWW;
                    }
                    if (AssetbundleBaseURL.StartsWith("http://"))
                    {
                        return m_WWW = new WWW(AssetbundleBaseURL + m_BundleName + "?ver=" + ServerConfig.Instance.version);
                    }
                    return m_WWW = new WWW(AssetbundleBaseURL + m_BundleName);
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Uncached calls return a new WWW each time. When caching, versionStr matters only on a name's
    /// first request.
    /// </summary>
    public static WWW GetAssetBundle(string bundleName, string versionStr, bool cacheData = false)
    {
        if (cacheData)
        {
            if (!wwws.ContainsKey(bundleName))
            {
                if (AssetbundleBaseURL.StartsWith("http://"))
                {
                    wwws.Add(bundleName, new WWW(AssetbundleBaseURL + bundleName + "?ver=" + versionStr));
                }
                else
                {
                    wwws.Add(bundleName, new WWW(AssetbundleBaseURL + bundleName));
                }
            }
            return wwws[bundleName];
        }
        else
        {
            if (AssetbundleBaseURL.StartsWith("http://"))
            {
                return new WWW(AssetbundleBaseURL + bundleName + "?ver=" + versionStr);
            }
            else
            {
                return new WWW(AssetbundleBaseURL + bundleName);
            }
        }
    }
}
