/*
 * Deals a fixed HP hurt to the role each time DoBuffContentEffect runs, with the buff's creator as
 * the source.
 */
using UnityEngine;

public class BuffContent_HurtHP : BuffContent_Base {
    private float m_HurtHP;
    public BuffContent_HurtHP(BuffBase buff, float hurt) {
        InitBuffContent(buff);
        m_HurtHP = hurt;
    }

    /// <summary>
    /// The base call returns false once the buff has ended, which stops further hurt.
    /// </summary>
    public override bool DoBuffContentEffect() {
        if (base.DoBuffContentEffect()) {
            if (m_Buff && m_Buff.m_RoleAttribute) {
                //发出伤害
                m_Buff.m_RoleAttribute.OnHurtHP(m_HurtHP, m_Buff.m_RoleCreater, StaticData.SkillHitAttribute.SHA_Null, true, false);
                // Counts each hurt that was dealt.
                m_DoEffectCount++;
                return true;
            } else {
                Debug.LogWarning("The BuffContent don't have the effect role!");
            }
        }

        return false;
    }
}
