/*
 * Tags a buff with the powerful effect kind and a 5-second default duration. Each duration query
 * first restores the full base duration.
 */
using UnityEngine;

//主动技能加血加魔法值
public class Buff_EnergyChange : BuffBase {

	public Buff_EnergyChange ()
	{
	}
		
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_EnergyChange;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Powerful;
		if(m_BuffCDTime==0){
			m_BuffCDTime = m_BuffCDTimeBase = 5;
		}
		
	}
	
	public override float GetBuffCDTime ()
	{			
		// This overwrites any remaining time with the base value before the base getter runs, so
		// each query reports the full duration again.
		m_BuffCDTime = m_BuffCDTimeBase;
		return base.GetBuffCDTime ();
	}
}
