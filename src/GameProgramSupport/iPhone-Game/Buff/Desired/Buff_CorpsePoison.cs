/*
 * Poison buff with a slow part and a damage-over-time part, each held in a field. StartBuff starts
 * each part that exists and launches a coroutine that applies the damage every 2 seconds.
 * ResetBuff restarts both parts without starting a second coroutine, and DelBuff ends them.
 */
using UnityEngine;
using System.Collections;
//减速，血
public class Buff_CorpsePoison :BuffBase  {
	private BuffContent_MoveSpdPer m_BuffContentMoveSpdPer;
	
	private BuffContent_HurtHP     m_BuffContentBurningHP;
	
	public Buff_CorpsePoison ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_CorpsePoison;
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		// The 6-second duration is set unconditionally, overwriting any earlier value.
		m_BuffCDTime = m_BuffCDTimeBase = 6;
	}
	
	IEnumerator BurningHP(){
		
		// The null and BuffIsEnd checks run before every tick, so the loop stops once the content
		// reports that it has ended.
		while(m_BuffContentBurningHP != null && !m_BuffContentBurningHP.BuffIsEnd)
		{
			// The first tick lands immediately when StartBuff runs, then one every 2 seconds. For
			// example, ticks come at 0, 2, 4 and so on until BuffIsEnd is set.
			m_BuffContentBurningHP.DoBuffContentEffect();	
		
			yield return new WaitForSeconds(2f);
		}
	}
	
	/// <summary>
	/// 开始BUFF.
	/// </summary>
	public override void StartBuff (BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime,params object[] infos )
	{
		base.StartBuff (buffControl,roleAttrib, creater, cdTime, infos );
		
		if(m_BuffContentMoveSpdPer != null){
			m_BuffContentMoveSpdPer.DoBuffStart();	
		}
		
		if(m_BuffContentBurningHP != null){
			m_BuffContentBurningHP.DoBuffStart();
			// The coroutine starts only together with the damage part, so with no damage content
			// nothing ticks.
			StartCoroutine(BurningHP());
		}
	}
	
	/// <summary>
	/// 重置buff时间.
	/// </summary>
	public override void ResetBuff (float cdTime, RoleAttributeBase creater )
	{
		base.ResetBuff (cdTime, creater);
		
		if(m_BuffContentMoveSpdPer != null){
			m_BuffContentMoveSpdPer.DoBuffStart();	
		}
		
		if(m_BuffContentBurningHP != null){
			// No new coroutine is started here, because the one from StartBuff keeps looping as
			// long as the content has not ended.
			m_BuffContentBurningHP.DoBuffStart();	
		}
	}
	
	/// <summary>
	/// 删除buff
	/// </summary>
	public override void DelBuff ()
	{
		base.DelBuff();
		
		if(m_BuffContentMoveSpdPer != null){
			m_BuffContentMoveSpdPer.DoBuffEnd();	
		}
		
		if(m_BuffContentBurningHP != null){
			m_BuffContentBurningHP.DoBuffEnd();	
		}
	}
}
