/*
 * Tags a buff with its ID, a null effect kind and a fixed 1-second duration.
 */
using UnityEngine;

public class Buff_CrackDown : BuffBase {

	public Buff_CrackDown ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_CrackDown;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		m_BuffCDTime = m_BuffCDTimeBase = 1;
	}
}
