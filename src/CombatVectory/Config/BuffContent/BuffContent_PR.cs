/*
 * Changes the role's PR by a flat amount (m_PRBuff) and a percentage (m_PRBuffPer). Each
 * successful DoBuffStart adds both values once, recalculates attributes and counts the start.
 * DoBuffEnd removes both values once per counted start and recalculates again. A start that fails
 * the base check or finds no role changes nothing and is not counted.
 */
using UnityEngine;

/// <summary>
/// 内容——物抗
/// </summary>
public class BuffContent_PR : BuffContent_Base {
    
	float m_PR;
	float m_PRPer;
	
	public BuffContent_PR(BuffBase buff,float pr,float prPer) {
  	    InitBuffContent(buff);
		m_PR = pr;
		m_PRPer = prPer;
	}
	
	/// <summary>
    /// 执行BuffContent
    /// </summary>
    /// <returns></returns>
    public override bool DoBuffStart()
    {
        if (base.DoBuffStart())
        {
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                m_Buff.m_RoleAttribute.m_PRBuff += m_PR;
                m_Buff.m_RoleAttribute.m_PRBuffPer += m_PRPer;
                m_Buff.m_RoleAttribute.UpdateAttribute();
                m_DoEffectCount++;
                return true;
            }

            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }

    /// <summary>
    /// 回收BuffContent
    /// </summary>
    /// <returns></returns>
    public override bool DoBuffEnd()
    {
        if (base.DoBuffEnd())
        {
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
				// For pr 10 and prPer 0.05 started twice, the loop removes 20 and 0.1.
				for (int cutI=0; cutI<m_DoEffectCount ; cutI++) {
					m_Buff.m_RoleAttribute.m_PRBuff -= m_PR;
					m_Buff.m_RoleAttribute.m_PRBuffPer -= m_PRPer;
				}
				 
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            }

            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
