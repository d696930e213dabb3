/*
 * Runs a monster through the same behaviour tree type, ticked by a coroutine at the tree's
 * frequency while the monster is alive. LookAround first copies the head target of nearby
 * same-group monsters that have threat, then adds visible players, building the threat list that
 * the other handlers read. FollowAndAttack needs a head threat entry, then tries the class attack
 * skill, then the default skill, then follows the target. When the target is no longer alive, a
 * hurt monster may reset its position, and it walks its path again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Behave.Runtime;
/// <summary>
/// 宠物AI跟随类型
/// 程序流程，由LookAouAction-》FollowAndAttackTargetAction-》SelectTargetDecorator-》
///               -》AttackTargetAction-》UseDefaultSkillAction-》GoToTargetAction-》AlongThePathAction
/// </summary>
public class Behave_SW_AroundAndFollowAttack : MonsterBrain, IAgent
{
	private Tree m_BehaviorTree;
	
	public RS_SkillBase skill;
	// Use this for initialization
	IEnumerator Start()
	{		
		// Same tree type as the healing variant; this class supplies different behaviour for the
		// same node IDs.
		m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.Test_around_follow_and_attack, this);
        				 
		while(Application.isPlaying && m_BehaviorTree != null)
		{
			// One tick per tree period, so a Frequency of 2 gives a tick every half second; the
			// loop stops when play ends or the tree is null.
			yield return new WaitForSeconds(1.0f/m_BehaviorTree.Frequency);
			AIUpdate();
		}
	}
 	
	public void AIUpdate()
	{
    	// Ticks only while this monster is alive, so no handler runs after death.
    	if(this.m_MonsterAttribute.GetLifeState() == LifeState.LS_Live)
		{
			m_BehaviorTree.Tick();
		}
	}
	
	public BehaveResult Tick(Tree sender, bool init)
	{
		// Handles node IDs without a dedicated method by logging their kind and enum name, then
		// returns Success.
		Debug.Log("Get ticked by unhandled " 
						+ (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator ") 
						+ (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString() : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString()));
		
		return BehaveResult.Success;	
	}
	
	public void Reset(Tree sender)
	{}
	
	public int SelectTopPriority(Tree sender, params int[] IDs)
	{
		// Picks the first ID offered; an empty array would throw.
		return IDs[0];
	}
	/// <summary>
	/// 寻找攻击目标，将攻击对象放入攻击队列
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	public BehaveResult TickLookAroundAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		//这是属于宠物或者NPC的查找条件，NPC有查找范围，查找仇恨类
		if( m_FightRange > 0 )
		{
			// The ally pass runs first: every same-group monster within m_FightRange that has a
			// head target shares it, whether or not this monster already has threat.
			ArrayList monsters = MonsterSpawn.Instances[0].GetMonsterAttributeListWithMonsterGroup( m_MonsterAttribute.m_Player.m_GroupID );
			if( monsters == null )
				return BehaveResult.Failure;
			
			foreach( MonsterAttribute monster in monsters )
			{
				if( monster == null )
					continue;
				if( Vector3.Distance( monster.transform.position, this.transform.position ) <= m_FightRange )
				{
					if( monster.m_ThreatList.GetThreatNum() > 0 && monster.m_ThreatList.GetHeadThreatInfo()!=null)
					{
						RoleAttributeBase roleAttribute = monster.m_ThreatList.GetHeadThreatInfo().m_RoleAttribute;
						// A null, dead or sneaking head target on any ally returns Failure at
						// once, which also skips the player pass below.
						if( roleAttribute == null )
							return BehaveResult.Failure;
						
						if(roleAttribute.GetLifeState()!= LifeState.LS_Live)
							return BehaveResult.Failure;
						
						if(roleAttribute.m_RoleSneak)
							return BehaveResult.Failure;
						
						try{
																		
							// Both lists are updated only when the entry is missing, so repeated
							// ticks leave each weight at 1 instead of adding up.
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
							Debug.LogWarning("+++++++++++++"+ex);
						}
					}
				}
			}
		}
		//这是属于怪攻击玩家的条件
		if( m_ViewRange > 0 && SpawnPlayerInGroup.Instance )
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
				
				if(roleAttribute.m_RoleSneak) continue;
				
				float height = roleAttribute.transform.position.y - this.transform.position.y;
				if(height > m_YViewRange || height < -m_YViewRange )
					continue;
				
				if( Vector3.Distance( roleAttribute.transform.position, this.transform.position ) <= m_ViewRange )
				{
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
						Debug.LogWarning("+++++++++++++"+ex);
					}
				}
			}
		}
		// Success once both passes finish, whether or not any threat was added.
		return BehaveResult.Success;
	}
	/// <summary>
	/// 跟随并攻击目标
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	public BehaveResult TickFollowAndAttackTargetAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		
		// Proceeds only when the threat list has a head entry; then the first of the three actions
		// that succeeds ends the tick.
		if( TickSelectATargetDecorator(sender) == BehaveResult.Success)
		{
			if(TickAttackTargetAction(sender) == BehaveResult.Success)
				return BehaveResult.Success;
			if(TickUseDefaultSkillAction(sender) == BehaveResult.Success)
				return BehaveResult.Success;
			if(TickGoToTargetAction(sender) == BehaveResult.Success)
				return BehaveResult.Success;
			
		}
		return BehaveResult.Failure;
	}
	/// <summary>
	/// 选择一个攻击目标，如果怪物的仇恨列表为空则失败
	/// </summary>
	/// <returns>
	/// The aa target decorator.
	/// </returns>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	public BehaveResult TickSelectATargetDecorator(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		if((bool)this.m_MonsterAttribute)
		{
			ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
			
			// The loop body returns on its first pass, so this works as a single check for a
			// non-null head entry.
			while(threatInfo != null)
			{
				return BehaveResult.Success;
			}
		}
		return BehaveResult.Failure;
	}
	/// <summary>
	/// 攻击目标优先使用职业技能，距离够，技能cd到了，就使用职业技能攻击
	/// </summary>
	/// <returns>
	/// The attack target action.
	/// </returns>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	public BehaveResult TickAttackTargetAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
		
		if(threatInfo != null && threatInfo.m_RoleAttribute != null)
		{
			if(threatInfo.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
				return BehaveResult.Failure;
			float distance = Vector3.Distance(threatInfo.m_RoleAttribute.transform.position, this.transform.position);
			// Overwrites the public skill field with the class attack skill on every call; it
			// fires only when the skill reports the distance as within its best range.
			skill = GetFBAttackSkill();//攻击的角色，采用怪的职业特点来攻击
			if( skill != null && skill.IsInBestDistance( distance ) )
			{
				m_Locomotion.TurnLookAtTarget( threatInfo.m_RoleAttribute );
				skill.FireDown(threatInfo.m_RoleAttribute);
				return BehaveResult.Success;
			}
		}
		return BehaveResult.Failure;
	}
	/// <summary>
	/// 攻击目标，使用初始赋予怪的职业技能进行攻击，如果距离够，而且技能cd到了
	/// </summary>
	/// <returns>
	/// The use default skill action.
	/// </returns>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	public BehaveResult TickUseDefaultSkillAction(Tree sender) 
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
		// This local shadows the field, so fetching the default skill does not replace the class
		// attack skill stored above.
		RS_SkillBase skill = GetFBDefaultSkill();
		
		if( skill == null )
			return BehaveResult.Failure;
		
		if(threatInfo != null && threatInfo.m_RoleAttribute != null)
		{
			if(threatInfo.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
				return BehaveResult.Failure;
			// Measured from the attribute component's transform, while TickAttackTargetAction
			// measures from this transform.
			float distance = Vector3.Distance(threatInfo.m_RoleAttribute.transform.position, this.m_MonsterAttribute.transform.position);
			if( skill != null && skill.IsInBestDistance( distance ) )
			{
				m_Locomotion.TurnLookAtTarget( threatInfo.m_RoleAttribute );
				skill.FireDown(threatInfo.m_RoleAttribute);
				return BehaveResult.Success;
			}
			
		}
		return BehaveResult.Failure;
	}
	/// <summary>
	/// 指定位置，并沿这据点行走,防止死局
	/// </summary>
	/// <returns>
	/// The go to target action.
	/// </returns>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	public BehaveResult TickGoToTargetAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		
		ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
		if(threatInfo != null && null != threatInfo.m_RoleAttribute)
		{
			if(threatInfo.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
			{
				// LS_WaitDead with HP below max triggers PositonReset; a target in any other
				// non-live state just sends the monster back to its path.
				if(threatInfo.m_RoleAttribute.GetLifeState() == LifeState.LS_WaitDead && m_MonsterAttribute.HPCur != m_MonsterAttribute.m_HPMax)
				{
					//恢复血量处理
					m_MonsterAttribute.PositonReset();
				}
				TickAlongThePathAction(sender);
				return BehaveResult.Failure;
			}
			// Following succeeds on every tick while the target lives; no distance limit is
			// applied here.
			m_Locomotion.FollowTarget(threatInfo.m_RoleAttribute);
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}
	/// <summary>
	/// 仇恨列表减少仇恨，目标等待死亡且自身未满血时重置位置
	/// </summary>
	/// <returns>
	/// The dec threat action.
	/// </returns>
	/// <param name='sender'>
	/// Sender.
	/// </param>
    public BehaveResult TickDecThreatAction(Tree sender)
	{
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		ThreatInfo threatInfo = this.m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
		if(threatInfo != null && null != threatInfo.m_RoleAttribute)
		{
			try{
				// Before threat is lowered, every role in this monster's threat list gets
				// OnSomeOneDead with this monster.
				foreach(ThreatInfo info in this.m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.Values ) {
				
					if( null != info.m_RoleAttribute )
					{
						info.m_RoleAttribute.OnSomeOneDead( this.m_MonsterAttribute );
					}
				}
				if( this.m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey( threatInfo.m_RoleAttribute ) )
				{
					// Passes -1 to DecThreat for the head target, and only when that target is
					// still a key in the list.
					m_MonsterAttribute.m_ThreatList.DecThreat( threatInfo.m_RoleAttribute, -1 );
				}
				//恢复血量处理
				if(threatInfo.m_RoleAttribute.GetLifeState() == LifeState.LS_WaitDead && m_MonsterAttribute.HPCur != m_MonsterAttribute.m_HPMax)
				{
					m_MonsterAttribute.PositonReset();
				}
				return BehaveResult.Success;
			}catch(System.Exception ex)
			{
				// Any exception is logged and the method then returns Failure.
				Debug.LogWarning("+++++++++++++++"+ex);
			}
		}	
		return BehaveResult.Failure;
	}
	/// <summary>
	/// 是否执行据点行走
	/// </summary>
	/// <returns>
	/// The along the path action.
	/// </returns>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	public BehaveResult TickAlongThePathAction(Tree sender)
	{	
		if(this.m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
			return BehaveResult.Failure;
		
		if((bool)m_Locomotion)
		{
			m_Locomotion.CancelLookAtTarget();
			Vector3 pos = Vector3.zero;
			// Destination: on a straight path, m_TargetPos unless it is zero; otherwise the last
			// path point, replaced by m_TargetPosition when set. If none applies, pos stays
			// Vector3.zero.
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
		// Returns Success even without a locomotion component.
		return BehaveResult.Success;
	}
}
