/*
 * Keeps a process-wide list of KeyProcess objects, registered through static calls on the single
 * instance stored in Awake. On any frame with a new key press, it calls ScanKey on each registered
 * object in registration order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegKeyListener : MonoBehaviour
{
    public RegKeyListener()
    { }

    private static RegKeyListener inst;

    private List<KeyProcess> allRegListener = new List<KeyProcess>();

    private void Awake()
    {
        inst = this;
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            lock (allRegListener)
            {
                foreach (KeyProcess clz in allRegListener)
                {
                    clz.ScanKey();
                }
            }
        }
    }

    public static void RegKey(KeyProcess regClz)
    {
        inst.allRegListener.Add(regClz);
    }

    public static void UnRegKey(KeyProcess unRegClz)
    {
        lock (inst.allRegListener)
        {
            inst.allRegListener.Remove(unRegClz);
        }
    }
}
