/*
 * Adds a rate to the role's m_CristalEnergyBuff at each start and subtracts it once per counted
 * start at the end. No UpdateAttribute call is made here.
 */
using UnityEngine;

/// <summary>
/// 针对水晶
/// </summary>
public class BuffContent_CristalEnergy : BuffContent_Base  {
    private float m_EnergyRate;
    public BuffContent_CristalEnergy(BuffBase buff, float rate) {
        m_EnergyRate = rate;
        InitBuffContent(buff);
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Stacking: two starts with a rate of 0.1 raise the value by 0.2.
                m_Buff.m_RoleAttribute.m_CristalEnergyBuff += m_EnergyRate;
                m_DoEffectCount ++;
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
                // Takes back m_EnergyRate once for every start counted in m_DoEffectCount.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_CristalEnergyBuff -= m_EnergyRate;
                }
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
