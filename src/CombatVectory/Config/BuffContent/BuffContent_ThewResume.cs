/*
 * Changes the role's thew resume by a flat amount (m_ThewResumeBuff) and a percentage
 * (m_ThewResumeBuffPer). DoBuffStart adds both once per successful call, recalculates attributes
 * and counts the start in m_DoEffectCount. DoBuffEnd subtracts both once per count and
 * recalculates again. A failed base check returns false silently, while a missing buff or role
 * also logs a warning.
 */
using UnityEngine;

/// <summary>
/// 内容——平均最大体力恢复
/// </summary>
public class BuffContent_ThewResume : BuffContent_Base {
    
	float m_ThewResume;
    float m_ThewResumePer;
	
	public BuffContent_ThewResume(BuffBase buff, float thewResume, float thewResumePer) {
  	    InitBuffContent(buff);
        m_ThewResume = thewResume;
        m_ThewResumePer = thewResumePer;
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
                m_Buff.m_RoleAttribute.m_ThewResumeBuff += m_ThewResume;
                m_Buff.m_RoleAttribute.m_ThewResumeBuffPer += m_ThewResumePer;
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
                // Three starts with 2 and 0.05 mean 6 and 0.15 come off here, before the single
                // recalculation.
                for (int cutI = 0; cutI < m_DoEffectCount; cutI++)
                {
                    m_Buff.m_RoleAttribute.m_ThewResumeBuff -= m_ThewResume;
                    m_Buff.m_RoleAttribute.m_ThewResumeBuffPer -= m_ThewResumePer;
                }
				 
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
