/*
 * Configures a power-up buff tagged with the Buff_PowerUp ID and BK_Powerful kind, with a default
 * five-second CD time.
 */
using UnityEngine;

/// <summary>
/// Buff--加攻击力（加伤害）
/// </summary>
public class Buff_BonusDamage : BuffBase
{
    public Buff_BonusDamage()
    {
        
    }
    
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_PowerUp;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Powerful;

        if (m_BuffCDTime == 0)
        {
            m_BuffCDTime = m_BuffCDTimeBase = 5;
        }
    }
    
    public override float GetBuffCDTime()
    {
        // Every read restores the CD time to its base before deferring to BuffBase.
        m_BuffCDTime = m_BuffCDTimeBase;
        return base.GetBuffCDTime();
    }
}
