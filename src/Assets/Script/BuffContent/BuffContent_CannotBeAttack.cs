/*
 * Makes the role unattackable while the buff runs. It calls AddCannotBeAttack at each start and
 * DecCannotBeAttack as many times at the end.
 */
using UnityEngine;

public class BuffContent_CannotBeAttack : BuffContent_Base {
    public BuffContent_CannotBeAttack(BuffBase buff) {
        InitBuffContent(buff);
    }

    public override bool DoBuffStart() {
        if (base.DoBuffStart()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                // Counted so that the end undoes exactly as many calls as were made.
                m_Buff.m_RoleAttribute.AddCannotBeAttack();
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
                // One DecCannotBeAttack for each counted start.
                for (int i = 0; i < m_DoEffectCount; i++) {
                    m_Buff.m_RoleAttribute.DecCannotBeAttack();
                }
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }
        return false;
    }
}
