/*
 * Adds flat and percentage power bonuses (m_PowerBuff and m_PowerBuffPer) to the affected role.
 * DoBuffStart adds both once per successful call and increments m_DoEffectCount. DoBuffEnd takes
 * both off once per count and then calls UpdateAttribute a single time.
 */
using UnityEngine;

/// <summary>
/// 内容——力量
/// </summary>
public class BuffContent_Power : BuffContent_Base {
    
	float m_Power;
    float m_PowerPer;
	
	public BuffContent_Power(BuffBase buff,float power,float powerPer) {
  	    InitBuffContent(buff);
        m_Power = power;
        m_PowerPer = powerPer;
	}

    public override bool DoBuffStart()
    {
        if (base.DoBuffStart())
        {
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                m_Buff.m_RoleAttribute.m_PowerBuff += m_Power;
                m_Buff.m_RoleAttribute.m_PowerBuffPer += m_PowerPer;
                m_Buff.m_RoleAttribute.UpdateAttribute();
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
				// Two starts with power 3 and powerPer 0.1 mean 6 and 0.2 are removed here. With a
				// count of zero nothing is subtracted, but attributes are still recalculated.
				for (int cutI=0; cutI<m_DoEffectCount ; cutI++) {
                    m_Buff.m_RoleAttribute.m_PowerBuff -= m_Power;
                    m_Buff.m_RoleAttribute.m_PowerBuffPer -= m_PowerPer;
				}
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
