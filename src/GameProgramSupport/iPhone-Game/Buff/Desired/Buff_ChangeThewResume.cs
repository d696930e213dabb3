/*
 * Builds a stamina-regeneration content from the init arguments. It shows the effect kind's icon
 * on the target's nickname while active and restores "OpRings" when removed.
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加体力回复。
/// </summary>
public class Buff_ChangeThewResume :BuffBase {
	
	public float m_ThewResume;
	public float m_ThewResumePer = 1;
	
	public Buff_ChangeThewResume ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		
		m_BuffID = StaticData.BuffIDs.Buff_ChangeThewResume;	
		// Unlike its siblings, Awake sets no duration here, so the 5-second default in
		// InitBuffContent applies unless one was assigned earlier.
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_ThewResumePer;
	}
	
	//初始化buff参数!
	public override void InitBuffContent(params object[] infos)
	{
		
		m_BuffContentList.Clear();
		float defaultCDTime = 5;
		
		// infos[0] is the flat regeneration and infos[1] the percentage, which defaults to 1. Each
		// entry must be a boxed float.
		if(infos != null){
			if(infos.Length > 0){
				m_ThewResume = (float)infos[0];
			}
			if(infos.Length > 1)
				m_ThewResumePer = (float)infos[1];
		}
			
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}
		
		// The list was cleared above, so this is its only content.
		BuffContent_Base content = new BuffContent_ThewResume(this,m_ThewResume,m_ThewResumePer);
		
		m_BuffContentList.Add(content);
		
		base.InitBuffContent(infos);
	}
	
	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
	{
		base.StartBuff(buffControl,roleAttrib, creater, cdTime, infos);
		// The BK_ThewResumePer enum value, cast to int, selects the icon.
		m_RoleAttribute.m_StaticNickName.ChangeEnEmyIcon((int)m_BuffEffectKind);
	}
	
	/// <summary>
	/// 删除buff
	/// </summary>
	public override void DelBuff ()
	{
		base.DelBuff();
		
		m_RoleAttribute.m_StaticNickName.ChangeEnEmyIcon("OpRings");
	}
}
