/*
 * Runs a monster through a behavior tree. A coroutine builds the tree and ticks it at the tree's
 * frequency, but only while the monster's life state is live. The tree calls back into the named
 * Tick methods for its actions and decorators. One action looks through the monster's group for a
 * wounded member and fires a skill at it, and another sends the monster to a target position or to
 * the end of its point path. Each named handler checks life state first and returns Failure for a
 * monster that is not live.
 */
using System.Collections;
using System.Collections.Generic;
using Behave.Runtime;
using UnityEngine;

public class Behave_SW_HealthAndRun : MonsterBrain, Behave.Runtime.IAgent
{
	private Behave.Runtime.Tree m_BehaviorTree = null;
	
    private IEnumerator Start()
    {
       m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.MonsterAttackWithGroupCaptain, this);
       while (Application.isPlaying && m_BehaviorTree != null)
       {         
           // Waits 1/Frequency seconds between ticks, so a Frequency of 4 gives one tick every
           // 0.25 seconds.
           yield return new WaitForSeconds(1f / m_BehaviorTree.Frequency);
           AIUpdate();
       }
    }
	
	public void AIUpdate()
	{
        if (m_MonsterAttribute.GetLifeState() == LifeState.LS_Live)
        {
            m_BehaviorTree.Tick();
        }
        return;
	}
	
	public Behave.Runtime.BehaveResult Tick(Behave.Runtime.Tree sender, bool init)
	{
		// Fallback for any action or decorator that has no handler of its own: it logs the ID's
		// enum name and returns Success so the tree keeps running.
		Debug.Log(string.Concat("Get ticked by unhandled ", (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator "), (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString() : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString())));
		return Behave.Runtime.BehaveResult.Success;
	}
	
	public void Reset(Behave.Runtime.Tree sender)
	{
		return;
	}
	
	public int SelectTopPriority(Behave.Runtime.Tree sender, params int[] IDs)
	{
		// Always picks the first candidate ID, so an empty array would throw.
		return IDs[0];
	}

    public Behave.Runtime.BehaveResult TickCheckUseHealthSkillAction(Behave.Runtime.Tree sender) 
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        RS_SkillBase fireSkill = null;
        RoleAttributeBase tRole = null;
        // Gets the members that share this monster's role group ID from the first MonsterSpawn
        // instance, as an array.
        RoleAttributeBase[] monorAtts = MonsterSpawn.Instances[0].GetMonsterAttributeListWithMonsterGroup(m_MonsterAttribute.GetRoleGroupID()).ToArray(typeof(RoleAttributeBase)) as RoleAttributeBase[];

        if (monorAtts == null)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        if (monorAtts != null)
        {
            foreach (RoleAttributeBase stRole in monorAtts)
            {
                // Skips members within 5 HP of their maximum: with a max of 100, a current HP of
                // 96 is skipped and 94 is considered.
                if (stRole.HPCur >= stRole.m_HPMax - 5)
                {
                    continue;
                }

                // The first wounded member that gets a non-null skill is chosen, and the loop
                // stops there.
                fireSkill = GetAttackSkill(stRole);

                if (fireSkill != null)
                {
                    tRole = stRole;
                    break;
                }
            }
        }

        if (tRole != null && fireSkill != null)
        {
            // 朝向目标
            m_Locomotion.TurnLookAtTarget(tRole);

            // 释放技能
            fireSkill.FireDown(tRole);

            // 重置is no move的计时器
            ResetCheckNoMove();

            return Behave.Runtime.BehaveResult.Success;
        }

        return Behave.Runtime.BehaveResult.Failure;
    }

	public Behave.Runtime.BehaveResult TickMoveToTargetAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        if (null == m_TargetPosition && null == m_PointPath)
        {
            Debug.LogWarning("There was no PointPath for the Monster ." + gameObject.name);
            return Behave.Runtime.BehaveResult.Failure;
        }

		if (m_Locomotion)
		{			
			// 使用locomotion进行寻路
			m_Locomotion.CancelLookAtTarget();

			Vector3 tPoint = Vector3.zero;

			if (m_PointPath != null && m_PointPath.Points.Length > 0)
			{
				// The default destination is the path's final point; it stays Vector3.zero when
				// there is no path or the path is empty.
				tPoint = m_PointPath.Points[m_PointPath.Points.Length - 1];
			}
			
			// 如果设置该转移点,则转移点优先
			if (m_TargetPosition)
			{
				tPoint = m_TargetPosition.position;
			}
			
			m_Locomotion.MoveTo(tPoint, m_PointPath, m_PathType);
		   
		}
		

       // Returns Success even without m_Locomotion, in which case no move is issued.
       return Behave.Runtime.BehaveResult.Success;
    }
	
	public Behave.Runtime.BehaveResult TickGetAPathTargetDecorator(Behave.Runtime.Tree sender)
	{
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        // Only checks life state, so this decorator succeeds for any live monster.
        return Behave.Runtime.BehaveResult.Success;
	}
}
