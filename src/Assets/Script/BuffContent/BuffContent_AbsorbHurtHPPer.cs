/*
 * Absorbs a fixed fraction of each positive HP hit, optionally for a limited number of hits.
 * CountHurtHP counts hits in m_AbsorbHurtCountCur and asks the buff to remove itself once the
 * count passes m_AbsorbHurtCount. ResetCount clears the hit counter.
 */
using UnityEngine;

public class BuffContent_AbsorbHurtHPPer : BuffContent_Base {
    private int m_AbsorbHurtCount, m_AbsorbHurtCountCur;
    private float m_AbsorbHurtPer;

    public BuffContent_AbsorbHurtHPPer(BuffBase buff)
    {
        InitBuffContent(buff);
    }

    public BuffContent_AbsorbHurtHPPer(BuffBase buff, float absorbHurtPer) {
        InitBuffContent(buff);
        m_AbsorbHurtPer = absorbHurtPer;
    }

    public BuffContent_AbsorbHurtHPPer(BuffBase buff, float absorbHurtPer, int count) {
        InitBuffContent(buff);
        m_AbsorbHurtPer = absorbHurtPer;
        m_AbsorbHurtCount = count;
    }

    public void SetAbsorbHurtPerNum(float absorbHurtPer) {
        m_AbsorbHurtPer = absorbHurtPer;
    }

    public void SetAbsorbHurtPerNum(float absorbHurtPer, int count) {
        m_AbsorbHurtPer = absorbHurtPer;
        m_AbsorbHurtCount = count;
    }

    public override float CountHurtHP(float hurt)
    {
        if (hurt > 0) {
            // A count of 0 or less puts no limit on the number of hits.
            if (m_AbsorbHurtCount > 0) {
                m_AbsorbHurtCountCur++;
                // With a count of 3, removal is requested on the fourth hit. That hit is still
                // reduced by the return below.
                if (m_AbsorbHurtCountCur > m_AbsorbHurtCount) {
                    m_Buff.InvokeControlDelBuff();
                }
            }

            // Example: a hit of 200 with m_AbsorbHurtPer 0.25 returns -50.
            return -hurt * m_AbsorbHurtPer;
        }

        return 0;
    }

    public override void ResetCount()
    {
        base.ResetCount();
        m_AbsorbHurtCountCur = 0;
    }

}
