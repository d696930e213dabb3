/*
 * Raises the role's percentage HP and MP resume values while the buff runs. DoBuffStart adds both
 * percentages, counts the start and calls UpdateAttribute. DoBuffEnd subtracts once per counted
 * start and recalculates. A missing buff or role attribute logs a warning and returns false.
 */
using UnityEngine;

public class BuffContent_HPMPResumePer : BuffContent_Base {
    private float m_HPResumePer;
    private float m_MPResumePer;
    public BuffContent_HPMPResumePer(BuffBase buff, float hpResumePer, float mpResumePer) {
        InitBuffContent(buff);
        m_HPResumePer = hpResumePer;
        m_MPResumePer = mpResumePer;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Works on the Per fields, separate from the flat values that
                // BuffContent_HPMPResume changes.
                m_Buff.m_RoleAttribute.m_HPResumeBuffPer += m_HPResumePer;
                m_Buff.m_RoleAttribute.m_MPResumeBuffPer += m_MPResumePer;
                m_Buff.m_RoleAttribute.UpdateAttribute();
                m_DoEffectCount++;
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
                // Example: after three starts with 0.02 HP, this removes 0.06 from
                // m_HPResumeBuffPer.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_HPResumeBuffPer -= m_HPResumePer;
                    m_Buff.m_RoleAttribute.m_MPResumeBuffPer -= m_MPResumePer;
                }
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
