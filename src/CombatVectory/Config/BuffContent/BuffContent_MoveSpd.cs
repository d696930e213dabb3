/*
 * Changes movement speed on the affected role by a flat amount (m_MSBuff) and a percentage
 * (m_MSBuffPer). Each successful DoBuffStart adds both values, recalculates attributes, calls
 * SendSpeedChange, and then counts itself. DoBuffEnd subtracts both values once per counted start,
 * then recalculates and sends once more.
 */
using UnityEngine;

/// <summary>
/// BuffPart:移动速度
/// </summary>
public class BuffContent_MoveSpd : BuffContent_Base {
    
	float m_Spd;
	float m_SpdPer;
	
	public BuffContent_MoveSpd(BuffBase buff,float spd,float spdPer) {
  	    InitBuffContent(buff);
		m_Spd = spd;
		m_SpdPer = spdPer;
	}

    public override bool DoBuffStart()
    {
        if (base.DoBuffStart())
        {
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                m_Buff.m_RoleAttribute.m_MSBuff += m_Spd;
                m_Buff.m_RoleAttribute.m_MSBuffPer += m_SpdPer;
                m_Buff.m_RoleAttribute.UpdateAttribute();
                m_Buff.m_RoleAttribute.SendSpeedChange();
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
                // Two starts with spd 1 and spdPer 0.2 are undone here as minus 2 and minus 0.4.
                // After that come a single recalculation and a single send.
                for (int cutI = 0; cutI < m_DoEffectCount; cutI++)
                {
                    m_Buff.m_RoleAttribute.m_MSBuff -= m_Spd;
                    m_Buff.m_RoleAttribute.m_MSBuffPer -= m_SpdPer;
                }
                m_Buff.m_RoleAttribute.UpdateAttribute();
                m_Buff.m_RoleAttribute.SendSpeedChange();
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
