/*
 * Sets up a 20-second buff with a null effect kind. When it starts, it switches the target's
 * nickname icon to the int value of that kind, and when it is removed, it sets the icon back to
 * "OpRings".
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加HP回复百分比。
/// </summary>
public class Buff_ChangeHPResumePer :BuffBase {
	
	/// <summary>
	/// Defaults to 0.1. This class does not override InitBuffContent, so content building is left
	/// to the base class.
	/// </summary>
	public float m_HPResumePer = 0.1f;
	
	public Buff_ChangeHPResumePer ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		
		m_BuffID = StaticData.BuffIDs.Buff_ChangeHPResumePer;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 20;//时间	
		}
	}

	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
	{
		base.StartBuff(buffControl,roleAttrib, creater, cdTime, infos);
		// With BK_Null as the effect kind, the icon index passed here is that enum's int value.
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
