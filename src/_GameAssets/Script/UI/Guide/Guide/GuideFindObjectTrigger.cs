/*
 * Holds one serialized GameObject reference, which GetGuideClickObj returns unchanged.
 */
using UnityEngine;

public class GuideFindObjectTrigger : MonoBehaviour
{
    public GameObject object2Click;
    public GameObject GetGuideClickObj()
    {
        return object2Click;
    }
}
