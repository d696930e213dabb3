/*
 * Runs a monster brain that adds players in view to its threat list, fires self-buff skills when
 * its health falls below two thresholds, and otherwise uses a default skill on its head threat or
 * chases it. The chase is limited by m_MaxFollowDis, measured from m_TargetPos. Once the monster
 * is beyond that distance, it lowers the threat on its target and walks its path instead. Every
 * action fails once the monster is not LS_Live.
 */
using UnityEngine;
using System.Collections;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class Behave_SW_HPAndFollowAttack : MonsterBrain, IAgent
{
		private Tree m_BehaviorTree;
		
		public RS_SkillBase skill;
		public RS_SkillBase ShieldSkill;
		public RS_SkillBase AngerSkill;

	/// <summary>
	/// HP thresholds are fractions of m_HPMax. For example, with a max of 1000, the shield is
	/// eligible at 900 HP or below and the anger skill at 200 or below.
	/// </summary>
	public float m_LowHP1 = 0.9f;
	public float m_LowHP2 = 0.2f;
	public float m_SkillDis = 15f;

		//--------------------------------------------------------------------
		private IEnumerator Start ()
		{
				this.m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree (BLBehaveMonsterBrain.TreeType.Behave_SW_HPAndFollowAttack
				                                                            , this);
				
				while (Application.isPlaying && null != this.m_BehaviorTree) {
						yield return new WaitForSeconds (1.0f / this.m_BehaviorTree.Frequency);
						this.AIUpdate ();
				}
		}
		
		//--------------------------------------------------------------------
		public void AIUpdate ()
		{
				if (m_MonsterAttribute.GetLifeState () == LifeState.LS_Live) {
						this.m_BehaviorTree.Tick ();
				}
		}
		
		//--------------------------------------------------------------------
		public BehaveResult Tick (Tree sender, bool init)
		{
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
				return IDs [0];
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickLookAroundAction (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				
		// Players are only scanned when m_ViewRange is positive; the HP-triggered skills below are
		// checked either way.
		if(m_ViewRange >0)
		{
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
						
						{
								float dify = role.transform.position.y - this.transform.position.y;
								
								if (dify > m_YViewRange || dify < -m_YViewRange) {
										continue;
								}
								
								if (Vector3.Distance (role.transform.position, this.transform.position) > m_ViewRange) {
										continue;
								}
								
								try
								{
									// The monster is added to a role's be-threat list only when
									// that list already has entries. It is added to its own threat
									// list only once per role.
									if (role.m_BeThreatList.m_ThreatInfoDic.Count > 0)
									{
										role.m_BeThreatList.AddThreat (m_MonsterAttribute, 1);
									}
									if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(role))
									{
										m_MonsterAttribute.m_ThreatList.AddThreat (role, 1);
									}
								}
								catch (System.Exception ex)
								{
									UnityEngine.Debug.LogWarning("+++++++++++++" + ex);
								}
						}
				}
			}



				// The shield is checked first, so at 150 of 1000 HP it fires in preference to the
				// anger skill. Anger fires only when the shield is missing, not ready, or not
				// marked to start.
				if (this.m_MonsterAttribute.HPCur <= m_LowHP1 * this.m_MonsterAttribute.m_HPMax && this.ShieldSkill != null && ShieldSkill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK && ShieldSkill.StartSkillMark) {
						ShieldSkill.FireDown (m_MonsterAttribute);
						return BehaveResult.Success;
				}
		if (this.m_MonsterAttribute.HPCur <= m_LowHP2 * this.m_MonsterAttribute.m_HPMax && this.AngerSkill != null && AngerSkill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK && AngerSkill.StartSkillMark) {
						AngerSkill.FireDown ();
						return BehaveResult.Success;
				}
				// A scan that adds threats but fires no skill still reports Failure.
				return BehaveResult.Failure;
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickFollowAndAttackTargetAction (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				
						// The || short-circuits, so following only happens when the default skill
						// did not fire.
						if (TickUseDefaultSkillAction (sender) == BehaveResult.Success
								|| TickFollowTargetAction (sender) == BehaveResult.Success) {
								return BehaveResult.Success;
						}
				
				return BehaveResult.Failure;
		}
		
		//--------------------------------------------------------------------
		public BehaveResult TickUseDefaultSkillAction (Tree sender)
		{
				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo ();
				RS_SkillBase skill = GetFBDefaultSkill ();


				if (skill == null) {
						return BehaveResult.Failure;
				}
		if (target != null && target.m_RoleAttribute != null) {
		float distance = Vector3.Distance (target.m_RoleAttribute.transform.position, this.m_MonsterAttribute.transform.position);
						// The skill fires only when the target is inside the skill's best
						// distance, and the monster turns to face it first.
						if (target.m_RoleAttribute != null && skill != null && skill.IsInBestDistance (distance)) {
								m_Locomotion.TurnLookAtTarget (target.m_RoleAttribute);
								
								skill.FireDown (target.m_RoleAttribute);
    							return BehaveResult.Success;
								
						}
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
				// The follow limit is measured from m_TargetPos, not from the target. For example,
				// with m_MaxFollowDis at 20, a monster 25 units away from m_TargetPos stops
				// chasing.
				float dis = Vector3.Distance(m_TargetPos, transform.position);
				if(dis <= m_MaxFollowDis)
				{
				        //follow
						m_Locomotion.FollowTarget(target.m_RoleAttribute);
				return BehaveResult.Success;
					}
				// Out of range, the monster lowers its head target's threat and walks its path,
				// and the action reports Failure.
				TickDecThreatAction(sender);
				TickAlongThePathAction(sender);
		}
		return BehaveResult.Failure;
		}

		public BehaveResult TickDecThreatAction(Tree sender)
		{
		 if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
		ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo ();

		if (target != null && null != target.m_RoleAttribute) {
				try
				{
				if (m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.Count > 0)
				{
				// The head target's threat is changed by -1, but only when the threat list is
				// non-empty. Success is returned only when that call completes without an
				// exception.
				m_MonsterAttribute.m_ThreatList.DecThreat(target.m_RoleAttribute, -1);
				return BehaveResult.Success;
				}
				}
				catch (System.Exception ex)
				{
					UnityEngine.Debug.LogWarning("+++++++++++++" + ex);
				}
		}
		return BehaveResult.Failure;

		}

		public BehaveResult TickAlongThePathAction(Tree sender)
		{

				if (m_MonsterAttribute.GetLifeState () != LifeState.LS_Live) {
						return BehaveResult.Failure;
				}
				
		if (this.m_Locomotion) {
				this.m_Locomotion.CancelLookAtTarget ();
				
				Vector3 toTarget = Vector3.zero;

				// With a straight path, the destination is m_TargetPos, and a zero vector is
				// treated as unset and leaves the destination at zero. Otherwise the last path
				// point is used, and m_TargetPosition overrides it when set.
				if(this.m_PathType == LinkedPointPathComponent.PathType.PT_Straight)
				{
						if (m_TargetPos != Vector3.zero)
						{
							toTarget = m_TargetPos;

						}
				}
				else
				{
				if (null != m_PointPath && m_PointPath.Points.Length > 0) {
						toTarget = m_PointPath.Points [this.m_PointPath.Points.Length - 1];
				}
			
				if (m_TargetPosition) {
						toTarget = m_TargetPosition.position;
				}
			}

				this.m_Locomotion.MoveTo (toTarget, m_PointPath, this.m_PathType);
		}
		
		// Reports Success even when there is no locomotion component to move.
		return BehaveResult.Success;
	
		}
}
