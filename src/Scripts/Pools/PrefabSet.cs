/*
 * Gives access to components on the prefabs under Resources "GUI/Prefabs/1Child", which are loaded
 * on first use and kept in a static list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabSet : MonoBehaviour {

    static List<GameObject> prefabs = new List<GameObject>();
    private static void CheckPrefab() {
        if (prefabs.Count == 0) {
            Object[] objs = Resources.LoadAll("GUI/Prefabs/1Child");
            for (int i = 0; i < objs.Length; i++) {
                prefabs.Add(objs[i] as GameObject);
            }
        }
    }
    /// <summary>
    /// Returns the component of type T from the first prefab in load order that has one, or
    /// default(T) when none does.
    /// </summary>
    public static T GetPrefab<T>() {
        CheckPrefab();
        for (int i = 0; i < prefabs.Count; i++) {
            object com = prefabs[i].GetComponent(typeof(T));
            if (com != null) {
                return (T)com;
            }
        }
        return default(T);
    }


}
