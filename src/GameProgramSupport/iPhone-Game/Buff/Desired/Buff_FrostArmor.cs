/*
 * Frost armor that, in InitBuffContent, adds a content built with 0.5 and 2. Each time the wearer
 * takes a hit from a role within dis units, the attacker is given a slowing movement-speed buff.
 */
using UnityEngine;
//冰甲装甲。当该冰霜装甲存在时，若与目标在同画面，攻击一方会叠加冰霜Buf，使目标移动速度减少50%，Buf控制，攻击方如果不与目标在同一画面，Buf不会叠加（减速buff自己有存在时间）
public class Buff_FrostArmor: BuffBase {
	
	BuffContent_PR m_BuffContentPR;
	
	public float dis = 2;
	
	public float moveSpdPer = .5f;
	
	public Buff_FrostArmor ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_FrostArmor;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_AbsorbHurt;
		// A duration of 3 seconds is used unless a non-zero one was set earlier.
		if(m_BuffCDTime==0)
			m_BuffCDTime = m_BuffCDTimeBase = 3;
	}

	public override void InitBuffContent (params object[] infos)
	{
		base.InitBuffContent (infos);
		
		float defaultCDTime = 5;
		
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}
		
		m_BuffContentPR = new BuffContent_PR(this,.5f,2);
		
		m_BuffContentList.Add(m_BuffContentPR);
	}
	
	public override float CountHurtHP (float hurt, RoleAttributeBase role, StaticData.SkillHitAttribute skillHA)
	{
		// The distance is measured between the two transforms' local positions, and dis defaults
		// to 2.
		if(Vector3.Distance(m_RoleAttribute.transform.localPosition,role.transform.localPosition) <= dis){
			// The slow lasts this buff's current duration. The value is negated, for example with
			// m_buffHurtAdd 0.1: -(0.5 + 0.1) = -0.6.
			role.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeMoveSpd,m_BuffCDTime,m_RoleAttribute,-(moveSpdPer + m_buffHurtAdd));
		}
		
		// The hurt value is passed on unchanged, because this override only adds the slow.
		return base.CountHurtHP (hurt, role, skillHA);
	}
}
