/*
 * Creates a 10-second shield buff that, on Awake, adds an absorb-hurt content configured with a
 * rate of 0.9.
 */
using UnityEngine;

public class Buff_EnergyShield : BuffBase {

	/// <summary>
	/// This value is passed straight to BuffContent_AbsorbHurtHP. How it is interpreted is decided
	/// by that content.
	/// </summary>
	private float hurtRate = 0.9f;
	
	public Buff_EnergyShield ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_EnergyShield;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_AbsorbHurt;
		if(m_BuffCDTime==0){
			m_BuffCDTime = m_BuffCDTimeBase = 10;
		}
		BuffContent_AbsorbHurtHP bah = new BuffContent_AbsorbHurtHP(this, hurtRate);
		m_BuffContentList.Add(bah);
	}
}
