/*
 * Sets up a 3-second absorb-hurt buff that, in stand-alone mode only, adds on Awake a content that
 * converts HP damage into MP cost.
 */
using UnityEngine;
//被我方召唤生物所吸收一定比例的伤害后，会扣自己的蓝。用于地狱火
public class Buff_FelArmor : BuffBase {
	
	BuffContent_HurtHP2HurtMP m_BuffContentHurtHP2HurtMP;
	
	public Buff_FelArmor ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_FelArmor;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_AbsorbHurt;
		if(m_BuffCDTime==0){
			m_BuffCDTime = m_BuffCDTimeBase = 3;
		}
		
		if(ConfigSingle.stand_alone){
			// The content takes 0.5 and 2 as its two parameters. The field keeps a reference to
			// the same object that is in the list.
			m_BuffContentHurtHP2HurtMP = new BuffContent_HurtHP2HurtMP(this, 0.5f, 2f);
			m_BuffContentList.Add(m_BuffContentHurtHP2HurtMP);			
		}
	}
}
