/*
 * Builds an HP and MP regeneration content from the init arguments. Unlike the stand-alone-gated
 * buffs, this one always rebuilds it. The duration defaults to 5 seconds.
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加HP和MP回复。
/// </summary>
public class Buff_ChangeHPMPResume :BuffBase {
	
	public float m_HPResume;
	public float m_MPResume;
	
	public Buff_ChangeHPMPResume ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 5;//时间	
		}
	}

	//初始化buff参数!
	public override void InitBuffContent(params object[] infos)
	{
		m_BuffContentList.Clear();
		float defaultCDTime = 5;
		
		// infos[1] is read only when infos[0] exists. With no arguments, both values stay at their
		// previous values, 0 initially.
		if(infos != null&&infos.Length>0){
			m_HPResume = (float)infos[0];
			if(infos.Length>1) m_MPResume = (float)infos[1];
		}
			
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}
		
		// The list was cleared above, so this is its only content.
		BuffContent_Base content =new BuffContent_HPMPResume(this,m_HPResume,m_MPResume);
		
		m_BuffContentList.Add(content);
		
		base.InitBuffContent(infos);
	}

}
