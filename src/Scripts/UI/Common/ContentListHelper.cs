/*
 * Helpers for NGUI UIGrid lists. Removed rows are not destroyed on the spot: they are hidden and
 * moved under one persistent holder object made by Init, which destroys its children on a 0.5 s
 * timer. CloneEnumerator fills a grid from a template over several frames. The Clear overloads
 * remove one row and can shift the rows after it into place. Init must run before any clearing,
 * because every clearing path reparents rows to the holder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContentListHelper : MonoBehaviour {
    private static ContentListHelper contentListClear;
    /// <summary>
    /// Adding the component runs Awake, which keeps the holder across scene loads.
    /// </summary>
    public static void Init() {
        GameObject go = new GameObject("ContentListClear");
        contentListClear = go.AddComponent<ContentListHelper>();
    }
    void Awake() {
        DontDestroyOnLoad(this);
        gameObject.layer = LayerMask.NameToLayer("LobbyUI");
        // The first sweep runs after 1 s, then one every 0.5 s.
        InvokeRepeating("ClearDestroyObj", 1, 0.5f);
    }
    /// <summary>
    /// Destroys the rows parked here by ClearAll and the Clear overloads.
    /// </summary>
    void ClearDestroyObj() {
        if (transform.childCount > 0) {
            int i = 0;
            while (i < transform.childCount) {
                Transform trans = transform.GetChild(i);
                if (trans) {
                    NGUITools.Destroy(trans.gameObject);
                } else {
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// The coroutine runs on instance, so it stops if that object is deactivated or destroyed.
    /// </summary>
    public static void CloneEnumerator<T, V, IDX>(Callback<T, V, IDX> callBack, V callBackArg, MonoBehaviour instance, GameObject cloneBody, UIGrid grid, int length, bool resetScroll = false) {
        instance.StartCoroutine(CloneComponent<T, V, IDX>(callBack, callBackArg, cloneBody, grid, length, resetScroll));
    }

    /// <summary>
    /// IDX must be int, because the boxed loop index unboxes only to int. The T argument is the
    /// clone's component of that type, which is null when the clone lacks it.
    /// </summary>
    static IEnumerator CloneComponent<T, V, IDX>(Callback<T, V, IDX> callBack, V callBackArg, GameObject cloneBody, UIGrid grid, int length, bool resetScroll) {
        
        for (int i = 0; i < length; i++) {
            GameObject clone = Instantiate(cloneBody) as GameObject;
            clone.transform.parent = grid.transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            grid.RepositionCoordinate(clone.transform, i, false);
            if (callBack != null) {
                callBack((T)(object)clone.GetComponent(typeof(T)), callBackArg, (IDX)(object)i);
            }
            // Pauses after every clone when maxPerLine is 0, otherwise after each full row. With
            // maxPerLine 4 and length 10 it waits after clones 4 and 8, and the last two clones
            // are made without a pause.
            if (grid.maxPerLine == 0 || ((int)(i + 1) % grid.maxPerLine) == 0) {
                yield return new WaitForSeconds(0.01f);
            }
        }
        // After the last clone the scroll is either reset to the top or only refreshed.
        if (resetScroll) {
            grid.ResetScroll();
        } else {
            grid.UpdateScroll(false);
        }
        
    }

	/// <summary>
	/// Sets the grid's repositionNow flag so NGUI lays the grid out again on its next update.
	/// </summary>
	public static void UpdateReposition(Transform transform){
		UIGrid grid = transform.GetComponent<UIGrid> ();
        grid.repositionNow = true;
	}
    /// <summary>
    /// Always takes child 0. Each move shrinks childCount by one, so the loop ends when the node is
    /// empty. Without the holder, nothing is moved.
    /// </summary>
    public static void ClearAll(Transform node) {
        int i = 0;
        while (i < node.childCount) {
            Transform trans = node.GetChild(0);
			if (trans && contentListClear) {
				trans.gameObject.SetActive (false);
				trans.parent = contentListClear.transform;
			} else {
				return;
			}
        }
        
    }
    /// <summary>
    /// grid 清空所有子元素 且将视口回到顶端
    /// </summary>
    /// <param name="grid"></param>
    public static void ClearAll(UIGrid grid, bool resetScroll = true) {
        if (!grid)
            return;
        Transform trans = grid.transform;
        // Does nothing outside play mode or on an empty grid.
        if (trans.childCount <= 0 || !Application.isPlaying) {
            return;
        }
        ClearAll(trans);
        if (resetScroll) {
            grid.ResetScroll();
        }
    }
    /// <summary>
    /// grid 清除特定key的物品
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="updateView">当只清理某一个物品时,可以忽略立即刷新grid</param>
    /// <param name="nameKey"></param>
    public static void Clear(UIGrid grid, bool updateView, string nameKey) {
        ClearIt(grid, nameKey, updateView);
    }
    /// <summary>
    /// grid 清除特定key的物品
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="updateView"></param>
    /// <param name="transName"></param>
    public static void Clear(UIGrid grid, string transName, bool updateView) {
        // Same as the other string overload, with the arguments in a different order.
        ClearIt(grid, transName, updateView);
    }
    /// <summary>
    /// grid 清除特定key的物品
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="updateView"></param>
    /// <param name="delTrans"></param>
    public static void Clear(UIGrid grid, Transform delTrans, bool updateView) {
        // Only the first match is moved. The children after it shift down one index, so
        // repositioning starts there. For example, rows A, B, C, D with B removed leave C and D at
        // indices 1 and 2, which are laid out again. If delTrans is not a child, minIDX stays 0
        // and every row is repositioned.
        Transform parent = grid.transform;
        int minIDX = 0;
        for (int i = 0; i < parent.childCount; i++) {
            Transform trans = parent.GetChild(i);
            if (trans == delTrans) {
                trans.gameObject.SetActive(false);
                trans.parent = contentListClear.transform;
                minIDX = i;
                break;
            }
        }
        if (updateView) {
            for (int i = minIDX; i < parent.childCount; i++) {
                grid.RepositionCoordinate(parent.GetChild(i), i, false);
            }
            grid.UpdateScroll(false);
        }
    }
    /// <summary>
    /// 使用transform的名称进行检索的
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="transName"></param>
    /// <param name="updateView"></param>
    static void ClearIt(UIGrid grid, string transName, bool updateView) {
        // Matches on the row's object name. Only the first row with that name is removed, and
        // repositioning follows the same rule as the Transform overload.
        Transform prefab = grid.transform;
        int minIDX = 0;
        for (int i = 0; i < prefab.childCount; i++) {
            Transform trans = prefab.GetChild(i);
            if (trans.name == transName) {
                trans.gameObject.SetActive(false);
                trans.parent = contentListClear.transform;
                minIDX = i;
                break;
            }
        }
        if (updateView) {
            for (int i = minIDX; i < prefab.childCount; i++) {
                grid.RepositionCoordinate(prefab.GetChild(i), i, false);
            }
            grid.UpdateScroll(false);
        }
    }
}
