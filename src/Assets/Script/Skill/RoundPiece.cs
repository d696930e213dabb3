/*
 * An area piece that hits repeatedly. When m_EffectTime is positive, a coroutine started on shoot
 * runs DoPieceEffect once per period. Each run resets penetration and the combo, then checks for
 * targets. Colliders with an ObjAttribute are collected as they enter. Ordinary per-entry hits
 * through the base trigger only happen when m_EffectTime is zero or less.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 园区碰撞
/// </summary>
public class RoundPiece : FirePiece
{
	public float m_EffectTime = 0.2f;
	//是否使用攻速
	public bool m_UseAttackSpd = false;
	private float m_EffectCurTime = 0;
	protected override void OnShootPiece()
	{
		if(m_EffectTime>0)
			StartCoroutine(CountTime());
	}
	
	private IEnumerator CountTime()
	{
		m_EffectCurTime = 0;
		if(m_UseAttackSpd)
		{
			// With m_UseAttackSpd, the period becomes the owner's attack cooldown, read once when
			// the coroutine starts.
			m_EffectTime = m_Player.GetAttackCD();
		}
		// The counter starts at the full period, so the first pulse fires after one wait. With
		// 0.2, about 0.02 passes and 0.22 > 0.2 fires. After that the counter restarts at 0.
		m_EffectCurTime = m_EffectTime;
		for(;;)
		{
			float nowtime = Time.time;
			yield return new WaitForSeconds(0.02f);
			// The real elapsed Time.time is added rather than 0.02, because the wait resumes on
			// frame boundaries and can last longer.
			m_EffectCurTime += Time.time - nowtime;
			
			if(m_EffectCurTime>m_EffectTime)
			{
				DoPieceEffect();
				m_EffectCurTime = 0;
			}
		}
		
	}
	
	protected override void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.GetComponent<ObjAttribute>()==null)
			return;
		
		if(!m_ColliderList.Contains(other))
		{
			m_ColliderList.Add(other);
		}
		
		if(m_EffectTime<=0)
			base.OnTriggerEnter(other);
	}
	
	void DoPieceEffect()
	{
		if(m_EnableHitCombol)
		{
			m_HitCombol = 0;
		}
		
		// Penetration is restored to its initial value each pulse, so every pulse can hit again.
		m_PenetrationP = m_PenetrationPOld;
		
		if(collider)
		{
			DoTriggerHit();
		}
		else
		{
			CheckTirggerPlayer(transform.position,transform.rotation);
		}
	}
}
