/*
 * Root buff with the no-move effect kind. InitBuffContent adds a no-move content after the base
 * initializer has run.
 */
using UnityEngine;

//冰封范围
public class Buff_FrostRound : BuffBase {

	public Buff_FrostRound ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_FrostRound;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_NoMove;
		// This unconditional 3 seconds overrides earlier values, so the 5-second fallback applies
		// only if the duration is zero again later.
		m_BuffCDTime = m_BuffCDTimeBase = 3;
	}
	
	public override void InitBuffContent (params object[] infos)
	{
		base.InitBuffContent (infos);
		
		float defaultCDTime = 5;
		
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}	
		//定身buff.
		BuffContent_Base content = new BuffContent_NoMove(this);
		
		m_BuffContentList.Add(content);
	}
}
