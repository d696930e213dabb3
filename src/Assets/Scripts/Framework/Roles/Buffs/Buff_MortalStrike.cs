/*
 * Mortal-strike buff. It sets its ID, a null effect kind and a fixed 5-second duration,
 * overwriting any earlier value.
 */
using UnityEngine;

public class Buff_MortalStrike : BuffBase
{
    public Buff_MortalStrike()
    {
    }

	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_MortalStrike;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
 
        m_BuffCDTime = m_BuffCDTimeBase = 5f;
	}	
}
