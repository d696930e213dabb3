/*
 * Base GUI behaviour with a per-object key and a static key-to-object registry that every subclass
 * shares.
 */
using UnityEngine;
using System.Collections.Generic;


public class warGUI : MonoBehaviour
{
    public string myKey;

    /// <summary>
    /// Static, so entries persist across instances; warAddKey fills it in Awake.
    /// </summary>
    public static Dictionary<string, GameObject> GuiObj = new Dictionary<string, GameObject>();

    public static void showGameObj(GameObject obj , bool swicth)
    {
        if (obj)
        {
            obj.SetActive(swicth);
        }
    }
}
