/*
 * Sets the role's m_CDTimeBuff to a fixed value while the buff runs, and back to 0 when it ends.
 */
using UnityEngine;

public class BuffContent_BuffSkillCDTime : BuffContent_Base {
    private float m_CDTime;
    public BuffContent_BuffSkillCDTime(BuffBase buff, float cdtime) {
        m_CDTime = cdtime;
        InitBuffContent(buff);
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Assigned rather than added, so no m_DoEffectCount is kept, and DoBuffEnd simply
                // writes 0.
                m_Buff.m_RoleAttribute.m_CDTimeBuff = m_CDTime;
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }

    public override bool DoBuffEnd() {
        if (base.DoBuffEnd()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                m_Buff.m_RoleAttribute.m_CDTimeBuff = 0;
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
