/*
 * Tags a buff with its ID, the be-strong effect kind and a fixed 10-second duration.
 */
using UnityEngine;

public class Buff_LightPerfusion:BuffBase {
	
	public Buff_LightPerfusion ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_LightPerfusion;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_BeStrong;
			m_BuffCDTime = m_BuffCDTimeBase = 10;
	}
}
