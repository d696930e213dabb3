using UnityEngine;

/// <summary>
/// Stun buff with a 2-second default duration that, after the base initializer has run, adds a
/// single swoon content.
/// </summary>
public class Buff_LimitImpact :BuffBase {

	public Buff_LimitImpact ()
	{
	}	
	
	void Awake(){
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Swoon;
		
		// A non-zero duration set before Awake is kept. Only zero falls back to 2 seconds.
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 2;//时间	
		}
	}
	
	public override void InitBuffContent (params object[] infos)
	{
		base.InitBuffContent (infos);
		
		float defaultCDTime = 2;
		
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}
		
		// The content is appended after the base initializer has run, and the list is not cleared
		// first.
		BuffContent_Base content =  new BuffContent_Swoon(this);
		
		m_BuffContentList.Add(content);
	}
}
