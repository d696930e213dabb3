/*
 * A buff part that raises the target role's m_PDBuff by a fixed amount while the buff lasts and
 * takes it back when the buff ends, calling UpdateAttribute after each change so derived values
 * refresh.
 */
using UnityEngine;

public class BuffContent_AP : BuffContent_Base {

    private float m_AP;

    public BuffContent_AP(BuffBase buff, float ap)
    {
        InitBuffContent(buff);
        this.m_AP = ap;
        return;
    }

    public override bool DoBuffStart()
    {
        if( base.DoBuffStart())
        {
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                m_Buff.m_RoleAttribute.m_PDBuff += m_AP;
                m_Buff.m_RoleAttribute.UpdateAttribute();

                // Each successful start is counted so that the end can subtract once for every
                // application.
                m_DoEffectCount ++;  //do effect count

                return true;
            }
            else
            {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }

    public override bool DoBuffEnd()
    {
        if( base.DoBuffEnd() )
        {

            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                // For example, m_AP 10 started twice adds 20, and this loop subtracts 10 twice to
                // restore the original value.
                for (int i = 0; i < m_DoEffectCount; i++)
                {
                    m_Buff.m_RoleAttribute.m_PDBuff -= m_AP;
                }
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            }
            else
            {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
