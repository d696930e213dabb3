/*
 * Runs a monster on a patrol-once behaviour tree. Start builds the tree, fixes one destination on
 * a circle of radius 9 around the end of the monster's path or its transfer point, then ticks the
 * tree at the tree's own frequency. The tree calls back into the handlers below. The move action
 * heads for that destination and tries a crystal-aimed skill on every tick. A separate action
 * fires at the first live, non-sneaking player for whom GetAttackSkill returns a skill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Behave.Runtime;

public class Behave_SW_HitAndRun : MonsterBrain, Behave.Runtime.IAgent
{
	private Behave.Runtime.Tree m_BehaviorTree = null;
	/// <summary>
	/// Only assigned in SetTargetPos, which Start calls once before the first tick; both the move
	/// action and crystal skill selection read it.
	/// </summary>
	private Vector3 tPos = Vector3.zero;
    private IEnumerator Start()
    {
       m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.MonsterPatrolOnce, this);

	   SetTargetPos();

       while (Application.isPlaying && m_BehaviorTree != null)
       {         
           // The interval is the reciprocal of the tree's Frequency: a Frequency of 5 gives one
           // AIUpdate every 0.2 s.
           yield return new WaitForSeconds(1f / m_BehaviorTree.Frequency);
           AIUpdate();
       }
    }
	
    protected void SetTargetPos()
    {
		// normalized turns the random point into a unit direction, so the offset lies on the
		// circle of radius 9 rather than inside it; for example (0.6, 0.8) becomes (5.4, 7.2).
		Vector2 pos = UnityEngine.Random.insideUnitCircle.normalized * 9;
		Vector3 tPoint = Vector3.zero;
		
		if (m_PointPath != null && m_PointPath.Points.Length > 0)
		{
			tPoint = m_PointPath.Points[m_PointPath.Points.Length - 1];
		}
		
		// 如果设置该转移点,则转移点优先
		if (m_TargetPosition)
		{
			tPoint = m_TargetPosition.position;
		}
		
		// Circle x and y map to world x and z, and height comes from the centre. Centre (10, 2,
		// 20) with offset (5.4, 7.2) gives (15.4, 2, 27.2). With no path and no transfer point the
		// centre is the world origin.
		tPos = new Vector3(tPoint.x + pos.x, tPoint.y, tPoint.z + pos.y);
    }
	
	public void AIUpdate()
	{
        if (m_MonsterAttribute.GetLifeState() == LifeState.LS_Live)
        {
            m_BehaviorTree.Tick();
        }
        return;
	}
	
	/// <summary>
	/// Fallback for tree nodes without a dedicated handler. It logs the node ID as an action or
	/// decorator name and reports Success so the tree carries on.
	/// </summary>
	public Behave.Runtime.BehaveResult Tick(Behave.Runtime.Tree sender, bool init)
	{
		Debug.Log(string.Concat("Get ticked by unhandled ", (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator "), (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString() : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString())));
		return Behave.Runtime.BehaveResult.Success;
	}
	
	public void Reset(Behave.Runtime.Tree sender)
	{
		return;
	}
	
	/// <summary>
	/// Returns the first ID given, so priority follows only the order in which the tree passes the
	/// IDs.
	/// </summary>
	public int SelectTopPriority(Behave.Runtime.Tree sender, params int[] IDs)
	{
		return IDs[0];
	}

    /// <summary>
    /// Scans roles in array order and stops at the first usable one, then turns toward it and
    /// fires. Failure when the monster is dead, the role list is null, or no role qualifies.
    /// </summary>
    public Behave.Runtime.BehaveResult TickCheckAttackPlayerAction(Behave.Runtime.Tree sender) 
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        RS_SkillBase fireSkill = null;
        RoleAttributeBase tRole = null;
        RoleAttributeBase[] roles = SpawnPlayerInGroup.Instance.GetRoleAttributes();

        if (roles == null)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        if (roles != null)
        {
            foreach (RoleAttributeBase stRole in roles)
            {
                // 是否存活
                if (stRole.GetLifeState() != LifeState.LS_Live)
                {
                    continue;
                }

                // 是否隐身
                if (stRole.m_RoleSneak)
                {
                    continue;
                }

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

            return Behave.Runtime.BehaveResult.Success;
        }

        return Behave.Runtime.BehaveResult.Failure;
    }

	/// <summary>
	/// Needs a transfer point or a path. Once locomotion reports arrival, the move is reissued
	/// without the path, going straight to tPos. Success is returned even when no locomotion is
	/// attached.
	/// </summary>
	public Behave.Runtime.BehaveResult TickMoveToTargetAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        if (null == m_TargetPosition && null == m_PointPath)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

		if (m_Locomotion)
		{
			if (m_Locomotion.IsArrived)
			{
				m_Locomotion.MoveTo(tPos, null, m_PathType);
			}
			else
			{
				m_Locomotion.MoveTo(tPos, m_PointPath, m_PathType);
			}
			
			// The crystal attack's result is discarded, so a failed attack does not fail the move.
			TickAttackCrystalAction(sender);
		   
		}

       return Behave.Runtime.BehaveResult.Success;
    }
	
	public Behave.Runtime.BehaveResult TickGetAPathTargetDecorator(Behave.Runtime.Tree sender)
	{
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        return Behave.Runtime.BehaveResult.Success;
	}

    public Behave.Runtime.BehaveResult TickAttackCrystalAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        if (warGUIcentre.Instance.pveGameOver)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        // The crystal on the transfer point, if any, is the target. When there is none,
        // SelectSkill still gets tPos and a chosen skill fires with a null target. Firing resets
        // the no-move timer.
        RoleAttributeBase tRole = m_TargetPosition ? m_TargetPosition.GetComponent<CampCrystalAttribute>() : null;
		
        RS_SkillBase tSkillToFire = SelectSkill(tRole, tPos);

		if (tSkillToFire != null)
		{
            if (tRole != null)
            {
                // 朝向目标
                m_Locomotion.TurnLookAtTarget(tRole);
            }
			// 释放技能
			tSkillToFire.FireDown(tRole);
			
			// 重置is no move的计时器
			ResetCheckNoMove();
            
			return Behave.Runtime.BehaveResult.Success;
		}
		
        return Behave.Runtime.BehaveResult.Failure;
    }
}
