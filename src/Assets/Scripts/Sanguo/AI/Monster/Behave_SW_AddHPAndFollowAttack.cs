/*
 * Drives a monster through a behaviour tree that a coroutine ticks at the tree's own frequency
 * while the monster is alive. Each tick calls into the Tick* handlers here. LookAround fills the
 * monster's threat list from nearby players and from same-group allies that already have targets.
 * FollowAndAttack first tries to heal an ally whose HP is at or below a fraction of its maximum,
 * then fires the default skill at the head of the threat list, or else walks toward it. When the
 * target dies or the monster strays too far from its target position, threat is lowered and the
 * monster walks back along its path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Behave.Runtime;

public class Behave_SW_AddHPAndFollowAttack : MonsterBrain, IAgent
{
    /// <summary>
    /// Created in Start and null until then, so AIUpdate relies on Start having run first.
    /// </summary>
    private Tree m_BehaviorTree;
    //龙采用的结构：   跟随——攻击
	public RS_SkillBase skill;
	/// <summary>
	/// Skill used on wounded allies; when null, TickAttackTargetAction never heals and always
	/// fails.
	/// </summary>
	public RS_SkillBase HPSkill;
	
	/// <summary>
	/// Heal threshold as a fraction of max HP: with m_HPMax 1000 and 0.5, an ally qualifies at
	/// HPCur 500 or lower.
	/// </summary>
	public float m_LowHP1 = 0.5f;
	public float m_SkillDis = 50f;
	// Use this for initialization
	IEnumerator Start()
	{
		// The tree is built with this component as its agent, so its nodes call back into the
		// Tick* methods below.
		m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.Test_around_follow_and_attack, this);
        				 
		while(Application.isPlaying && m_BehaviorTree != null)
		{
			// Waits one tree period before each tick, so a Frequency of 4 gives a tick every 0.25
			// seconds; the loop stops once play ends or the tree is null.
			yield return new WaitForSeconds(1.0f/m_BehaviorTree.Frequency);
			AIUpdate();
		}
	}
 	
	public void AIUpdate()
	{
    	if(this.m_MonsterAttribute.GetLifeState() == LifeState.LS_Live)
		{
			m_BehaviorTree.Tick();
		}
	}
	
	public BehaveResult Tick(Tree sender, bool init)
	{
		// Fallback for any node ID without its own handler: logs whether the ID is an action or a
		// decorator, with its enum name, and reports Success so the tree keeps going.
		Debug.Log("Get ticked by unhandled " 
						+ (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator ") 
						+ (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString() : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString()));
		
		return BehaveResult.Success;	
	}
	
	public void Reset(Tree sender)
	{}
	
	public int SelectTopPriority(Tree sender, params int[] IDs)
	{
		// Always picks the first candidate, so priority follows the order the tree passes the IDs
		// in; an empty array would throw.
		return IDs[0];
	}
	
	public BehaveResult TickLookAroundAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		// Player scan: a living, non-sneaking player within m_YViewRange vertically and within
		// m_ViewRange in straight-line distance becomes a threat with weight 1.
		if( m_ViewRange > 0 )
		{
			RoleAttributeBase[] roleAttributes = SpawnPlayerInGroup.Instance.GetRoleAttributes();
			if( roleAttributes == null )
				return BehaveResult.Failure;
			foreach( RoleAttributeBase roleAttribute in roleAttributes )
			{
				if(roleAttribute == null)
					continue;
				if(roleAttribute.GetLifeState() != LifeState.LS_Live)
					continue;
				
				if(roleAttribute.m_RoleSneak ) continue;
				
				float height = roleAttribute.transform.position.y - this.transform.position.y;
				if(height > m_YViewRange || height < -m_YViewRange )
					continue;
				
				if( Vector3.Distance( roleAttribute.transform.position, this.transform.position ) <= m_ViewRange )
				{
					try{
						// This monster goes on the player's attacker list only when that list
						// already has entries; the player goes on the monster's list only if
						// missing, so repeated scans do not stack threat.
						if( roleAttribute.m_BeThreatList.m_ThreatInfoDic.Count > 0 )
						{
							roleAttribute.m_BeThreatList.AddThreat( this.m_MonsterAttribute, 1 );
						}
						if( !this.m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey( roleAttribute ) )
						{
							m_MonsterAttribute.m_ThreatList.AddThreat( roleAttribute, 1 );
						}
					}
					catch(System.Exception ex)
					{
						Debug.LogWarning("+++++++++++++"+ex);
					}
				}
			}
		}
	
		// Ally scan: while this monster has no threat, a same-group monster within m_FightRange
		// that has threat hands over its head target.
		if( m_FightRange > 0 )
		{
			ArrayList monsters = MonsterSpawn.Instances[0].GetMonsterAttributeListWithMonsterGroup( m_MonsterAttribute.m_Player.m_GroupID );
			if( monsters == null )
				return BehaveResult.Failure;
			
			foreach( MonsterAttribute monster in monsters )
			{
				if( monster == null )
					continue;
				if( Vector3.Distance( monster.transform.position, this.transform.position ) <= m_FightRange )
				{
					if( monster.m_ThreatList.GetThreatNum() > 0 && this.m_MonsterAttribute.m_ThreatList.GetThreatNum() <= 0)
					{
						RoleAttributeBase roleAttribute = monster.m_ThreatList.GetHeadThreatInfo().m_RoleAttribute;
						// A null head target ends the whole method, so later allies in the list
						// are not checked.
						if( roleAttribute == null )
							return BehaveResult.Failure;
					
						try{
																		
							if( !roleAttribute.m_BeThreatList.m_ThreatInfoDic.ContainsKey( this.m_MonsterAttribute as RoleAttributeBase ) )
							{
								roleAttribute.m_BeThreatList.AddThreat( this.m_MonsterAttribute, 1 );
							}
							if( !this.m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey( roleAttribute ) )
							{
								m_MonsterAttribute.m_ThreatList.AddThreat( roleAttribute, 1 );
							}
						}
						catch(System.Exception ex)
						{
							Debug.LogWarning("+++++++++++++++"+ex);
						}
					}
				}
			}
		}
		// Every path ends in Failure; the useful result is the threat entries added above.
		return BehaveResult.Failure;
	}
	
	public BehaveResult TickAttackTargetAction(Tree sender)
	{
		RoleAttributeBase[] roleMonster = (RoleAttributeBase[])MonsterSpawn.Instances[0].GetMonsterAttributeListWithMonsterGroup( m_MonsterAttribute.GetRoleGroupID() ).ToArray(typeof(RoleAttributeBase));
		if( roleMonster == null )
			return BehaveResult.Failure;
		
		if(roleMonster!=null)
		{
			foreach(RoleAttributeBase role in roleMonster)
			{
				// Heals the first ally in the group at or below the threshold, if the heal skill
				// exists, reports SR_OK and has StartSkillMark set; only one ally is healed per
				// tick.
				if(role.HPCur <= m_LowHP1 * role.m_HPMax &&    HPSkill	!= null && HPSkill.CheckCanUseSkill()	== GameEnum.SkillReturn.SR_OK && HPSkill.StartSkillMark )
				{
					HPSkill.FireDown(role);
					return BehaveResult.Success;
				}
			}
		}
		return BehaveResult.Failure;
	}
	
	public BehaveResult TickFollowAndAttackTargetAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		
		// Healing comes first, so a monster with a wounded ally heals instead of attacking on that
		// tick.
		if(TickAttackTargetAction(sender) == BehaveResult.Success)
			return BehaveResult.Success;
		
		if( TickSelectATargetDecorator(sender) == BehaveResult.Success)
		{
			// The default skill is tried before following, so the monster only moves when the
			// target is outside the skill's best distance.
			if(TickUseDefaultSkillAction(sender) == BehaveResult.Success)
				return BehaveResult.Success;
			if(TickFollowTargetAction(sender) == BehaveResult.Success)
				return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}
	
	public BehaveResult TickSelectATargetDecorator(Tree sender)
	{	
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		
		if((bool)this.m_MonsterAttribute)
		{
			ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
			
			if(threatInfo != null)
			{
				return BehaveResult.Success;
			}
		}
		return BehaveResult.Failure;
	}
	public BehaveResult TickUseDefaultSkillAction(Tree sender) 
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
		// This local shadows the skill field; the skill is fetched from GetFBDefaultSkill on every
		// call.
		RS_SkillBase skill = GetFBDefaultSkill();
		
		if( skill == null )
			return BehaveResult.Failure;
		
		if(threatInfo != null && threatInfo.m_RoleAttribute != null)
		{
			if(threatInfo.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
				return BehaveResult.Failure;
			float distance = Vector3.Distance(threatInfo.m_RoleAttribute.transform.position, this.m_MonsterAttribute.transform.position);
			if(skill.IsInBestDistance( distance ) )
			{
				m_Locomotion.TurnLookAtTarget( threatInfo.m_RoleAttribute );
				skill.FireDown(threatInfo.m_RoleAttribute);
				return BehaveResult.Success;
			}
			
		}
		return BehaveResult.Failure;
	}
	
	public BehaveResult TickFollowTargetAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		
		ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
		//简单的跟随，往对方走过去，到接近对方后，停下来攻击

		if(threatInfo != null && null != threatInfo.m_RoleAttribute)
		{
			if(threatInfo.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
			{
				TickDecThreatAction(sender);
				TickAlongThePathAction(sender);
				return BehaveResult.Failure;
			}
			// Leash check: the distance is measured from the monster to m_TargetPos, not to the
			// target; beyond m_MaxFollowDis the chase is dropped.
			float dis = Vector3.Distance(m_TargetPos,this.transform.position);
			if(dis <= m_MaxFollowDis)
			{
				m_Locomotion.FollowTarget(threatInfo.m_RoleAttribute);
				return BehaveResult.Success;
			}else
			{
				TickDecThreatAction(sender);
				TickAlongThePathAction(sender);
				return BehaveResult.Failure;
			}
			
		}
		return BehaveResult.Failure;
	}
	
    public BehaveResult TickDecThreatAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
		if(threatInfo != null && null != threatInfo.m_RoleAttribute)
		{
			try{
				if( this.m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey( threatInfo.m_RoleAttribute ) )
				{
					// Passes -1 to DecThreat for the head target; an exception is logged and the
					// method then returns Failure.
					m_MonsterAttribute.m_ThreatList.DecThreat( threatInfo.m_RoleAttribute, -1 );
				}
				return BehaveResult.Success;
			}catch(System.Exception ex)
			{
				Debug.LogWarning("++++++++++"+ex);
			}
		}	
		return BehaveResult.Failure;
	}
	
	public BehaveResult TickAlongThePathAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		if((bool)m_Locomotion)
		{
			m_Locomotion.CancelLookAtTarget();
			Vector3 pos = Vector3.zero;
			// Destination: on a straight path, m_TargetPos unless it is the zero vector; otherwise
			// the last path point, replaced by m_TargetPosition when that transform is set. If
			// none applies, pos stays Vector3.zero.
			if(m_PathType == LinkedPointPathComponent.PathType.PT_Straight)
			{
				if( m_TargetPos != Vector3.zero )
				{
					pos = m_TargetPos;
				}
			}else
			{	
				if( m_PointPath != null &&m_PointPath.Points.Length > 0 )
				{
					pos = m_PointPath.Points[m_PointPath.Points.Length - 1];
				}
				if( m_TargetPosition )
				{
					pos = m_TargetPosition.position;
				}
			}
			m_Locomotion.MoveTo( pos, m_PointPath, m_PathType );
		}
		// Reports Success even when there is no locomotion component to move.
		return BehaveResult.Success;
	}
}
