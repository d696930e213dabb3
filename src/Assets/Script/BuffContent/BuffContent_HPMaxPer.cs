/*
 * Adds a percentage to the role's m_HPBuffPer at each start and removes it once per counted start
 * at the end. UpdateAttribute is called after each change.
 */
using UnityEngine;

public class BuffContent_HPMaxPer : BuffContent_Base {
    private float m_HPMaxPer;
    public BuffContent_HPMaxPer(BuffBase buff, float hpPer) {
        InitBuffContent(buff);
        m_HPMaxPer = hpPer;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Stacks per start, separate from the flat m_HPBuff used by BuffContent_HPMax.
                m_Buff.m_RoleAttribute.m_HPBuffPer += m_HPMaxPer;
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
                for (int i = 0; i < m_DoEffectCount; i++) {
                    // Example: two starts at 0.1 take 0.2 back from m_HPBuffPer.
                    m_Buff.m_RoleAttribute.m_HPBuffPer -= m_HPMaxPer;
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
