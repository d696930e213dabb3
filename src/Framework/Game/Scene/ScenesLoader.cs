/*
 * ScenesDestoryControl keeps static access to its last-awoken instance, collects GameObjects, and
 * on DestoryNow destroys them and closes the network singleton. ScenesLoader, reached through
 * Instance, picks a bundle name and waits for the WWW download. It then instantiates the bundle's
 * main asset beside itself and unloads the bundle before removing itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ScenesDestoryControl : MonoBehaviour
{
    List<GameObject> gameObjectList;
    public static bool conDisconnect = false;
    void Awake()
    {
        inst = this;
        gameObjectList = new List<GameObject>();
    }
    static ScenesDestoryControl inst = null;
    /// <summary>
    /// Objects are silently dropped if no instance has awoken yet.
    /// </summary>
    public static void SetDestoryObject(GameObject obj)
    {
        if (null == inst)
        {
            return;
        }

        lock (inst.gameObjectList)
        {
            inst.gameObjectList.Add(obj);
        }
    }
    /// <summary>
    /// resume matters only when objects were destroyed; the network is closed whenever an instance
    /// exists, even with an empty list.
    /// </summary>
    public static void DestoryNow(bool resume = true)
    {
        if (inst)
        {
            lock (inst.gameObjectList)
            {
                if (inst.gameObjectList.Count > 0)
                {
                    //获得消息，删除所有连接对象
                    foreach (GameObject c in inst.gameObjectList)
                    {
                        UnityEngine.Object.DestroyObject(c);
                    }
                    inst.gameObjectList.Clear();
                    if(resume)
                        LoadLinkModel.ResumeModel();
                }
            }
            if (Netbase.Singleton != null)
            {
                Netbase.Singleton.Close();
               
            }
        }
    }
}

/// <summary>
/// 场景加载器 控制场景读取
/// </summary>
public class ScenesLoader : BundleLoad
{
    public string[] m_Scenes;

    private bool m_Loading = false;

    static ScenesLoader instance = null;

    void Awake()
    {
        instance = this;
    }
    public static ScenesLoader Instance
    {
        get
        {
            return instance;
        }
    }
    public void LoadScenes(int sceneID, string sceneName)
    {
        // An empty name selects m_Scenes[sceneID]; an index past the end leaves the name empty,
        // and a negative one would throw.
        if (sceneName == string.Empty && sceneID < m_Scenes.Length)
        {
            sceneName = m_Scenes[sceneID];
        }
        m_BundleName = sceneName;
        // A call during a load changes m_BundleName but starts no second coroutine.
        if (!m_Loading)
        {
            StartCoroutine(OnLoad());
        }
    }

	// Update is called once per frame
	void Update () {
	}

    IEnumerator OnLoad()
    {
        m_Loading = true;
        while (!WWW.isDone)
        {
            yield return new WaitForSeconds(0.1f);
        }

        GameObject instance = (GameObject)GameObject.Instantiate(WWW.assetBundle.mainAsset, this.transform.position, this.transform.rotation);
        // The instance becomes a sibling of this object, under the same parent.
        instance.transform.parent = this.transform.parent;

        m_Loading = false;


        // Unload(false) keeps the instantiated objects; Destroy(this) removes only this component,
        // not its GameObject.
        WWW.assetBundle.Unload(false);
        UnityEngine.Object.Destroy(this);
        Resources.UnloadUnusedAssets();

    }
}
