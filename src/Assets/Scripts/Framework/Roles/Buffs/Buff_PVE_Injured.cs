/*
 * Sets up an injured buff when Awake runs: it assigns its ID and no-move effect kind, adds one
 * BuffContent_NoMove entry, and defaults its cooldown.
 */
using UnityEngine;

public class Buff_PVE_Injured : BuffBase
{
    public Buff_PVE_Injured()
    {

    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_PEV_Injured;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_NoMove;

        BuffContent_Base mbc_shock = new BuffContent_NoMove(this);
        m_BuffContentList.Add(mbc_shock);

        // A zero cooldown counts as unset, so both cooldown fields become 0.3; any nonzero value
        // set before Awake is kept.
        if (m_BuffCDTime == 0f)
        {
            this.m_BuffCDTime = this.m_BuffCDTimeBase = 0.3f;
        }
    }

}
