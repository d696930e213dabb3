/*
 * Raises the role's endurance by a flat amount and a percentage while the buff runs. DoBuffStart
 * adds both values, counts the start and calls UpdateAttribute. DoBuffEnd subtracts once per
 * counted start and recalculates. A missing buff or role attribute logs a warning and returns
 * false.
 */
using UnityEngine;

public class BuffContent_Endurance : BuffContent_Base {
    private float m_Endurance;
    private float m_EndurancePer;
    /// <summary>
    /// The flat value comes first and the percentage second.
    /// </summary>
    public BuffContent_Endurance(BuffBase buff, float endurance, float endurancePer) {
        InitBuffContent(buff);
        m_Endurance = endurance;
        m_EndurancePer = endurancePer;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Each start adds to the stacked totals, so repeated starts accumulate.
                m_Buff.m_RoleAttribute.m_EnduranceBuff += m_Endurance;
                m_Buff.m_RoleAttribute.m_EnduranceBuffPer += m_EndurancePer;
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
                // Example: two starts with 10 and 0.05 remove 20 and 0.1.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_EnduranceBuff -= m_Endurance;
                    m_Buff.m_RoleAttribute.m_EnduranceBuffPer -= m_EndurancePer;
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
