/*
 * Poison-shot buff. It sets its ID, a null effect kind and a fixed 6-second duration, overwriting
 * any earlier value.
 */
using UnityEngine;

public class Buff_PoisonShoot : BuffBase
{
    public Buff_PoisonShoot()
    {
    }

	// Use this for initialization
	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_PoisonShoot;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        m_BuffCDTime = m_BuffCDTimeBase = 6f; 
	}
}
