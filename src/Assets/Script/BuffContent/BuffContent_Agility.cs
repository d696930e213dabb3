/*
 * Raises the role's agility by a flat amount and a percentage while the buff runs. DoBuffStart
 * adds both values to the role attribute, counts the start in m_DoEffectCount and calls
 * UpdateAttribute. DoBuffEnd subtracts once per counted start, zeroes the count and recalculates.
 * A missing buff or role attribute logs a warning and returns false.
 */
using UnityEngine;

public class BuffContent_Agility : BuffContent_Base {
    /// <summary>
    /// m_Agility goes into m_AgilityBuff and m_AgilityPer into m_AgilityBuffPer.
    /// </summary>
    private float m_Agility, m_AgilityPer;
    public BuffContent_Agility(BuffBase buff, float agility, float agilityPer) {
        InitBuffContent(buff);
        m_Agility = agility;
        m_AgilityPer = agilityPer;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                m_Buff.m_RoleAttribute.m_AgilityBuff += m_Agility;
                m_Buff.m_RoleAttribute.m_AgilityBuffPer += m_AgilityPer;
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
                // After three starts, this takes 3*m_Agility and 3*m_AgilityPer back off the role.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_AgilityBuff -= m_Agility;
                    m_Buff.m_RoleAttribute.m_AgilityBuffPer -= m_AgilityPer;
                }
                m_DoEffectCount = 0;
                m_Buff.m_RoleAttribute.UpdateAttribute();
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
