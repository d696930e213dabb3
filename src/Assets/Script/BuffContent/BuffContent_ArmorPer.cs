/*
 * Applies an armor percentage to the role through BuffAddArmorPer at each start and
 * BuffDecArmorPer at end. Unlike the field-based buffs, it does not call UpdateAttribute itself.
 */
using UnityEngine;

public class BuffContent_ArmorPer : BuffContent_Base {
    private float m_ArmorPer;
    public BuffContent_ArmorPer(BuffBase buff, float per) {
        InitBuffContent(buff);
        m_ArmorPer = per;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Each call is counted so DoBuffEnd can call BuffDecArmorPer the same number of
                // times.
                m_Buff.m_RoleAttribute.BuffAddArmorPer(m_ArmorPer);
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
                // One BuffDecArmorPer per counted start, after which the count is zeroed.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.BuffDecArmorPer(m_ArmorPer);
                }
                m_DoEffectCount = 0;
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
