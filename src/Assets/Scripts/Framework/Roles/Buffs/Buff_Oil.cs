/*
 * Oil buff. It sets its ID, a null effect kind and a fixed 5-second duration.
 */
using UnityEngine;

public class Buff_Oil : BuffBase
{
    public Buff_Oil()
    {
    }

	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_Oil;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        m_BuffCDTime = m_BuffCDTimeBase = 5f;
	}	
}
