/*
 * In stand-alone mode, reads a defence percentage and a flat defence from the init arguments into
 * one defence content for the base class to run. The duration defaults to 20 seconds.
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加防御。
/// </summary>
public class Buff_ChangeDefence :BuffBase {
	public float m_defence;
	public float m_defencePer;
	
	public Buff_ChangeDefence ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		m_BuffID = StaticData.BuffIDs.Buff_Item_AddDefence;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 20;//时间	
		}
	}
	public override void InitBuffContent (params object[] infos)
	{
		if(ConfigSingle.stand_alone){
			m_BuffContentList.Clear();
			float defaultCDTime = 20;
			
			// infos[0] is the percentage and infos[1] the flat amount. Each must be a boxed float
			// or the cast throws, and an absent entry keeps the previous field value.
			if(infos != null){
				if(infos.Length > 0){
					m_defencePer = (float)infos[0];
				}
				if(infos.Length > 1)
					m_defence = (float)infos[1];
			}
				
			if(m_BuffCDTime == 0){
				m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
			}
			
			// The list was cleared above, so this is its only content.
			BuffContent_Base content = new BuffContent_Defence(this,m_defencePer,m_defence);
			
			m_BuffContentList.Add(content);
			
			base.InitBuffContent(infos);
		}
	}

}
