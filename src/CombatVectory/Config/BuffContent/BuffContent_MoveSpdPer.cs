/*
 * Applies a movement-speed percentage through the role's AddMoveSpdPer and removes it through
 * DecMoveSpdPer. DoBuffStart counts each successful application in m_DoEffectCount. DoBuffEnd
 * calls DecMoveSpdPer once per count and makes no separate UpdateAttribute call.
 */
using UnityEngine;

/// <summary>
/// BuffPart:移速百分比
/// </summary>
public class BuffContent_MoveSpdPer : BuffContent_Base {
    
	float m_MoveSpdPer;
	
	public BuffContent_MoveSpdPer(BuffBase buff,float spdPer) {
  	    InitBuffContent(buff);
		m_MoveSpdPer = spdPer;
	}

    public override bool DoBuffStart()
    {
        if (base.DoBuffStart())
        {
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
				m_Buff.m_RoleAttribute.AddMoveSpdPer(m_MoveSpdPer);
				m_DoEffectCount++;
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }

    public override bool DoBuffEnd()
    {
        if (base.DoBuffEnd())
        {
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
				// Three counted starts lead to three DecMoveSpdPer calls with the same percentage.
				for (int cutI=0; cutI<m_DoEffectCount ; cutI++) {
					m_Buff.m_RoleAttribute.DecMoveSpdPer(m_MoveSpdPer);
				}
				 
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
