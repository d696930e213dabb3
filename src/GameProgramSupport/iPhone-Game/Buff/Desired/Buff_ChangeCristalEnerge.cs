/*
 * Configures a buff component when it awakes, giving it its ID, a null effect kind and a 15-second
 * duration unless a non-zero one was already set.
 */
using UnityEngine;

public class Buff_ChangeCristalEnerge :BuffBase {
	
	float m_EnergyRate = 2;
	
	public Buff_ChangeCristalEnerge ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		m_BuffID = StaticData.BuffIDs.Buff_ChangeCristalEnerge;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 15;//时间	
		}
	}
	

}
