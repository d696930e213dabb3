/*
 * Sets up a 20-second power-and-agility buff tagged with the agility effect kind. It switches the
 * target's nickname icon while active and resets it to "OpRings" on removal.
 */
using UnityEngine;
/// <summary>
/// 属性BUFF:会增加力量和敏捷
/// </summary>
public class Buff_ChangePowerAgility :BuffBase {
	public float m_Power;
	public float m_Agility;
	
	/// <summary>
	/// Both percentage defaults are 0.05. No content is created in this class.
	/// </summary>
	public float m_PowerPer = 0.05f;
	public float m_AgilityPer = 0.05f;
	
	public Buff_ChangePowerAgility ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		
		m_BuffID = StaticData.BuffIDs.Buff_ChangePowerAgility;	
		// Only one effect kind can be stored, and BK_Agility is chosen here. That value also
		// selects the icon in StartBuff.
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Agility;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 20;//时间	
		}
	}

	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
	{
		base.StartBuff(buffControl,roleAttrib, creater, cdTime, infos);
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
