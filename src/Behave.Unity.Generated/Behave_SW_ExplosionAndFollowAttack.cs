/*
 * Runs a monster's behaviour tree that hunts visible players and, once one is close enough for its
 * attack skill, triggers the monster's own empty-HP handling instead of firing the skill. Start
 * builds the tree and ticks it on a timer for as long as the monster is alive.
 * TickLookAroundAction fills the shared threat lists. TickSelectATargetDecorator,
 * TickAttackTargetAction and TickFollowTargetAction all read the head of the monster's threat
 * list. Each action fails straight away once the monster's life state is no longer LS_Live.
 */
using UnityEngine;
using System.Collections;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class Behave_SW_ExplosionAndFollowAttack : MonsterBrain, IAgent
{
		private Tree m_BehaviorTree;
		
		//--------------------------------------------------------------------
		private IEnumerator Start ()
		{
				// The tree is built once and given this agent, so it calls back into the Tick…
				// methods below.
				this.m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree (BLBehaveMonsterBrain.TreeType.Behave_SW_ExplosionAndFollowAttack
		                                                                        , this);
				
				while (Application.isPlaying && null != this.m_BehaviorTree) {
						// The tick interval is the reciprocal of the tree's Frequency; for
						// example, a Frequency of 4 ticks every 0.25 seconds. The loop ends when
						// play stops or the tree reference is null.
						yield return new WaitForSeconds (1.0f / this.m_BehaviorTree.Frequency);
						this.AIUpdate ();
				}
		}
		
		//--------------------------------------------------------------------
		public void AIUpdate ()
		{
				// Dead monsters keep the coroutine running but stop ticking the tree.
				if (m_MonsterAttribute.GetLifeState () == LifeState.LS_Live) {
						this.m_BehaviorTree.Tick ();
				}
		}
		
		//--------------------------------------------------------------------
		public BehaveResult Tick (Tree sender, bool init)
		{
				// Generic tick handler. It logs the active node ID, naming it from ActionType when
				// IsAction says it is an action and from DecoratorType otherwise. It then reports
				// Success so the tree carries on.
				Debug.Log ("Get ticked by unhandled " + (BLBehaveMonsterBrain.IsAction (sender.ActiveID) ? "action " : "decorator ")
						+ (BLBehaveMonsterBrain.IsAction (sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString ()
				   : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString ()));
				
				return BehaveResult.Success;
		}
		
		//--------------------------------------------------------------------
		public void Reset (Tree sender)
		{
				
		}
		
		//--------------------------------------------------------------------
		public int SelectTopPriority (Tree sender, params int[] IDs)
		{
				// Always picks the first candidate, so the tree must pass at least one ID.
				return IDs [0];
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickLookAroundAction (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				
				RoleAttributeBase[] roleAttributeArray = SpawnPlayerInGroup.Instance.GetRoleAttributes ();
				
				if (roleAttributeArray == null) {
						return BehaveResult.Failure;
				}
				
				foreach (RoleAttributeBase role in roleAttributeArray) {
						if (null == role) {
								continue;
						}
						
						if (role.GetLifeState () != LifeState.LS_Live) {
								continue;
						}
						
						if (role.m_RoleSneak) {
								continue;
						}
						
						// A negative m_DoNotAttackTargetMaxNum removes the cap. Otherwise a role
						// is only considered while fewer monsters threaten it; for example, with a
						// cap of 3, a role with 2 threats passes and one with 3 is skipped.
						if (m_DoNotAttackTargetMaxNum < 0 ||
			    role.m_BeThreatList.GetThreatNum () < m_DoNotAttackTargetMaxNum) {
								float dify = role.transform.position.y - this.transform.position.y;
					
								// Roles outside a vertical band of ±m_YViewRange are ignored; for
								// example, with a range of 2, a role 3 units above is skipped.
								if (dify > m_YViewRange || dify < -m_YViewRange) {
										continue;
								}
					
								if (Vector3.Distance (role.transform.position, this.transform.position) > m_ViewRange) {
										continue;
								}
					
								// The threat is recorded in both directions, on the role's
								// be-threat list and on the monster's threat list, each with a
								// value of 1.
								role.m_BeThreatList.AddThreat (m_MonsterAttribute, 1);
								
								m_MonsterAttribute.m_ThreatList.AddThreat (role, 1);
						}
				}
				return BehaveResult.Success;
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickSelectATargetDecorator (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				
				if (m_MonsterAttribute) {
						ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo ();
						
						// The body returns on its first pass, so this loop acts as a single
						// non-null check on the head threat.
						while (threatInfo != null) {
								return BehaveResult.Success;
						}
				}
				
				return BehaveResult.Failure;
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickFollowAndAttackTargetAction (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				
				// Attacking is only tried once a target exists, and following is only the fallback
				// when the attack does not fire.
				if (TickSelectATargetDecorator (sender) == BehaveResult.Success) {
						if (TickAttackTargetAction (sender) == BehaveResult.Success) {
								return BehaveResult.Success;
						}
						
						if (TickFollowTargetAction (sender) == BehaveResult.Success) {
								return BehaveResult.Success;
						}
				}
				
				return BehaveResult.Failure;
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickAttackTargetAction (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				
				ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo ();
				if (target == null || target.m_RoleAttribute == null) {
						return BehaveResult.Failure;
				}
				// The skill is chosen for this specific target, and the distance is then checked
				// against that skill's best range.
				RS_SkillBase skill = GetAttackSkill (target.m_RoleAttribute);
				
				float distance = Vector3.Distance (target.m_RoleAttribute.transform.position, this.m_MonsterAttribute.transform.position);
				
				if (target.m_RoleAttribute != null && skill != null && skill.IsInBestDistance (distance)) {
						this.m_Locomotion.TurnLookAtTarget (target.m_RoleAttribute);
						
						// On reaching best range, the monster faces the target and runs its own
						// OnHPEmpty handler rather than firing the skill.
						m_MonsterAttribute.OnHPEmpty (m_MonsterAttribute);
						return BehaveResult.Success;
				}
				
				return BehaveResult.Failure;
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickFollowTargetAction (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo ();
				
				if (target != null && null != target.m_RoleAttribute) {
						//follow
						m_Locomotion.FollowTarget (target.m_RoleAttribute);
				
						return BehaveResult.Success;
				}
				
				return BehaveResult.Failure;
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickMoveToDestinationAction (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				
				// Fails when there is neither a target transform nor a point path to head for.
				if (null == m_TargetPosition && null == m_PointPath) {
						return BehaveResult.Failure;
				}
		
				if (this.m_Locomotion) {
						// Clears any look-at target left from attacking before the move starts.
						this.m_Locomotion.CancelLookAtTarget ();

						Vector3 toTarget = Vector3.zero;
						if (null != m_PointPath && m_PointPath.Points.Length > 0) {
								toTarget = m_PointPath.Points [this.m_PointPath.Points.Length - 1];
						}
						
						// The destination is the path's last point, but a set m_TargetPosition
						// takes precedence.
						if (m_TargetPosition) {
								toTarget = m_TargetPosition.position;
						}
						
						this.m_Locomotion.MoveTo (toTarget, m_PointPath, this.m_PathType);
				}
				
				return BehaveResult.Success;
		}
}
