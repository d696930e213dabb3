/*
 * Stuns the affected role. A start adds the no-attack, no-move, no-skill and no-turn blocks and
 * breaks off any incant or discharge through the skill control. An end removes each block once per
 * counted start, resets the counter and resumes main skill use.
 */
using UnityEngine;

/// <summary>
/// BuffContent:眩晕
/// </summary>
public class BuffContent_Swoon : BuffContent_Base {
    
	public BuffContent_Swoon(BuffBase buff) {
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
				m_Buff.m_RoleAttribute.AddNoAttack();
				m_Buff.m_RoleAttribute.AddNoMove();
				m_Buff.m_RoleAttribute.AddNoSkill();
				m_Buff.m_RoleAttribute.AddNoTurn();
				// The break-out runs on every counted start, after all four blocks are in place.
				m_Buff.m_RoleAttribute.m_SkillControl.IncantOrDischargeBreakOut();
								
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
					m_Buff.m_RoleAttribute.DecNoAttack();
					m_Buff.m_RoleAttribute.DecNoMove();
					m_Buff.m_RoleAttribute.DecNoSkill();
					m_Buff.m_RoleAttribute.DecNoTurn();
				}
				// Because the count is reset, a later DoBuffEnd without a new start removes no
				// blocks, though it still resumes the main skill.
				m_DoEffectCount = 0;

				m_Buff.m_RoleAttribute.m_SkillControl.ResumeUseMainSkill();

                return true;
            }
            Debug.LogWarning("The BuffContent don't have the effect role!");
        }
        return false;
    }
}
