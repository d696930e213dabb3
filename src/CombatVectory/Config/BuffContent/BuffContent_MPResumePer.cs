/*
 * Adds a fixed amount to the role's m_MPResumePerBuff and takes it back when the content ends.
 * DoBuffStart applies the amount and counts it in m_DoEffectCount, but only when the base check
 * passes and both the buff and its role exist. DoBuffEnd subtracts the amount once per counted
 * start and then refreshes the role's derived attributes.
 */
using UnityEngine;

/// <summary>
/// 内容——平均最大蓝量恢复
/// </summary>
public class BuffContent_MPResumePer : BuffContent_Base {
    
	private float m_MPResumePer;
	
	public BuffContent_MPResumePer(BuffBase buff, float mpResumePer)
    {
  	    InitBuffContent(buff);
		m_MPResumePer = mpResumePer;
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
				m_Buff.m_RoleAttribute.m_MPResumePerBuff += m_MPResumePer;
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
				// Two successful starts with an amount of 0.1 mean 0.2 comes off here. The counter
				// itself is left unchanged.
				for (int cutI=0; cutI<m_DoEffectCount ; cutI++) {
					m_Buff.m_RoleAttribute.m_MPResumePerBuff -= m_MPResumePer;
				}
				 
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
