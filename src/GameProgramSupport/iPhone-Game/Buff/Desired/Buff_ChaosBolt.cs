/*
 * Creates a 10-second buff whose only content, added on Awake, is a
 * BuffContent_CantFirendOrEnergy.
 */
using UnityEngine;

public class Buff_ChaosBolt : BuffBase {
	
	public Buff_ChaosBolt ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_ChaosBolt;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		if(m_BuffCDTime==0){
			m_BuffCDTime = m_BuffCDTimeBase = 10;
		}
		// The content is added in Awake rather than in InitBuffContent, which this class does not
		// override.
		BuffContent_Base ber = new BuffContent_CantFirendOrEnergy(this);
		m_BuffContentList.Add(ber);
	}
	
}
