/*
 * Strength buff. It uses the Buff_Wild ID and the be-strong effect kind, with its duration and
 * base duration forced to zero.
 */
using UnityEngine;

public class Buff_WildPrefab : BuffBase
{
    public Buff_WildPrefab()
    {
    }

	// Use this for initialization
	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_Wild;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_BeStrong;
        m_BuffCDTime = m_BuffCDTimeBase = 0f;
	}
}
