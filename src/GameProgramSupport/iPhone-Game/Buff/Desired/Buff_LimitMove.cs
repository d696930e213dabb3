/*
 * Root buff that, in Awake, sets a fixed 10-second duration and adds a no-move content.
 */
using UnityEngine;

public class Buff_LimitMove : BuffBase {

	public Buff_LimitMove ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_LimitMove;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_NoMove;
		m_BuffCDTime = m_BuffCDTimeBase = 10;//时间	
		//定身buff.
		BuffContent_Base content = new BuffContent_NoMove(this);
		
		// The content is added in Awake, because this class has no InitBuffContent override.
		m_BuffContentList.Add(content);
	}
}
