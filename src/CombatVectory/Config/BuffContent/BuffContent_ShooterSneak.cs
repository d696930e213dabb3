/*
 * On start, sets m_RoleSneak on the buff's affected role and puts the buff's creator into the
 * RS_hide sneak state. On end, clears the flag and sets the creator back to RS_none. Each
 * successful start is counted in m_DoEffectCount.
 */
using UnityEngine;

/// <summary>
/// BuffContent:
/// 狙击：
///   使得目标无法被看见直到狙击者行动为止
/// </summary>
public class BuffContent_ShooterSneak : BuffContent_Base {
    
	public BuffContent_ShooterSneak(BuffBase buff) {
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
            if (m_Buff != null && m_Buff.m_RoleAttribute != null)
            {
                m_Buff.m_RoleAttribute.m_RoleSneak = true;
                m_Buff.m_RoleCreater.RoleSneak(StaticData.RoleSneakState.RS_hide);
				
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
				// The same assignment and call repeat once per counted start, so the end state is
				// RS_none however many starts there were. With a count of zero, neither the flag
				// nor the state is reset.
				for (int cutI=0; cutI<m_DoEffectCount ; cutI++) {
                    m_Buff.m_RoleAttribute.m_RoleSneak = false;
                    m_Buff.m_RoleCreater.RoleSneak(StaticData.RoleSneakState.RS_none);
				}
                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
