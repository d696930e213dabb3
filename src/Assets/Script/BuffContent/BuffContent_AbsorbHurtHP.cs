/*
 * Shields a role against HP damage by returning a negative adjustment from CountHurtHP. The shield
 * either takes a fixed fraction of each hit or draws on a pool that runs out. ResetCount refills
 * the pool from the value stored at construction.
 */
using UnityEngine;

public class BuffContent_AbsorbHurtHP : BuffContent_Base {
    private float m_AbsorbHurtO;
    private float m_AbsorbHurt;
    private float hurtPer;
	public BuffContent_AbsorbHurtHP (BuffBase buff) {
        InitBuffContent(buff);
    }

    public BuffContent_AbsorbHurtHP(BuffBase buff, float absorbHurt) {
        InitBuffContent(buff);

        // A value below 1 means a fraction of each hit. Any other value is a pool, and
        // m_AbsorbHurtO keeps a copy for ResetCount.
        if (absorbHurt < 1)
        {
            hurtPer = absorbHurt;
        }else
        {
            m_AbsorbHurt = m_AbsorbHurtO = absorbHurt;
        }
        
    }

    public void SetAbsorbHurtNum(float absorbHurt) {
        m_AbsorbHurt = m_AbsorbHurtO = absorbHurt;
    }

    //吸收伤害
    public override float CountHurtHP(float hurt)
    {
        if (hurt > 0) {
            if (hurtPer > 0 && hurtPer < 1)
            {
                return -hurtPer * hurt;
            }
            // Example: with a pool of 100, a hit of 30 leaves 70 and returns -30. A hit of 120
            // drives the pool to -20, removes the buff and returns -(-20+120) = -100.
            m_AbsorbHurt -= hurt;
            if (m_AbsorbHurt > 0) {
                return -hurt;
            }
            m_Buff.InvokeControlDelBuff();
            float res = m_AbsorbHurt + hurt;
            return -res;

        }

        return 0;
    }

    public override void ResetCount()
    {
        base.ResetCount();
        m_AbsorbHurt = m_AbsorbHurtO;
    }
}
