/*
 * Speed-reduction buff. It sets its ID and a 5-second default duration, used only when the
 * duration is still zero. It adds no contents here.
 */
using UnityEngine;

public class Buff_SoulFighten : BuffBase
{

    public Buff_SoulFighten()
    {

    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_SoulFighten;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_ReduceSpeed;

        if (m_BuffCDTime == 0f)
        {
            this.m_BuffCDTime = this.m_BuffCDTimeBase = 5f;
        }
    }
}
