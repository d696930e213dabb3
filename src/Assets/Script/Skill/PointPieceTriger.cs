/*
 * A FirePiece that hits any collider carrying an ObjAttribute, regardless of camp. It tracks the
 * Collider objects themselves in m_ColliderList to block repeat hits while a target stays inside.
 * A collider is recorded before the m_InitOk check, so one that entered before init is not hit
 * until it leaves and re-enters. When a tracked collider leaves, or when the piece explodes at max
 * length, the owner's RoleAttribute is told through ExitPiece with the skill RSID and the target's
 * objid.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 路径火球 
/// </summary>
public class PointPieceTriger : FirePiece
{
	protected override void OnInitOk()
	{
		// IsAcountAround is called before base.OnInitOk, so it is in effect by the time the base
		// init finishes.
		IsAcountAround(15);
		
		base.OnInitOk();
	}
	protected override void ExplorsionMaxLong()
	{
		
		if(m_PieceMaxLong>0)
			Explorsion(m_TargetTransform);
		else
			Explorsion(null);
		// After exploding, every collider still inside is released with ExitPiece, so no target is
		// left marked as inside the piece.
		onExit();
	}
	protected override void OnTriggerEnter(Collider other)
	{
		if(m_Player==null)
		{
			Spawner_c.Destroy(gameObject);
			return;
		}
		
		if(m_Exploded)
		{
			return;
		}
		// A repeat entry of the same collider returns here, before any damage is counted.
		if(!m_ColliderList.Contains(other))
		{
			m_ColliderList.Add(other);
		}
		else
		{
			return;
		}
		
		if(!m_InitOk)
		{
			return;
		}
		
		
		ObjAttribute objAttribute = other.gameObject.GetComponent<ObjAttribute>();
		if(objAttribute!=null)
		{
			//如果碰撞地形则忽视
			if(m_IsIgnoreTerrain && objAttribute.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
			return;
			
			float oldpiece = m_PenetrationP;
			
			oldpiece = objAttribute.AccountSkillHit(m_Skill,m_PenetrationP,m_PenetrationPOld,0f,m_UpgradeForSkillParam,m_PieceID);
			//穿刺值被减了
			if (oldpiece != m_PenetrationP)
			{
				//如果命中
				if(m_EnableHitCombol && objAttribute.m_EnableHitCombol)
				{
					if(m_HitCombol<=0)
					{
						m_Skill.m_RoleAttribute.AddHitCombol();
					}
					m_HitCombol++;
				}
				
				if(m_PenetrationPOld>0)
					m_PenetrationP = oldpiece;
				
				//碰撞特效
				if(m_CollisionEffect!=null)
				{
					// The effect is created with Instantiate, not Spawner_c.Spawn as in the other
					// pieces.
					m_CollisionEffectIns  = Instantiate(m_CollisionEffect,other.ClosestPointOnBounds(transform.position),transform.rotation) as GameObject;
				}
				
				
				OnPieceHit();
			}
		}
		
		if(m_PenetrationPOld>=0 &&m_PenetrationP <= 0 && m_PieceMaxLong>0)
		{
			transform.position = other.ClosestPointOnBounds(transform.position);
			Explorsion(transform);
		}
	}
	
	public override void OnTriggerExit(Collider other)
	{
		// Only colliders with a RoleAttribute send ExitPiece, but every collider is removed from
		// the list.
		RoleAttribute ObjAttribute = other.gameObject.GetComponent<RoleAttribute>();
		if(ObjAttribute != null)
		{
			((RoleAttribute)(object)m_Player).ExitPiece((int)m_Skill.RSID, ObjAttribute.m_Player.objid, 0);
		}

		m_ColliderList.Remove(other);
	}

	public void onExit()
	{
		lock (m_ColliderList)
		{
			// The loop walks backward so that removing entry i leaves the lower indices still to
			// visit unchanged.
			for (int i = m_ColliderList.Count - 1; i >= 0; i--)
			{
				Collider other = m_ColliderList[i] as Collider;
				RoleAttribute ObjAttribute = other.gameObject.GetComponent<RoleAttribute>();
				if (ObjAttribute != null)
				{
					((RoleAttribute)(object)m_Player).ExitPiece((int)m_Skill.RSID, ObjAttribute.m_Player.objid, 0);
				}
				m_ColliderList.Remove(m_ColliderList[i]);
			}
		}
	
	}
}
