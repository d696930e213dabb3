/*
 * Lock-time buff. In Awake it sets its ID and a 10-second default duration. InitBuffContent runs
 * base setup first, then adds a swoon content.
 */
using UnityEngine;

public class Buff_LockTime : BuffBase
{
    public Buff_LockTime()
    {
    }

    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_LockTime;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        if (m_BuffCDTime == 0f)
        {
            m_BuffCDTime = m_BuffCDTimeBase = 10f;
        }
    }

    public override void InitBuffContent(params object[] infos)
    {
        base.InitBuffContent(infos);

        float shockTime = 5f;

        if (m_BuffCDTime == 0f)
        {
            // The 5-second fallback applies only if the duration is still zero at this point. If
            // Awake already set 10 seconds, that value is kept.
            this.m_BuffCDTime = this.m_BuffCDTimeBase = shockTime;
        }

        BuffContent_Swoon mbc_shock = new BuffContent_Swoon(this);
        this.m_BuffContentList.Add(mbc_shock);
    }
}
