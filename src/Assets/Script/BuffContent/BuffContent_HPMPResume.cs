/*
 * Raises the role's HP and MP resume values while the buff runs. DoBuffStart adds both values,
 * counts the start and calls UpdateAttribute. DoBuffEnd subtracts once per counted start and
 * recalculates. A missing buff or role attribute logs a warning and returns false.
 */
using UnityEngine;

public class BuffContent_HPMPResume : BuffContent_Base {
    private float m_HPResume;
    private float m_MPResume;
    public BuffContent_HPMPResume(BuffBase buff, float hpResume, float mpResume) {
        InitBuffContent(buff);
        m_HPResume = hpResume;
        m_MPResume = mpResume;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // HP and MP are applied together, so a buff for only one of them passes 0 for the
                // other.
                m_Buff.m_RoleAttribute.m_HPResumeBuff += m_HPResume;
                m_Buff.m_RoleAttribute.m_MPResumeBuff += m_MPResume;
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
                // Example: after two starts with 3 and 1, this removes 6 HP resume and 2 MP
                // resume.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_HPResumeBuff -= m_HPResume;
                    m_Buff.m_RoleAttribute.m_MPResumeBuff -= m_MPResume;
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
