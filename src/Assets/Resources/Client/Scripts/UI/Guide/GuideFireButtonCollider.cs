/*
 * Keeps a static Instance pointing at the last awakened copy and switches the Collider on
 * fireCollider, which Awake starts disabled. SetColliderEnabel turns it on or off later, and both
 * do nothing when fireCollider is unassigned.
 */
using UnityEngine;

public class GuideFireButtonCollider : MonoBehaviour
{
    public GameObject fireCollider;//对着开枪按钮的按钮，引导时使用激活该控制即可避免用户点左侧开枪

    private static GuideFireButtonCollider inst;
    public static GuideFireButtonCollider Instance { get { return inst; } }
    void Awake()
    {
        inst = this;

        if (fireCollider)
        {
            Collider col = fireCollider.GetComponent<Collider>();
            col.enabled = false;
        }
    }
    public void SetColliderEnabel(bool use)
    {
        if (fireCollider)
        {
            Collider col = fireCollider.GetComponent<Collider>();
            col.enabled = use;
        }
    }
}
