/*
 * Sets the inherited buff ID to Buff_Cobweb and effect kind to BK_ReduceSpeed in Awake.
 */
using UnityEngine;

public class Buff_Cobweb : BuffBase {

	public Buff_Cobweb ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_Cobweb;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_ReduceSpeed;
		
	}
}
