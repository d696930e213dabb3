/*
 * Run-away buff. It adds a cannot-attack content and defaults to a 10-second duration.
 */
using UnityEngine;

public class Buff_RunAway : BuffBase
{

    public Buff_RunAway()
    {
    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_RunAway;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        // Only a zero duration is replaced, so a value set earlier stays.
        if (m_BuffCDTime == 0f)
        {
            this.m_BuffCDTime = this.m_BuffCDTimeBase = 10f;
        }

        BuffContent_Base mbc_shock = new BuffContent_CannotAtttack(this);
        m_BuffContentList.Add(mbc_shock);
    }
}
