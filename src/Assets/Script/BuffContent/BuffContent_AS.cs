/*
 * Adds a flat amount and a percentage to the role's ASC buff values while the buff runs, and
 * removes them when it ends. DoBuffStart also calls AddThewInfinite and counts each start in
 * m_DoEffectCount. DoBuffEnd undoes that many starts, including one DecThewInfinite each, then
 * zeroes the count and calls UpdateAttribute. If m_Buff or its role attribute is missing, both
 * methods log a warning and return false.
 */
using UnityEngine;

public class BuffContent_AS : BuffContent_Base {
    /// <summary>
    /// m_AS goes into m_ASCBuff and m_ASPer into m_ASCBuffPer once per counted start.
    /// </summary>
    private float m_AS, m_ASPer;
    public BuffContent_AS(BuffBase buff, float a, float asper) {
        InitBuffContent(buff);
        m_AS = a;
        m_ASPer = asper;
    }
    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                m_Buff.m_RoleAttribute.AddThewInfinite();

                m_Buff.m_RoleAttribute.m_ASCBuff += m_AS;
                m_Buff.m_RoleAttribute.m_ASCBuffPer += m_ASPer;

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
                // Reverses every counted start: after two starts, 2*m_AS and 2*m_ASPer are taken
                // back, along with two DecThewInfinite calls.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.DecThewInfinite();
                    m_Buff.m_RoleAttribute.m_ASCBuff -= m_AS;
                    m_Buff.m_RoleAttribute.m_ASCBuffPer -= m_ASPer;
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
