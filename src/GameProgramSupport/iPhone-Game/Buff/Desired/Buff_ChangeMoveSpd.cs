/*
 * Builds a movement-speed content from a flat speed and a percentage taken from the init
 * arguments, with a 5-second default duration. Start and removal only forward to the base class,
 * so the nickname icon is not changed.
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加移动速度。
/// </summary>
public class Buff_ChangeMoveSpd :BuffBase {
	public float m_MS;
	/// <summary>
	/// Defaults to 0.5, used when fewer than two arguments arrive. Buff_FrostArmor requests this
	/// buff ID with a negative value so that it slows the target.
	/// </summary>
	public float m_MSPer = 0.5f;
	
	public Buff_ChangeMoveSpd ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		m_BuffID = StaticData.BuffIDs.Buff_ChangeMoveSpd;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_MoveSpeedPer;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 5;//时间	
		}
	}
	
	//初始化buff参数!
	public override void InitBuffContent(params object[] infos)
	{
		
		m_BuffContentList.Clear();
		float defaultCDTime = 5;
		
		// infos[0] is the flat speed and infos[1] the percentage, both boxed floats. If infos[1]
		// is missing, the percentage stays 0.5.
		if(infos != null){
			if(infos.Length > 0){
				m_MS = (float)infos[0];
			}
			if(infos.Length > 1)
				m_MSPer = (float)infos[1];
		}
			
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}
		
		// The list was cleared above, so this is the single content.
		BuffContent_Base content = new BuffContent_MoveSpd(this,m_MS,m_MSPer);
		
		m_BuffContentList.Add(content);
		
		base.InitBuffContent(infos);
	}
	
	public override void StartBuff (BuffControl buffControl,RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime,params object[] infos)
	{
		base.StartBuff(buffControl,roleAttrib, creater, cdTime, infos);
	}
	
	/// <summary>
	/// 删除buff
	/// </summary>
	public override void DelBuff ()
	{
		base.DelBuff();
	}
}
