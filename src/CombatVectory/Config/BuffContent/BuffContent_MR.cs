/*
 * Changes the role's MR by a flat amount (m_MRBuff) and a percentage (m_MRBuffPer), recalculating
 * attributes after each change. Every successful DoBuffStart adds both values once and increments
 * m_DoEffectCount. DoBuffEnd subtracts both values once per counted start, so stacked starts are
 * undone in full.
 */
using UnityEngine;

/// <summary>
/// 内容——魔抗
/// </summary>
public class BuffContent_MR : BuffContent_Base {
    
	float m_mr;
    float m_mrPer;
	
	public BuffContent_MR(BuffBase buff,float mr,float mrPer) {
  	    InitBuffContent(buff);
        m_mr = mr;
        m_mrPer = mrPer;
	}

    public override bool DoBuffStart()
    {
        if (base.DoBuffStart())
        {
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                m_Buff.m_RoleAttribute.m_MRBuff += m_mr;
                m_Buff.m_RoleAttribute.m_MRBuffPer += m_mrPer;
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
                // For mr 5 and mrPer 0.1 started three times, this removes 15 and 0.3. A start
                // that failed added nothing and was not counted, so it is not undone here.
                for (int cutI = 0; cutI < m_DoEffectCount; cutI++)
                {
                    m_Buff.m_RoleAttribute.m_MRBuff -= m_mr;
                    m_Buff.m_RoleAttribute.m_MRBuffPer -= m_mrPer;
                }
				 
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
