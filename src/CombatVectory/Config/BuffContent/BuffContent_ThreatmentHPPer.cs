/*
 * Returns an extra amount for negative hurt only; non-negative hurt returns 0. For example, hurt
 * -100 with a factor of 1.5 gives -(-100 + 150) = -50, making the total -150, and a factor of 1
 * adds 0.
 */
using UnityEngine;

/// <summary>
/// BuffPart:可增强回复效果
/// </summary>
public class BuffContent_ThreatmentHPPer : BuffContent_Base {

    float m_ThreatmentHPPer = 1.0f;

    public BuffContent_ThreatmentHPPer(BuffBase buff, float rtPer)
    {
        InitBuffContent(buff);
        m_ThreatmentHPPer = rtPer;
    }

    public override float CountHurtHP(float hurt)
    {
        if (hurt < 0)
        {
            return - ( hurt - hurt * m_ThreatmentHPPer );
        }
        return 0;
    }
}
