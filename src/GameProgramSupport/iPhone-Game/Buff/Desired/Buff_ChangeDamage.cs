/*
 * In stand-alone mode, reads a damage percentage and a flat damage from the init arguments and
 * wraps both in a single damage content that the base class then runs. The duration defaults to 20
 * seconds.
 */
using UnityEngine;

/// <summary>
/// 属性BUFF:会增加物理攻击百分比。
/// </summary>
public class Buff_ChangeDamage :BuffBase {
	public float m_damage;
	public float m_damagePer;
	
	public Buff_ChangeDamage ()
	{
	}
	
	// Use this for initialization
	void Awake () {
		m_BuffID = StaticData.BuffIDs.Buff_Item_AddDamage;	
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
			// or the unboxing cast throws. A missing entry leaves the field's earlier value.
			if(infos != null){
				if(infos.Length > 0){
					m_damagePer = (float)infos[0];
				}
				if(infos.Length > 1)
					m_damage = (float)infos[1];
			}
				
			if(m_BuffCDTime == 0){
				m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
			}
			
			// The list was cleared above, so it ends up holding exactly this one content.
			BuffContent_Base content = new BuffContent_Damage(this,m_damagePer,m_damage);
			
			m_BuffContentList.Add(content);
			
			base.InitBuffContent(infos);
		}
	}

}
