/*
 * Blocks skill use with paired AddNoSkill and DecNoSkill calls on the affected role. Each
 * successful start is counted in m_DoEffectCount. The end loop calls DecNoSkill that many times
 * and then refreshes the role's attributes. If the base check fails, or the buff or role is
 * missing, nothing changes and false is returned; the missing case also logs a warning.
 */
using UnityEngine;

/// <summary>
/// BuffContent:禁止使用任何技能
/// </summary>
public class BuffContent_NoSkill : BuffContent_Base {
    
	public BuffContent_NoSkill(BuffBase buff) {
  	    InitBuffContent(buff);
	}

    /// <summary>
    /// 执行BuffContent
    /// </summary>
    /// <returns></returns>
    public override bool DoBuffStart()
    {
        if (base.DoBuffStart())
        {
            if(m_Buff!=null && m_Buff.m_RoleAttribute != null )
            {
				m_Buff.m_RoleAttribute.AddNoSkill();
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
				for (int cutI=0; cutI<m_DoEffectCount ; cutI++) {
					m_Buff.m_RoleAttribute.DecNoSkill();
				}
			
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
