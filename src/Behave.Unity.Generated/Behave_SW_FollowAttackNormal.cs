/*
 * Ticks a behaviour tree whose handlers are fixed stubs. Looking around always succeeds, while
 * target selection, attack and move-to-destination always fail. Unlike the other brains, AIUpdate
 * ticks the tree regardless of the monster's life state.
 */
using UnityEngine;  
using System.Collections;  
using Behave.Runtime;  
using Tree = Behave.Runtime.Tree;

// Generated Class  
public class Behave_SW_FollowAttackNormal : MonsterBrain, IAgent  
{  
		private Tree m_BehaviorTree;
		//--------------------------------------------------------------------  
		private IEnumerator Start()  
		{  
				this.m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.Behave_SW_FollowAttackNormal  
				                                                           , this);  
				
				// Loops every 1/Frequency seconds until play stops or the tree is null.
				while (Application.isPlaying  && null != this.m_BehaviorTree)
				{  
						yield return  new WaitForSeconds(1.0f / this.m_BehaviorTree.Frequency);
						this.AIUpdate();  
				}  
		}  
		
		//--------------------------------------------------------------------  
		public void AIUpdate()  
		{  
            this.m_BehaviorTree.Tick();  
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
			// Always selects the first ID, so at least one must be passed.
			return IDs[0];  
		}  
		
		//--------------------------------------------------------------------
		public BehaveResult TickLookAroundAction(Tree sender)  
		{  
			return BehaveResult.Success;  
		}  
		
		//--------------------------------------------------------------------  		
		public BehaveResult TickSelectATargetDecorator(Tree sender)  
		{  
			return BehaveResult.Failure;  
		}  
		
		//--------------------------------------------------------------------  
		public BehaveResult TickAttackTargetAction(Tree sender)  
		{  
			return BehaveResult.Failure;  
		}  
		
		//--------------------------------------------------------------------  
		public BehaveResult TickMoveToDestinationAction(Tree sender)  
		{  
			return BehaveResult.Failure;  
		}  
}  
