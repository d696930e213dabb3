/*
 * Adds m_DP to the role's m_CriRateBuff at each start and removes it once per counted start at the
 * end. UpdateAttribute is called after each change.
 */
using UnityEngine;

public class BuffContent_DP : BuffContent_Base {
    private float m_DP;
    public BuffContent_DP(BuffBase buff, float dp) {
        InitBuffContent(buff);
        m_DP = dp;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // The value passed in as dp lands in the crit-rate buff field.
                m_Buff.m_RoleAttribute.m_CriRateBuff += m_DP;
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
                // Example: after two starts with m_DP 5, this loop subtracts 10 in total.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_CriRateBuff -= m_DP;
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
