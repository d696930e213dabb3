/*
 * Draws a fixed text field at screen point 100,100 on each GUI pass and discards any edit.
 */
using UnityEngine;
using ObjectPool;
using HeroFSM;

public class BloodBoradGUI : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
    }
    void OnGUI()
    {
        GUI.TextField(new Rect(100, 100, 100, 100), "XXXXX");
    }
}
