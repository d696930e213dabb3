/*
 * Keeps the object holding this component alive across scene loads.
 */
using UnityEngine;

class UnLoadGameObject : MonoBehaviour
{

   void Awake()
    {
        DontDestroyOnLoad(this);
    }

}
