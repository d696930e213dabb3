/*
 * A buff part that adds m_APPer to the target role's m_PDBuffPer on each successful start and
 * counts the application. When the buff ends it subtracts the amount once per count, and it calls
 * UpdateAttribute after each change.
 */
using UnityEngine;

public class BuffContent_APPer : BuffContent_Base {

    private float m_APPer;
    public BuffContent_APPer(BuffBase buff, float ap)
    {
        InitBuffContent(buff);
        this.m_APPer = ap;
        return;
    }

    public override bool DoBuffStart()
    {
        if (base.DoBuffStart())
        {
            // Both steps need the buff and its target role; without them only a warning is logged
            // and false is returned.
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                m_Buff.m_RoleAttribute.m_PDBuffPer += m_APPer;
                m_Buff.m_RoleAttribute.UpdateAttribute();

                m_DoEffectCount++;  //do effect count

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
        if (base.DoBuffEnd())
        {

            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                // For example, m_APPer 0.1 applied three times is removed by three subtractions of
                // 0.1, reverting the total of 0.3.
                for (int i = 0; i < m_DoEffectCount; i++)
                {
                    m_Buff.m_RoleAttribute.m_PDBuffPer -= m_APPer;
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
