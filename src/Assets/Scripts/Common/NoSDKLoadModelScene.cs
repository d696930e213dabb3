/*
 * Unless isNormalLoad is set, Awake adds the PreLoadAvator and PreLoadModel scenes on top of the
 * current one.
 */
using UnityEngine;

public class NoSDKLoadModelScene : MonoBehaviour {


    public static bool isNormalLoad = false;

	// Use this for initialization
    void Awake()
    {
        if (!isNormalLoad)
        {
            Application.LoadLevelAdditive("PreLoadAvator");
            Application.LoadLevelAdditive("PreLoadModel");
        }

    }

}
