/*
 * Start and Update are empty, so the component adds no behaviour to its GameObject.
 */
using UnityEngine;


public class GuideCameraTarget : MonoBehaviour 
{
    void Start()
    {

    }

    void Update()
    {

    }
}
