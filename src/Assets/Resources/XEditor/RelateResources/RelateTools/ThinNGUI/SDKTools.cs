/*
 * A component whose Start method is empty and does nothing.
 */
using UnityEngine;

public class SDKTools : MonoBehaviour
{
    void Start()
    {
        
    }
}
