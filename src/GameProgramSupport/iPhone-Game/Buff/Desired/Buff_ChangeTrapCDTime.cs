/*
 * Builds one skill-cooldown content whose strength comes from the first init argument. The
 * duration is fixed at 8 seconds.
 */
using UnityEngine;

public class Buff_ChangeTrapCDTime :BuffBase {

	public Buff_ChangeTrapCDTime ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		
		m_BuffID = StaticData.BuffIDs.Buff_ChangeTrapCDTime;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		// This assignment is unconditional, so any duration set before Awake is overwritten with
		// 8.
		m_BuffCDTime = m_BuffCDTimeBase = 8;//时间	
	}
	
	//初始化buff参数!
	public override void InitBuffContent(params object[] infos)
	{
		m_BuffContentList.Clear();
		float defaultCDTime = 8;
		// This is a local variable despite the m_ prefix. It defaults to 1 when no argument is
		// given.
		float m_ActTime = 1;
		
		if(infos != null && infos.Length>0){
			m_ActTime = (float)infos[0];
		}
			
		// Because Awake already set 8, this fallback matters only if the duration was set back to
		// zero afterwards.
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}
		
		BuffContent_Base content = new BuffContent_BuffSkillCDTime(this, m_ActTime);
		
		m_BuffContentList.Add(content);
		
		base.InitBuffContent(infos);
	}
}
