/*
 * Tags a buff with its ID, a null effect kind and a 20-second default duration, with no content of
 * its own.
 */
using UnityEngine;

public class Buff_HurtPerSecond : BuffBase {

	public Buff_HurtPerSecond ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_HurtPerSecond;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 20;
		}
	}
}
