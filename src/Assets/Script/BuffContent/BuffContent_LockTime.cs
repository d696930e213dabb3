/*
 * Does only the base start and end bookkeeping, with no change to the role in either method. A
 * missing buff or role attribute logs a warning and returns false.
 */
using UnityEngine;

public class BuffContent_LockTime : BuffContent_Base {
    private float m_AP;
    public BuffContent_LockTime(BuffBase buff, float ap) {
        InitBuffContent(buff);
        m_AP = ap;

    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Only the counter changes here; nothing on the role attribute is touched.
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
            // Reports success without changing the role.
            if (m_Buff && m_Buff.m_RoleAttribute) {
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
