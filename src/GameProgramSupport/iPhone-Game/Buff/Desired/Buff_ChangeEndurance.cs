/*
 * Builds an endurance content from a flat amount and a percentage taken from the init arguments,
 * in stand-alone mode only. The duration defaults to 20 seconds.
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加耐力。
/// </summary>
public class Buff_ChangeEndurance :BuffBase {
	public float m_Endurance;
	public float m_EndurancePer = 0.1f;
	
	public Buff_ChangeEndurance ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		m_BuffID = StaticData.BuffIDs.Buff_ChangeEndurance;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Endurance;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 20;//时间	
		}
	}
	
	//初始化buff参数!
	public override void InitBuffContent(params object[] infos)
	{
		if(ConfigSingle.stand_alone){
			m_BuffContentList.Clear();
			float defaultCDTime = 20;
			
			// The argument order is the reverse of the damage and defence buffs: infos[0] is the
			// flat value and infos[1] the percentage. With one argument the percentage stays 0.1.
			// Entries must be boxed floats.
			if(infos != null){
				if(infos.Length > 0){
					m_Endurance = (float)infos[0];
				}
				if(infos.Length > 1)
					m_EndurancePer = (float)infos[1];
			}
				
			if(m_BuffCDTime == 0){
				m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
			}
			
			// The fields are passed in constructor order: flat value first, then percentage.
			BuffContent_Base content = new BuffContent_Endurance(this,m_Endurance,m_EndurancePer);
			
			m_BuffContentList.Add(content);
			
			base.InitBuffContent(infos);
		}
	}
}
