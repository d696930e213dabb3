/*
 * Loads the named materials from a bundle and assigns them to this object's renderer. Awake starts
 * a coroutine only when a bundle name and at least one material name are set. The coroutine polls
 * IsLoaded every half second, and IsLoaded issues the asynchronous material loads once the
 * download is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MaterialBundleLoad : BundleLoad {
    public string[] m_MaterialNames;
    AssetBundleRequest[] m_MaterialRequest;
    void Awake()
    {
        if (m_BundleName == string.Empty)
        {
            return;
        }
        if (m_MaterialNames.Length > 0)
        {
            StartCoroutine(Loading());
        }
    }
    IEnumerator Loading()
    {
        while (!IsLoaded)
        {
            yield return new WaitForSeconds(0.5f);
        }
        if (this.renderer)
        {
            this.renderer.materials = Materials;
        }
    }
    public bool IsLoaded
    {
        get
        {
            if (!WWW.isDone)
            {
                return false;
            }
            // The array is built on the first check after the download finishes, with one
            // LoadAsync per name. Later checks require every request to be done.
            if (m_MaterialRequest != null && m_MaterialRequest.Length == m_MaterialNames.Length)
            {
                foreach (var request in m_MaterialRequest)
                {
                    if (!request.isDone)
                    {
                        return false;
                    }
                }
            }
            else
            {
                m_MaterialRequest = new AssetBundleRequest[m_MaterialNames.Length];
                for (int i = 0; i < m_MaterialNames.Length; i++)
                {
                    m_MaterialRequest[i] = WWW.assetBundle.LoadAsync(m_MaterialNames[i], typeof(Material));
                }
                // Only the last request is checked on this first pass.
                if (!m_MaterialRequest[m_MaterialNames.Length - 1].isDone)
                {
                    return false;
                }
            }
            // Without caching, the bundle is unloaded with false, which keeps already loaded
            // materials alive.
            if (!m_CacheData)
            {
                WWW.assetBundle.Unload(false);
            }
            return true;
        }
    }
    public Material[] Materials
    {
        get
        {
            List<Material> mats = new List<Material>();
            // For example, names {"A","B"} give [A, B]. The result is null until all requests are
            // done.
            if (IsLoaded)
            {
                foreach (var request in m_MaterialRequest)
                {
                    mats.Add((Material)request.asset);
                }
                return mats.ToArray();
            }
            else
            {
                return null;
            }
        }
    }
}
