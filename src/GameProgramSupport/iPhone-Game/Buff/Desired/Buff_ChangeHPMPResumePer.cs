/*
 * Builds a percentage-based HP and MP regeneration content from the init arguments, with a
 * 5-second default duration. It shows the effect kind's icon on the target's nickname while active
 * and restores "OpRings" when removed.
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加HP和MP回复百分比。
/// </summary>
public class Buff_ChangeHPMPResumePer :BuffBase {
	
	public float m_HPResumePer = 0.1f;
	public float m_MPResumePer = 0.1f;
	
	public Buff_ChangeHPMPResumePer ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		
		m_BuffID = StaticData.BuffIDs.Buff_ChangeHPMPResumePer;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_HPMPResumePer;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 5;//时间	
		}
	}
	
	//初始化buff参数!
	public override void InitBuffContent(params object[] infos)
	{
		
		m_BuffContentList.Clear();
		float defaultCDTime = 5;
		
		// infos[0] overrides the HP percentage and infos[1] the MP percentage. Both default to
		// 0.1, meaning 10%, and each entry must be a boxed float.
		if(infos != null&&infos.Length>0){
			m_HPResumePer = (float)infos[0];
			if(infos.Length>1){
				m_MPResumePer = (float)infos[1];
			}
		}
			
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}
		
		// The list was cleared above, so it ends up with exactly this one content.
		BuffContent_Base content = new BuffContent_HPMPResumePer(this,m_HPResumePer,m_MPResumePer);
		
		m_BuffContentList.Add(content);
		
		base.InitBuffContent(infos);
	}
	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
	{
		base.StartBuff(buffControl,roleAttrib, creater, cdTime, infos);
		// Runs after base.StartBuff, which receives the target, and uses m_RoleAttribute to reach
		// the target's nickname.
		m_RoleAttribute.m_StaticNickName.ChangeEnEmyIcon((int)m_BuffEffectKind);
	}
	
	/// <summary>
	/// 删除buff
	/// </summary>
	public override void DelBuff ()
	{
		base.DelBuff();
		
		// The icon is restored after base cleanup has run.
		m_RoleAttribute.m_StaticNickName.ChangeEnEmyIcon("OpRings");
	}
}
