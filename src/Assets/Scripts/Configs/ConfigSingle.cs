/*
 * Publishes the most recently awakened instance statically and copies its inspector stand-alone
 * flag to a static field in Awake.
 */
using UnityEngine;

public class ConfigSingle : MonoBehaviour
{
    public bool m_stand_alone = false;
    public static bool stand_alone = false;

    public static ConfigSingle Instance
    {
        get
        {
            return inst;
        }
    }

    static ConfigSingle inst = null;
    void Awake()
    {
        inst = this;
        stand_alone = m_stand_alone;
    }
}
