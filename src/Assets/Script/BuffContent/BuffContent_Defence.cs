/*
 * Raises the role's PR buff values, flat and percentage, while the buff runs. DoBuffStart adds
 * both values and counts the start. DoBuffEnd subtracts them once per counted start, and each side
 * calls UpdateAttribute.
 */
using UnityEngine;

public class BuffContent_Defence : BuffContent_Base {
    private float m_defence,m_defencePer;
    /// <summary>
    /// The percentage comes first and the flat value second, the opposite order from Endurance or
    /// Intelligence.
    /// </summary>
    public BuffContent_Defence(BuffBase buff, float defencePer, float defence) {
        InitBuffContent(buff);
        m_defencePer = defencePer;
        m_defence = defence;
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // The defence values are written into the m_PRBuff and m_PRBuffPer fields.
                m_Buff.m_RoleAttribute.m_PRBuff += m_defence;
                m_Buff.m_RoleAttribute.m_PRBuffPer += m_defencePer;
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
                // Undoes each counted start. Three starts with defence 5 take 15 back.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.m_PRBuff -= m_defence;
                    m_Buff.m_RoleAttribute.m_PRBuffPer -= m_defencePer;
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
