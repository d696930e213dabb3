/*
 * Drives a monster that chases and attacks the head of its threat list and otherwise walks toward
 * a randomised spot near its destination, attacking the camp crystal there. Start fixes that spot
 * once in tPos, then ticks the tree on a timer while the component stays enabled. Every action
 * first fails if the PvE game is over or the monster is dead. TickLookAroundAction fills the
 * threat lists. The attack and follow actions read the head threat, and a dead target hands
 * control to TickMoveToDestinationAction, which also triggers TickAttackCrystalAction.
 */
using UnityEngine;  
using System.Collections;  
using Behave.Runtime;  
using Tree = Behave.Runtime.Tree;

// Generated Class  
public class Behave_SW_FollowAttack : MonsterBrain, IAgent  
{  
		private Tree m_BehaviorTree;
        /// <summary>
        /// Assigned only after the tick loop in Start has ended.
        /// </summary>
        private RotateToTarget rotateTo;
	    /// <summary>
	    /// Destination computed once by SetTargetPos, then reused by the move and crystal-attack
	    /// actions.
	    /// </summary>
	    private  Vector3 tPos = Vector3.zero;
		
        //--------------------------------------------------------------------  
		private IEnumerator Start()  
		{  
				this.m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.Behave_SW_FollowAttack  
				                                                           , this);  
				
				// Runs before the first tick, so tPos is set before any move action reads it.
				SetTargetPos();
				// Unlike the other brains, disabling the component also ends the loop.
				while (Application.isPlaying  && null != this.m_BehaviorTree && enabled)
				{  
						yield return  new WaitForSeconds(1.0f / this.m_BehaviorTree.Frequency);
						this.AIUpdate();  
				}  

