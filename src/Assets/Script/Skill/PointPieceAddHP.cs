/*
 * A FirePiece whose trigger handling only applies a skill hit to players in the source player's
 * camp, and only through their CharacterController. Each matched PlayerInfo goes into
 * m_ColliderList, so a player is counted at most once for this piece. AccountSkillHit returns a
 * penetration value, and any change from m_PenetrationP counts as a hit. A hit then updates the
 * combo counter and penetration, spawns the collision effect and calls OnPieceHit. Once
 * penetration is used up and m_PieceMaxLong is positive, the piece moves to the contact point and
 * explodes.
 */
using UnityEngine;

/// <summary>
/// 增加生命值
/// </summary>
public class PointPieceAddHP : FirePiece
{
	protected override void ExplorsionMaxLong()
	{
		// With a positive max length, the explosion happens at m_TargetTransform; otherwise null
		// is passed on.
		if(m_PieceMaxLong>0)
			Explorsion(m_TargetTransform);
		else
			Explorsion(null);
	}
	
	protected override void OnTriggerEnter(Collider other)
	{
		// Sphere colliders on layer 8 are skipped before any other check, so they neither destroy
		// the piece nor hit.
		if(((object)(other.GetType())) == typeof(SphereCollider)&&other.gameObject.layer==8)
			return;
		// A piece with no owner is destroyed through Spawner_c rather than processed.
		if(m_Player==null)
		{
			Spawner_c.Destroy(gameObject);
			return;
		}
		
		if(m_Exploded)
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
			
			PlayerInfo srcPlayer = m_Player.m_Player as PlayerInfo;
			// The target is matched by comparing each registered player's m_RoleAttribute with the
			// collider's ObjAttribute, and by camp equality with the owner.
			foreach (PlayerInfo info in SpawnPlayerInGroup.Instance.m_PlayerInfo.Values)
            {
                if (info.m_Camp == srcPlayer.m_Camp && info.m_RoleAttribute == objAttribute)
                {
					if(!m_ColliderList.Contains(info) && ((object)(other.GetType())) == typeof(CharacterController))
					{
						m_ColliderList.Add(info);
				
			
						float oldpiece = m_PenetrationP;
						oldpiece = objAttribute.AccountSkillHit(m_Skill,m_PenetrationP,m_PenetrationPOld,0f,m_UpgradeForSkillParam,m_PieceID);
						//穿刺值被减了
						if (oldpiece != m_PenetrationP)
						{
							//如果命中
							if(m_EnableHitCombol && objAttribute.m_EnableHitCombol)
							{
								// Only the first hit of this piece calls AddHitCombol on the skill
								// owner. Later hits only raise the local count.
								if(m_HitCombol<=0)
								{
									m_Skill.m_RoleAttribute.AddHitCombol();
								}
								m_HitCombol++;
							}
							
							// Penetration is only written back when the initial value is positive.
							// With a zero or negative start it never drops, so the piece keeps
							// going.
							if(m_PenetrationPOld>0)
								m_PenetrationP = oldpiece;
							
							//碰撞特效
							if(m_CollisionEffect!=null)
							{
								m_CollisionEffectIns  = Spawner_c.Spawn(m_CollisionEffect,other.ClosestPointOnBounds(transform.position),transform.rotation);
							}
							
							
							OnPieceHit();
						}
						// Stops at the first matching player, whether or not that player was hit.
						break;
					}
				}
			}
		}
		
		// Also runs when the collider had no ObjAttribute, so any contact after penetration is
		// spent triggers the explosion.
		if(m_PenetrationPOld>=0 &&m_PenetrationP <= 0 && m_PieceMaxLong>0)
		{
			transform.position = other.ClosestPointOnBounds(transform.position);
			Explorsion(transform);
		}
	}
}
