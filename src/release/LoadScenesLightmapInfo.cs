/*
 * When the component starts, downloads the lightmap bundle named by m_LightmapBundleName and
 * installs every Texture2D in it as the scene's far lightmaps. An empty name only logs a warning
 * and leaves the current lightmaps untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadScenesLightmapInfo : MonoBehaviour
{
    public string m_LightmapBundleName = "";
    string m_SubPath = "lightmap/";
    void Start()
    {
        if (!string.IsNullOrEmpty(m_LightmapBundleName))
        {
            var www = BundleLoad.GetAssetBundle(m_SubPath + m_LightmapBundleName + "_lightmap.assetbundle", ServerConfig.Instance.version, false);
            StartCoroutine(OnLoadAssetsBundle(www));
        }
        else
        {
            Debug.LogWarning("There was no LightMapBundleNames there." + gameObject.name);
        }
    }

    IEnumerator OnLoadAssetsBundle(WWW www)
    {
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            // Each texture becomes one LightmapData slot, in the order LoadAll returns them, so
            // slot indices follow that order.
            UnityEngine.Object[] lightmaps = www.assetBundle.LoadAll(typeof(Texture2D));
            List<LightmapData> datas = new List<LightmapData>();
            for (int i = 0; i < lightmaps.Length; i++)
            {
                LightmapData data = new LightmapData();
                data.lightmapFar = (Texture2D)lightmaps[i];
                datas.Add(data);
            }
            // Unload(false) releases the bundle but keeps the textures already loaded from it, and
            // the lightmap array assigned next still refers to those textures.
            www.assetBundle.Unload(false);
            LightmapSettings.lightmaps = datas.ToArray();
        }
        else
        {
            Debug.LogError("Downloading lightmapinfo Error. The www url is " + www.url);
        }
    }
}
