/*
 * Fire-arrow hit: StartBuff roots the target at once and schedules burning for 2 seconds later.
 * StartBurnintHP then lifts the root and starts a 40-damage tick every 0.5 seconds. ResetBuff
 * re-roots the target and pushes the burn back to a full 2 seconds, and DelBuff cancels the
 * pending burn and ends both parts.
 */
using UnityEngine;
using System.Collections;

// 被定点星火击中！除了相当于被击中一次星火的效果外，会叠加一个定身BUFF，2秒之后会有一个燃烧的效果
//再次被击中时，会刷新这个定身BUFF时间（攻击的伤害只会结算相当于被击中一次星火的效果）

public class Buff_FireArrowBomb :BuffBase {
	
	private BuffContent_Swoon m_BuffContentSwoon;
	
	private BuffContent_HurtHP m_BuffContentBurningHP;
	
	public Buff_FireArrowBomb ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_FireArrowBomb;	
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		// The 3-second duration is set unconditionally.
		m_BuffCDTime = m_BuffCDTimeBase = 3;
	}
	
	void StartBurnintHP(){
		if(m_BuffContentSwoon != null)
			m_BuffContentSwoon.DoBuffEnd();
		
		// Burning is created only once, so a later trigger while it is already running does not
		// restart or stack it.
		if(m_BuffContentBurningHP == null){
			//触发燃烧buff，相当于被星火命中3级，40伤害.
			m_BuffContentBurningHP = new BuffContent_HurtHP(this,40);
			
			m_BuffContentBurningHP.DoBuffStart();
			
			// The coroutine ticks right away, then every 0.5 seconds until the content reports
			// that it has ended.
			StartCoroutine(BurningHP());
		}
	}
	
	IEnumerator BurningHP(){
		
		while(m_BuffContentBurningHP != null && !m_BuffContentBurningHP.BuffIsEnd)
		{
			m_BuffContentBurningHP.DoBuffContentEffect();	
		
			yield return new WaitForSeconds(.5f);
		}
	}

	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
	{
		base.StartBuff(buffControl,roleAttrib, creater, cdTime, infos);
		//定身buff.
		if(m_BuffContentSwoon == null)
			m_BuffContentSwoon = new BuffContent_Swoon(this);
		m_BuffContentSwoon.DoBuffStart();
		
		// The scheduled call is looked up by method name, so renaming StartBurnintHP would break
		// it silently.
		Invoke("StartBurnintHP",2);
	}

	public override void ResetBuff (float cdTime, RoleAttributeBase creater)
	{
		base.ResetBuff (cdTime, creater);
		//定身buff.
		if(m_BuffContentSwoon != null)
			m_BuffContentSwoon.DoBuffStart();
		
		// Cancelling before rescheduling leaves only one pending burn, timed 2 seconds after the
		// latest hit.
		CancelInvoke("StartBurnintHP");
		
		Invoke("StartBurnintHP",2);
	}
	
	public override void DelBuff ()
	{
		base.DelBuff ();
		// This cancel stops a burn that would otherwise start after the buff is already gone.
		CancelInvoke("StartBurnintHP");
		
		if(m_BuffContentSwoon != null)
			m_BuffContentSwoon.DoBuffEnd();
		if(m_BuffContentBurningHP !=null)
		{
			m_BuffContentBurningHP.DoBuffEnd();
		}
	}
}
