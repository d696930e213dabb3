/*
 * Keeps one hidden, reusable instance of each UI window prefab under this component's object,
 * keyed by "GUI/Prefabs/" plus the prefab name, and caches prefabs without a window as plain
 * assets. Start fills firstInitObject from LoadLinkModel when it is empty. A coroutine then loads
 * one prefab per frame and finally reports to SDKLoading. All state is static and shared, and
 * LoadObject, LoadModelAssets and _Destroy use mp, so Awake must have run first. OnDestroy empties
 * the pool and the asset cache but keeps modelPoolListCache, which LoadModelAssets uses to rebuild
 * the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModelPools : MonoBehaviour {

    private static ModelPools mp;
    private static Dictionary<string, GameObject> pools = new Dictionary<string, GameObject>();
    private static System.Action initFinished;
    private static Dictionary<string, Object> modelObjectCache = new Dictionary<string, Object>();
    private static List<Object> modelPoolListCache = new List<Object>();
    public static List<Object> firstInitObject = new List<Object>();
    /// <summary>
    /// Yields at the end of the frame after each prefab, spreading the instantiation cost; action
    /// runs only after the whole list is done.
    /// </summary>
    private System.Collections.IEnumerator Load(List<Object> list, System.Action action) {
        for (int i = 0; i < list.Count; i++) {
            LoadObject(list[i], true);
            yield return new WaitForEndOfFrame();
        }
        action();
    }
    /// <summary>
    /// A prefab without a UWindow is only cached as an asset. A prefab with one is instantiated,
    /// parented to the pool at zero offset and unit scale, registered, told its key and hidden.
    /// addCache records the prefab so LoadModelAssets can repeat this later.
    /// </summary>
    private void LoadObject(Object data, bool addCache) {
        GameObject go = data as GameObject;
        UWindow win = go.GetComponent<UWindow>();
        if (!win) {
            if (!modelObjectCache.ContainsKey("GUI/Prefabs/" + data.name)) {
                modelObjectCache.Add("GUI/Prefabs/" + data.name, data);
            }
        } else {
            GameObject newGameObj = Instantiate(data) as GameObject;
            win = newGameObj.GetComponent<UWindow>();
            if (addCache) {
                modelPoolListCache.Add(data);
            }
            newGameObj.transform.parent = mp.transform;
            newGameObj.transform.localPosition = Vector3.zero;
            newGameObj.transform.localScale = Vector3.one;
            // Dictionary.Add throws on a repeated key; the handler logs and returns before
            // RecvMessage and SetActive(false) run for that instance.
            try {
                pools.Add("GUI/Prefabs/" + data.name, newGameObj);
            } catch {
                Debug.LogError("ModelPools key repeat.");
                return;
            }
            win.RecvMessage("GUI/Prefabs/" + data.name);
            newGameObj.SetActive(false);
        }
    }
    private void Awake() {
        mp = this;
    }
    private void Start() {
        // Builds the default list only when nothing was queued before Start.
        if (firstInitObject.Count == 0) {
            LoadBaseObject();
        }
        StartCoroutine(Load(firstInitObject, () => {
            firstInitObject.Clear();
            InitFinished();
        }));
    }
    private static void InitFinished() {
        firstInitObject.Clear();
        SDKLoading.ModelPoolsInitFinished();
    }
    private void OnDestroy() {
        foreach (KeyValuePair<string, GameObject> item in pools) {
            NGUITools.Destroy(item.Value);
        }
        pools.Clear();
        modelObjectCache.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Rebuilds only when the pool is empty, such as after UnloadAssets; the false flag keeps
    /// modelPoolListCache from gaining duplicates.
    /// </summary>
    public static void LoadModelAssets() {
        if (pools.Count > 0) {
            return;
        }
        for (int i = 0; i < modelPoolListCache.Count; i++) {
            mp.LoadObject(modelPoolListCache[i], false);
        }
    }

    public static void UnloadAssets() {
        if (mp) {
            mp.OnDestroy();
        }
    }

    /// <summary>
    /// A pooled window comes back as the same instance on each call, with its UWindow Awake run
    /// again. Otherwise the prefab comes from the asset cache or from Resources.Load. A prefab
    /// without a UWindow gives a fresh, unpooled instance on every call.
    /// </summary>
    public static GameObject GetPoolObject(string modelName) {
        string key = "GUI/Prefabs/" + modelName;
        GameObject retResult;
        if (!pools.TryGetValue(key, out retResult)) {
            Object preLoadObj;
            if (!modelObjectCache.TryGetValue(key, out preLoadObj)) {
                preLoadObj = Resources.Load(key);
            }
            retResult = Instantiate(preLoadObj) as GameObject;
            UWindow win = retResult.GetComponent<UWindow>();
            if (!win) {
                return retResult;
            }
            win.RecvMessage(key);
            pools.Add(key, retResult);
        } else {
            retResult.GetComponent<UWindow>().Awake();
        }
        return retResult;
    }

    public static void LoadBaseObject() {
        foreach (string url in LoadLinkModel.linkModel.Values) {
            Object preLoadObj = Resources.Load("GUI/Prefabs/" + url);
            if (null == preLoadObj)
                continue;
            firstInitObject.Add(preLoadObj);
        }
    }
    /// <summary>
    /// 同步删除
    /// </summary>
    /// <param name="go"></param>
    public static void Destroy(GameObject go) {
        UWindow win = go.GetComponent<UWindow>();
        if (win) {
            win.OnDestroyNow();
        } else {
            NGUITools.Destroy(go);
        }
    }
    /// <summary>
    /// name must be the full key including "GUI/Prefabs/"; the instance is parked back under the
    /// pool and hidden, not destroyed.
    /// </summary>
    public static void _Destroy(string name) {
        GameObject poolGameObj;
        if (pools.TryGetValue(name, out poolGameObj)) {
            poolGameObj.transform.parent = mp.transform;
            poolGameObj.transform.localPosition = Vector3.zero;
            poolGameObj.transform.localScale = Vector3.one;
            poolGameObj.SetActive(false);
        }
    }
}
