/*
 * A timed DP buff that, in stand-alone mode, builds one DP content from m_DP for the base class to
 * run. While the buff is active it swaps the target's nickname icon to the icon for its effect
 * kind, and on removal it sets the icon back to "OpRings".
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加物理攻击百分比。
/// </summary>
public class Buff_ChangeDP :BuffBase {
	public float m_DP = 1;
	
	public Buff_ChangeDP ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		
		m_BuffID = StaticData.BuffIDs.Buff_ChangeDP;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_DPPer;
		// Only a zero duration falls back to 20 seconds, so a value assigned before Awake is kept.
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 20;//时间	
		}
	}
	public override void InitBuffContent (params object[] infos)
	{
		// Outside stand-alone mode the content list is left as it is and the base initializer is
		// never called.
		if(ConfigSingle.stand_alone){
			m_BuffContentList.Clear();
			float defaultCDTime = 20;
			
			if(m_BuffCDTime == 0){
				m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
			}
			
			// The content is built from whatever m_DP holds at this moment, 1 unless it was
			// changed beforehand.
			BuffContent_Base content = new BuffContent_DP(this,m_DP);
			
			m_BuffContentList.Add(content);
			
			base.InitBuffContent(infos);
		}
	}
	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
	{
		base.StartBuff (buffControl, roleAttrib, creater, cdTime, infos);
		// The effect kind's enum value, cast to int, selects the icon.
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
