/*
 * Sets up a 20-second intelligence buff. While it is active, the target's nickname icon is
 * switched to the intelligence effect kind, and on removal it is reset to "OpRings".
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加智力。
/// </summary>
public class Buff_ChangeIntelligence :BuffBase {
	
	public float m_Intelligence;
	/// <summary>
	/// Defaults to 0.1. No content is built in this class, so any values come from the base class.
	/// </summary>
	public float m_IntelligencePer = 0.1f;
	
	public Buff_ChangeIntelligence ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		m_BuffID = StaticData.BuffIDs.Buff_ChangeIntelligence;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Intelligence;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 20;//时间	
		}
	}
	
	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
	{
		base.StartBuff(buffControl,roleAttrib, creater, cdTime, infos);
		// The icon index is the BK_Intelligence enum value cast to int.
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
