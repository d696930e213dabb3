/*
 * Raises the role's intelligence by a flat amount and a percentage while the buff runs.
 * DoBuffStart adds both values, counts the start and calls UpdateAttribute. DoBuffEnd subtracts
 * once per counted start and recalculates. A missing buff or role attribute logs a warning and
 * returns false.
 */
using UnityEngine;

public class BuffContent_Intelligence : BuffContent_Base {
    private float m_Intelligence;
    private float m_IntelligencePer;
    /// <summary>
    /// The flat value comes first and the percentage second, as in Agility and Endurance.
    /// </summary>
    public BuffContent_Intelligence(BuffBase buff, float intelligence, float intelligencePer) {
        InitBuffContent(buff);
        m_Intelligence = intelligence;
        m_IntelligencePer = intelligencePer;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Each start adds to the running totals, so repeated starts stack.
                m_Buff.m_RoleAttribute.m_IntelligenceBuff += m_Intelligence;
                m_Buff.m_RoleAttribute.m_IntelligenceBuffPer += m_IntelligencePer;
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
                // Example: two starts with 8 and 0.05 remove 16 and 0.1 here before recalculating.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_IntelligenceBuff -= m_Intelligence;
                    m_Buff.m_RoleAttribute.m_IntelligenceBuffPer -= m_IntelligencePer;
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
