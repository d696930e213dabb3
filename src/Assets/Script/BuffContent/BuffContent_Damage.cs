/*
 * Raises the role's flat and percentage damage buffs while the buff runs. DoBuffStart adds both
 * values and counts the start. DoBuffEnd subtracts them once per counted start, and each side
 * calls UpdateAttribute.
 */
using UnityEngine;

public class BuffContent_Damage : BuffContent_Base {
    private float m_damage, m_damagePer;
    /// <summary>
    /// The percentage is the first argument and the flat value the second, unlike Agility or
    /// Endurance.
    /// </summary>
    public BuffContent_Damage(BuffBase buff, float damagePer, float damage) {
        InitBuffContent(buff);
        m_damagePer = damagePer;
        m_damage = damage;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // m_damage goes into m_DamageBuff and m_damagePer into m_DamagePerBuff.
                m_Buff.m_RoleAttribute.m_DamageBuff += m_damage;
                m_Buff.m_RoleAttribute.m_DamagePerBuff += m_damagePer;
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
                // Two starts with damage 10 and per 0.1 remove 20 and 0.2 here.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_DamageBuff -= m_damage;
                    m_Buff.m_RoleAttribute.m_DamagePerBuff -= m_damagePer;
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
