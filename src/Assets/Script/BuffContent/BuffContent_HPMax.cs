/*
 * Adds a flat amount to the role's m_HPBuff at each start and removes it once per counted start at
 * the end. UpdateAttribute is called after each change.
 */
using UnityEngine;

public class BuffContent_HPMax : BuffContent_Base {
    private float m_HPMax;
    public BuffContent_HPMax(BuffBase buff, float hp) {
        InitBuffContent(buff);
        m_HPMax = hp;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Stacks: two starts of 50 raise m_HPBuff by 100.
                m_Buff.m_RoleAttribute.m_HPBuff += m_HPMax;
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
                // Subtracts m_HPMax once for each start counted in m_DoEffectCount.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_HPBuff -= m_HPMax;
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
