/*
 * Calls OnTiggerCharacterDead on any collider's object that carries a RoleAttributeBase, when it
 * enters the trigger if m_InsideTrigger is set and when it leaves if m_OutsideTrigger is set;
 * objects without that component are ignored.
 */
using UnityEngine;

public class CheckCharacterInside : MonoBehaviour {

    public bool m_InsideTrigger;
    public bool m_OutsideTrigger;

    public void OnTriggerEnter(Collider other)
    {
        if (m_InsideTrigger)
        {
            RoleAttributeBase role = other.gameObject.GetComponent<RoleAttributeBase>();
            if (role)
            {
                role.OnTiggerCharacterDead();
            }
        }
    }

    /// <summary>
    /// Left empty, so staying inside the volume does nothing.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
    }

    public void OnTriggerExit(Collider other)
    {
        if (m_OutsideTrigger)
        {
            RoleAttributeBase role = other.gameObject.GetComponent<RoleAttributeBase>();
            if (role)
            {
                role.OnTiggerCharacterDead();
            }
        }
    }

}