                rotateTo = this.GetComponent<RotateToTarget>();
		}  

        protected void SetTargetPos()
        {
            // This is a random direction on the XZ plane scaled to 9 units. For example, with a
            // destination of (10,0,5) and a direction of (0.6,0.8), tPos becomes (15.4,0,12.2),
            // keeping the destination's height.
            Vector2 targetpos = Random.insideUnitCircle.normalized * 9.0f;
		    Vector3 toTarget = Vector3.zero;
		    if (null != m_PointPath && m_PointPath.Points.Length > 0)
		    {
			    // The last path point is the default destination, and m_TargetPosition below
			    // overrides it when set.
			    toTarget = m_PointPath.Points[this.m_PointPath.Points.Length - 1];
		    }
						
		    if (m_TargetPosition)
		    {
			    toTarget = m_TargetPosition.position;
		    }

            tPos = new Vector3(toTarget.x + targetpos.x, toTarget.y, toTarget.z + targetpos.y);
        }
		
        //--------------------------------------------------------------------  
		public void AIUpdate()
		{  
            if (m_MonsterAttribute.GetLifeState() == LifeState.LS_Live)  
            {  
				this.m_BehaviorTree.Tick();  
            }  
		}  
		
		//--------------------------------------------------------------------  
		public BehaveResult Tick(Tree sender, bool init)  
		{  
            // Generic tick handler. It logs the active node as an action or decorator name and
            // returns Success.
            Debug.Log("Get ticked by unhandled " + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator ")  
				          + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString()  
			   : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString()));  

			return BehaveResult.Success;  
		}  
		
		//--------------------------------------------------------------------  
		public void Reset(Tree sender)  
		{  
			
		}  
		
		//--------------------------------------------------------------------  
		public int SelectTopPriority(Tree sender,params int[] IDs)  
		{  
			// Always picks the first candidate, so the tree must supply at least one ID.
			return IDs[0];  
		}  
		
		//--------------------------------------------------------------------
		public BehaveResult TickLookAroundAction(Tree sender)  
		{  
            // A finished PvE game stops this monster from acquiring any new threats.
            if (warGUIcentre.Instance.pveGameOver)
            {
                return BehaveResult.Failure;
			}
            if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)  
            {  
				return BehaveResult.Failure;  
            }  

			RoleAttributeBase[] roleAttributeArray = SpawnPlayerInGroup.Instance.GetRoleAttributes();  
	  
			if (roleAttributeArray == null)  
			{  
				return BehaveResult.Failure;
			}  
	  
			foreach(RoleAttributeBase role in roleAttributeArray)  
			{  
				if(null == role)  
				{  
					continue;
				}  
	
				if(role.GetLifeState() != LifeState.LS_Live)  
				{  
					continue;
				}  
	
				if(role.m_RoleSneak)  
				{  
					continue;
				}  
	
				// Threat is only added when m_DoNotAttackTargetMaxNum is positive and the role has
				// fewer threats than that cap. A zero or negative cap adds nothing; for example,
				// with a cap of 2, a role with 1 threat is eligible.
				if (m_DoNotAttackTargetMaxNum > 0 &&  
		    role.m_BeThreatList.GetThreatNum() < m_DoNotAttackTargetMaxNum)  
				{  
					float dify = role.transform.position.y - this.transform.position.y;  
		
					if (dify > m_YViewRange || dify < -m_YViewRange)  
					{  
						continue;
					}  
		
					if(Vector3.Distance(role.transform.position, this.transform.position) > m_ViewRange)  
					{  
						continue;
					}  
		
                    // The ContainsKey guards add each pairing only once, however many times the
                    // monster looks around. Any exception is logged as a warning, and the scan
                    // moves on to the next role.
                    try
                    {
                        if (!role.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                        {
                            role.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);
                        }
                        if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(role))
                        {
                            m_MonsterAttribute.m_ThreatList.AddThreat(role, 1);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogWarning("+++++++++++++" + ex);
                    }

				}  
			}  

			return BehaveResult.Success;  
		}  
		
		//--------------------------------------------------------------------  		
		public BehaveResult TickSelectATargetDecorator(Tree sender)  
		{  
            if (warGUIcentre.Instance.pveGameOver)
            {
                return BehaveResult.Failure;
			}
            if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)  
            {  
				return BehaveResult.Failure;  
            }  

			if (m_MonsterAttribute)  
			{  
				ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();  
		
				// Returns on the first pass, so this acts as a non-null check of the head threat.
				while(threatInfo != null)  
				{  
					return BehaveResult.Success;
				}  
			}  

			return BehaveResult.Failure;  
		}  
		
		//--------------------------------------------------------------------  
		public BehaveResult TickFollowAndAttackTargetAction(Tree sender)  
		{  
            if (warGUIcentre.Instance.pveGameOver)
            {
                return BehaveResult.Failure;
			}
            if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)  
            {  
				return BehaveResult.Failure;  
            }  

            // The attack needs a selected target. Following is tried whenever that fails,
            // including when no target was selected, and TickFollowTargetAction does its own null
            // check.
            if ((TickSelectATargetDecorator(sender) == BehaveResult.Success) &&
				(TickAttackTargetAction(sender) == BehaveResult.Success))
			{  
				return BehaveResult.Success;  
			}  
			else if (TickFollowTargetAction(sender) == BehaveResult.Success)  
			{  
				return BehaveResult.Success;  
			}  

			return BehaveResult.Failure;  
		}  
		
		//--------------------------------------------------------------------  
		public BehaveResult TickAttackTargetAction(Tree sender)  
		{  
            if (warGUIcentre.Instance.pveGameOver)
            {
                return BehaveResult.Failure;
			}
            if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)  
            {  
				return BehaveResult.Failure;  
            }  

			ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();  
			RS_SkillBase skill = GetAttackSkill(target.m_RoleAttribute);  

			// The skill fires as soon as one exists for the target. Afterwards ResetCheckNoMove is
			// called, just as it is after the crystal attack.
			if (target.m_RoleAttribute != null && skill != null)  
			{  
				this.m_Locomotion.TurnLookAtTarget(target.m_RoleAttribute);  

				skill.FireDown(target.m_RoleAttribute);  
				ResetCheckNoMove();
				return BehaveResult.Success;  
			}  


			return BehaveResult.Failure;  
		}  
		
		//--------------------------------------------------------------------  
		public BehaveResult TickFollowTargetAction(Tree sender)  
		{  
            if (warGUIcentre.Instance.pveGameOver)
            {
                return BehaveResult.Failure;
			}
            if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)  
            {  
				return BehaveResult.Failure;  
            }  
			ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();  

			if (target != null && null != target.m_RoleAttribute)  
			{  
				// If the head target is dead, the monster falls back to walking to tPos, but still
				// reports Failure.
				if (target.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)  
				{  
					TickMoveToDestinationAction(sender);  
					return BehaveResult.Failure;  
				}  
				//follow  
				this.m_Locomotion.TurnLookAtTarget(target.m_RoleAttribute);  
				this.m_Locomotion.FollowTarget(target.m_RoleAttribute);  

				return BehaveResult.Success;  
			}  

			return BehaveResult.Failure;  
		}  
		
		//--------------------------------------------------------------------  
		public BehaveResult TickMoveToDestinationAction(Tree sender)  
		{  
            if (warGUIcentre.Instance.pveGameOver)
            {
                return BehaveResult.Failure;
			}
            if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)  
            {  
				return BehaveResult.Failure;  
            }  

			if (null == m_TargetPosition && null == m_PointPath)  
			{  
				return BehaveResult.Failure;  
			}  
	
            if (this.m_Locomotion)  
            {  
                // Once the monster has arrived, it keeps moving to tPos without the point path.
                // Before that, the path is passed along.
                if (this.m_Locomotion.IsArrived)
                {
                    this.m_Locomotion.MoveTo(tPos, null, this.m_PathType);
                }
                else
                {
                    this.m_Locomotion.MoveTo(tPos, this.m_PointPath, this.m_PathType);
                }
				// The crystal attack is attempted on every move tick, and its result is ignored.
				TickAttackCrystalAction(sender);
            }  
	  
			// Reports Success even when there is no locomotion component.
			return BehaveResult.Success;  
		}

		//--------------------------------------------------------------------  
		public BehaveResult TickAttackCrystalAction(Tree sender)
		{  
            if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)  
            {  
				return BehaveResult.Failure;  
            }  

            if (warGUIcentre.Instance.pveGameOver)
            {
                return BehaveResult.Failure;
			}
			if (null == m_TargetPosition)
			{
				return BehaveResult.Failure;
			}
			// The crystal is looked up on the destination transform. The skill is chosen against
			// it and tPos, and it fires even if no crystal component is found; only the turn is
			// skipped.
			RoleAttributeBase target = m_TargetPosition.GetComponent<CampCrystalAttribute>();  
			RS_SkillBase skill = SelectSkill(target, tPos); 

			if (skill != null)  
			{  
				if (target != null)  
				{  
					this.m_Locomotion.TurnLookAtTarget(target);  
				}  

				skill.FireDown(target);  
				ResetCheckNoMove();
				return BehaveResult.Success;  
			}  

			return BehaveResult.Failure;  
		}  
}  
