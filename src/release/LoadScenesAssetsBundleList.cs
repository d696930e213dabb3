/*
 * Defines a bundle name and version pair and a config loader whose constructor publishes itself as
 * the static Instance. Its load method accepts any text and reports success. The scene lookup
 * returns a one-element array holding a default AssetsBundleInfo, with a null name and version 0.
 */
using System;
using System.Security;
using Mono.Xml;
using UnityEngine;

public struct AssetsBundleInfo
{
    string bundleName;
    int version;
    public string BundleName
    {
        set { bundleName = value; }
        get { return bundleName; }
    }
    public int Version
    {
        get { return version; }
        set { version = value; }
    }
}

public class LoadScenesAssetsBundleListInfo : AbsLoadConfig
{
    static LoadScenesAssetsBundleListInfo instance;
    public static LoadScenesAssetsBundleListInfo Instance
    {
        get { return instance; }
    }
    public override bool load(string txt)
    {
        try
        {
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each construction overwrites Instance, so other code reaches the loader that was created
    /// most recently.
    /// </summary>
    public LoadScenesAssetsBundleListInfo()
    {
        instance = this;
    }

    /// <summary>
    /// 更新场景bundle信息
    /// </summary>
    /// <param name="senesID"></param>
    public void GetScenesAssetsBundles(string senesID, out AssetsBundleInfo[] assetsBundleInfo)
    {
        assetsBundleInfo = new AssetsBundleInfo[1];
    }
}
