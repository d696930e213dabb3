/*
 * Burning debuff that, in stand-alone mode, works out a per-tick damage from the caster's physical
 * or magic attack. The target's armor or resistance reduces it, then buff bonuses are added.
 * StartBuff schedules removal after the duration and starts a coroutine that applies the damage
 * every effectTime seconds.
 */
using UnityEngine;
using System.Collections;

public class Buff_Fire : BuffBase {
	
	private BuffContent_HurtHP m_BuffContentBurningHP;
	
	public float effectTime = 0.5f;
	
	public Buff_Fire ()
	{
	}
	
	void Awake(){
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Fire;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 6;
		}
	}
	
	public override void InitBuffContent(params object[] infos)
	{
		// Outside stand-alone mode nothing is built and m_BuffContentBurningHP stays null, so the
		// coroutine exits at once.
		if(ConfigSingle.stand_alone){	
			// Unlike most sibling buffs, the base initializer runs first and the list is not
			// cleared here.
			base.InitBuffContent (infos);
			float extra = 1f;//需要乘以的额外倍率
			float defaultCDTime = 6f;        	
			bool isPhysic = true;//伤害类型为物理(true)或者MP(false)
			 
			if(infos!=null){
				//infos[0]是debuff的ID
				//infos[1]是dp或mp
				if(infos.Length > 2){
					// infos[2] is the skill multiplier. An explicit 0 becomes 0.25, and any other
					// value is used as it is.
					extra = (float)infos[2]==0?.25f:(float)infos[2];
				}
				//额外改变持续伤害的间隔
				if(infos.Length > 3){
					effectTime = (float)infos[3];
				}
				if(infos.Length > 4){
					// Any infos[4] greater than 0 selects magic damage. Zero, a negative value or
					// a missing entry keeps physical damage.
					isPhysic = (float)infos[4]>0?false:true;
				}
			}
			
			if(m_BuffCDTime == 0){
				m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
			}
			
			// Worked example for physical damage: extra 1, caster PD 100, armor factor 0.2,
			// m_buffHurtAdd 0.1, m_buffHp_MpAdd 5. That gives 1×100×0.8 = 80, then 80×1.1 = 88,
			// then 88 + 5 = 93 per tick.
			float hurt = 0;
			if(!isPhysic){
				// This needs m_RoleAttribute and m_RoleCreater to be set before InitBuffContent
				// runs, or it throws.
				float resFactor = m_RoleAttribute.GetResRelief(m_RoleCreater.m_ResPp);
				//1.将自己的mp属性，与乘以技能系数
				hurt = extra * m_RoleCreater.m_MD*(1-resFactor);
				//2.加上增幅（伤害增幅包括装备和buff上的属性）
				hurt*= (1 + m_buffHurtAdd);
				//3.加上额外伤害
				hurt+= m_buffHp_MpAdd;
			}else{
				float armorFactor = m_RoleAttribute.GetArmorRelief(m_RoleCreater.m_ArmorPp);
				//1.将自己的PD属性，与乘以技能系数
				hurt = extra * m_RoleCreater.m_PD*(1-armorFactor);
				//2.加上增幅（伤害增幅包括装备和buff上的属性）
				hurt*= (1 + m_buffHurtAdd);
				//3.加上额外伤害
				hurt+= m_buffHp_MpAdd;
			}
			
			m_BuffContentBurningHP = new BuffContent_HurtHP(this, hurt);
	
			m_BuffContentList.Add(m_BuffContentBurningHP);
		}
	}
	
	IEnumerator BurningHP(){
		
		while(m_BuffContentBurningHP != null && !m_BuffContentBurningHP.BuffIsEnd)
		{
			m_BuffContentBurningHP.DoBuffContentEffect();	
			
			// A zero or negative effectTime falls back to 0.5 seconds, so the loop never waits
			// zero time.
			yield return new WaitForSeconds(effectTime>0?effectTime:0.5f);
		}
	}

	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
	{
		base.StartBuff(buffControl,roleAttrib, creater, cdTime, infos);
		
		if(ConfigSingle.stand_alone){
			// Removal is scheduled by method name, so the duration must be positive. A renamed
			// ControlDelBuff would silently never fire.
			if(m_BuffCDTime > 0)
				Invoke("ControlDelBuff",m_BuffCDTime);
		}
		// The coroutine is started in every mode, but it only ticks when the damage content
		// exists.
		StartCoroutine(BurningHP());
	}
}
