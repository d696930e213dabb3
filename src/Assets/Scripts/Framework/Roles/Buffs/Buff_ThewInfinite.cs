/*
 * Infinite-stamina buff. It adds a thew-infinite content and a 10-second default duration.
 */
using UnityEngine;

public class Buff_ThewInfinite : BuffBase
{

    public Buff_ThewInfinite()
    {

    }

	// Use this for initialization
	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_ThewInfinite;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
 
        BuffContent_Base mbc_shock = new BuffContent_ThewInfinite(this);
        m_BuffContentList.Add(mbc_shock);

        // Replaces only a zero duration, so an earlier nonzero value stays.
        if (m_BuffCDTime == 0f)
        {
            this.m_BuffCDTime = this.m_BuffCDTimeBase = 10f;
        }
	}
}
