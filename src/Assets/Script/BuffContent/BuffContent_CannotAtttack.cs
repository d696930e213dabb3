/*
 * Stops the role from attacking and using skills while the buff runs. It raises three counters on
 * the role attribute at start and lowers them at end. A missing buff or role attribute logs a
 * warning and returns false.
 */
using UnityEngine;

public class BuffContent_CannotAtttack : BuffContent_Base  {

    public BuffContent_CannotAtttack(BuffBase buff) {
        InitBuffContent(buff);
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Each of these three Add calls is matched by a Dec call in DoBuffEnd. Keep them
                // paired when changing either side.
                m_Buff.m_RoleAttribute.AddCannotAttack();
                m_Buff.m_RoleAttribute.AddNoAttack();
                m_Buff.m_RoleAttribute.AddNoSkill();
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
                // Runs one round of the three Dec calls for each counted start.
                for (int i = 0; i < m_DoEffectCount; i++)
                {
                    m_Buff.m_RoleAttribute.DecCannotAttack();
                    m_Buff.m_RoleAttribute.DecNoAttack();
                    m_Buff.m_RoleAttribute.DecNoSkill();
                }
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
