/*
 * Drives a monster through a Behave behaviour tree that Start creates and ticks at the tree's
 * Frequency, skipping ticks while the monster is dead. The Tick...Action methods act on the head
 * of m_MonsterAttribute.m_ThreatList. TickLookAroundAction fills that list from fighting group
 * members and nearby visible players, and at low HP fires HelpSkill on a nearby ally.
 * TickFollowAndAttackTargetAction tries the attack skill, then the default skill, then following.
 * A target that is dead, or a monster that is too far from m_TargetPos, leads to lost threat and a
 * return to the monster's path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Behave.Runtime;
using UnityEngine;

public class Behave_SW_HelpSkillAndFollowAttack : MonsterBrain, Behave.Runtime.IAgent
{
	private Behave.Runtime.Tree m_BehaviorTree = null;
    public RS_SkillBase skill;
    public RS_SkillBase HelpSkill;
    /// <summary>
    /// Fraction of max HP at or below which TickLookAroundAction tries HelpSkill. With 0.3 and 1000
    /// max HP, that means 300 or less.
    /// </summary>
    public float m_LowHpPer = 0.3f;
	
    private IEnumerator Start()
    {
       m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.HelpSkillAndFollowAttack, this);
       while (Application.isPlaying && m_BehaviorTree != null)
       {         
           // Waits 1/Frequency seconds between ticks, so a frequency of 4 gives 0.25 seconds. The
           // loop ends when the tree is null or play stops.
           yield return new WaitForSeconds(1f / m_BehaviorTree.Frequency);
           AIUpdate();
       }
    }
	
	public void AIUpdate()
	{
        // A dead monster keeps the loop running but skips the tree tick.
        if (m_MonsterAttribute.GetLifeState() == LifeState.LS_Live)
        {
            m_BehaviorTree.Tick();
        }
        return;
	}
	
	public Behave.Runtime.BehaveResult Tick(Behave.Runtime.Tree sender, bool init)
	{
		// Fallback for tree nodes that have no handler. It logs the node's action or decorator
		// name and reports success.
		Debug.Log(string.Concat("Get ticked by unhandled ", (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator "), (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString() : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString())));
		return Behave.Runtime.BehaveResult.Success;
	}
	
	public void Reset(Behave.Runtime.Tree sender)
	{
		return;
	}
	
	public int SelectTopPriority(Behave.Runtime.Tree sender, params int[] IDs)
	{
		// Always picks the first candidate ID.
		return IDs[0];
	}
	
	public Behave.Runtime.BehaveResult TickLookAroundAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        // Phase one joins the fights of same-group monsters within m_FightRange, but only while
        // this monster has no threat of its own.
        if (m_FightRange > 0)
        {
            ArrayList tList = MonsterSpawn.Instances[0].GetMonsterAttributeListWithMonsterGroup(m_MonsterAttribute.m_Player.m_GroupID);
            if (tList == null)
            {
                return Behave.Runtime.BehaveResult.Failure;
            }

            foreach (MonsterAttribute tAttribute in tList)
            {
                if (tAttribute == null)
                {
                    continue;
                }

                if (Vector3.Distance(tAttribute.transform.position, transform.position) > m_FightRange)
                {
                    continue;
                }

                //如果附近友方怪物正在战斗，我方怪物发现了在自己的警戒范围内的敌人，那么我方怪物就和被发现的怪物一起跟这个敌人战斗
                if (tAttribute.m_ThreatList.GetThreatNum() > 0 && m_MonsterAttribute.m_ThreatList.GetThreatNum() <= 0)
                {
                    RoleAttributeBase tTarget = tAttribute.m_ThreatList.GetHeadThreatInfo().m_RoleAttribute;
                    if (tTarget == null)
                    {
                        // A head threat with no role ends the whole scan with failure, which skips
                        // the player scan and the help-skill check below.
                        return Behave.Runtime.BehaveResult.Failure;
                    }

                    if (tTarget.GetLifeState() != LifeState.LS_Live)
                    {
                        continue;
                    }

                    if (tTarget.m_RoleSneak)
                    {
                        continue;
                    }
                    try
                    {
                        // Threat is recorded in both directions, each only when it is absent, so
                        // repeated scans add no duplicates.
                        if (!tTarget.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                        {
                            tTarget.m_BeThreatList.AddThreat(m_MonsterAttribute);
                        }
                        if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(tTarget))
                        {
                            m_MonsterAttribute.m_ThreatList.AddThreat(tTarget);
                        }
                    }catch(System.Exception ex){
                        UnityEngine.Debug.LogWarning("+++++++++++++" + ex);
                    }
                }
            }
        }
        //++++++++自动战斗解析附近玩家-----------
        if (m_ViewRange > 0)
        {
            // Phase two adds players that are alive, not sneaking, within m_ViewRange, and within
            // m_YViewRange vertically.
            RoleAttributeBase[] roles = SpawnPlayerInGroup.Instance.GetRoleAttributes();

            if (roles == null)
            {
                return Behave.Runtime.BehaveResult.Failure;
            }
            foreach (RoleAttributeBase stRole in roles)
            {
                if (stRole == null)
                {
                    continue;
                }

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

                //判断Y轴误差距离
                float hightDistance = stRole.transform.position.y - transform.position.y;
                // Vertical band check. With m_YViewRange 3, a player 4 units above or below is
                // skipped even when close on the ground plane.
                if (hightDistance > m_YViewRange
                    || hightDistance < -m_YViewRange)
                {
                    continue;
                }

                // 是否超出距离
                if (Vector3.Distance(stRole.transform.position, transform.position) > m_ViewRange)
                {
                    continue;
                }

                try
                {
                    // The monster adds itself to a player's be-threat list only when that list
                    // already has entries. It adds the player to its own list whenever the player
                    // is missing from it.
                    if (stRole.m_BeThreatList.m_ThreatInfoDic.Count > 0)
                    {
                        stRole.m_BeThreatList.AddThreat(m_MonsterAttribute);
                    }
                    if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(stRole))
                    {
                        m_MonsterAttribute.m_ThreatList.AddThreat(stRole);
                    }
                }
                catch (System.Exception ex)
                {
                    UnityEngine.Debug.LogWarning("+++++++++++++" + ex);
                }
            }
        }

        // Phase three, at low HP with HelpSkill ready, calls the first group member within
        // m_HelpRange to help against the head target and fires HelpSkill on it. This is the only
        // path that returns Success.
        if (m_MonsterAttribute.HPCur <= m_LowHpPer * m_MonsterAttribute.m_HPMax
            && HelpSkill != null && (int)HelpSkill.CheckCanUseSkill() == (int)GameEnum.SkillReturn.SR_OK)
        {
            ThreatInfo tThread = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
            RoleAttributeBase[] monorAtts = MonsterSpawn.Instances[0].GetMonsterAttributeListWithMonsterGroup(m_MonsterAttribute.GetRoleGroupID()).ToArray(typeof(RoleAttributeBase)) as RoleAttributeBase[];

            if (monorAtts != null && tThread!=null && tThread.m_RoleAttribute != null)
            {
                if (tThread.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
                {
                    return Behave.Runtime.BehaveResult.Failure;
                }
                foreach (RoleAttributeBase stRole in monorAtts)
                {
                    float distance = Vector3.Distance(stRole.transform.position, transform.position);
                    if (distance <= m_HelpRange)
                    {
                        (stRole as MonsterAttribute).CallForHelp(stRole, tThread.m_RoleAttribute);

                        HelpSkill.FireDown(stRole);
                        return Behave.Runtime.BehaveResult.Success;
                    }
                }
            }
        }
        //------------------自动战斗解析附近玩家 ^ ^

        return Behave.Runtime.BehaveResult.Failure;
    }

    public Behave.Runtime.BehaveResult TickFollowAndAttackTargetAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        // Tries the attack skill, then the default skill, then following, and stops at the first
        // success. With no head threat it fails at once.
        if (TickSelectATargetDecorator(sender) == Behave.Runtime.BehaveResult.Success)
        {
            if (TickAttackTargetAction(sender) == Behave.Runtime.BehaveResult.Success)
            { 
                // 如果攻击
                return Behave.Runtime.BehaveResult.Success;
            }
            else if (TickUseDefaultSkillAction(sender) == Behave.Runtime.BehaveResult.Success)
            {
                // 如果使用普通攻击
                return Behave.Runtime.BehaveResult.Success;
            }
            else if (TickFollowTargetAction(sender) == Behave.Runtime.BehaveResult.Success)
            { 
                // 如果追踪
                return Behave.Runtime.BehaveResult.Success;
            }
        }

        return Behave.Runtime.BehaveResult.Failure;
    }

    public Behave.Runtime.BehaveResult TickSelectATargetDecorator(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        if (m_MonsterAttribute)
        {
            ThreatInfo tThread = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();

            // The loop body returns on its first pass, so this is a plain test that succeeds
            // exactly when a head threat exists.
            while (tThread != null)
            {
                return Behave.Runtime.BehaveResult.Success;
            }
        }

        return Behave.Runtime.BehaveResult.Failure;
    }

    public Behave.Runtime.BehaveResult TickAttackTargetAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        ThreatInfo tThread = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        // Picks the attack skill afresh on each call, storing it in the public skill field. It
        // fires only when the target distance suits the skill, turning to the target first, and
        // otherwise fails so the next option is tried.
        if (tThread != null && tThread.m_RoleAttribute != null)
        {
            if (tThread.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            {
                return Behave.Runtime.BehaveResult.Failure;
            }

            //判断目标对象是否在锁定范围
            float tDistance = Vector3.Distance(tThread.m_RoleAttribute.transform.position, transform.position);

            //选择合适的攻击技能
            skill = GetFBAttackSkill();

            //攻击
            if (skill != null && skill.IsInBestDistance(tDistance))
            {
                // 朝向目标
                m_Locomotion.TurnLookAtTarget(tThread.m_RoleAttribute);

                // 释放技能
                skill.FireDown(tThread.m_RoleAttribute);

                return Behave.Runtime.BehaveResult.Success;
            }
        }
        
        return Behave.Runtime.BehaveResult.Failure;
    }

    public Behave.Runtime.BehaveResult TickUseDefaultSkillAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        ThreatInfo tThread = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        RS_SkillBase fireSkill = GetFBDefaultSkill();

        if (fireSkill == null)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        if (tThread != null && tThread.m_RoleAttribute != null)
        {
            // 如果目标不可攻击,返回失败
            if (tThread.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            {
                return Behave.Runtime.BehaveResult.Failure;
            }

            // 判断距离
            float distance = Vector3.Distance(tThread.m_RoleAttribute.transform.position, m_MonsterAttribute.transform.position);

            // The monster turns toward any target within m_MaxFollowDis, even when the default
            // skill is out of its best distance and the action fails.
            if (distance <= m_MaxFollowDis && fireSkill != null)
            {
                // 朝向目标
                m_Locomotion.TurnLookAtTarget(tThread.m_RoleAttribute);

                if (fireSkill.IsInBestDistance(distance))
                {
                    // 释放技能
                    fireSkill.FireDown(tThread.m_RoleAttribute);

                    return Behave.Runtime.BehaveResult.Success;
                }
            }
        }
        
        return Behave.Runtime.BehaveResult.Failure;
    }

    public Behave.Runtime.BehaveResult TickFollowTargetAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        ThreatInfo tThread = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        
        if (tThread != null && null != tThread.m_RoleAttribute)
        {
            // 如果目标不可攻击,返回失败
            if (tThread.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            {
                // A dead head target loses threat and the monster heads back along its path, but
                // the action still fails.
                TickDecThreatAction(sender);
                TickAlongThePathAction(sender);
                return Behave.Runtime.BehaveResult.Failure;
            }

            // 判断距离
            float distance = Vector3.Distance(m_MonsterAttribute.transform.position, m_TargetPos);

            // 如果距离够执行行动
            if (distance <= m_MaxFollowDis)
            {
                // The distance above runs from the monster to m_TargetPos, not to the target, so
                // the monster follows only while within m_MaxFollowDis of that point. Beyond it,
                // the monster drops threat and returns to its path.
                m_Locomotion.FollowTarget(tThread.m_RoleAttribute);
                return Behave.Runtime.BehaveResult.Success;
            }

            TickDecThreatAction(sender);
            TickAlongThePathAction(sender);
        }

        return Behave.Runtime.BehaveResult.Failure;
    }

    public Behave.Runtime.BehaveResult TickDecThreatAction(Behave.Runtime.Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }

        ThreatInfo tThread = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (tThread != null && null != tThread.m_RoleAttribute)
        {
            try
            {
                // DecThreat runs only for a role found in the threat dictionary. Any exception is
                // swallowed and reported as failure.
                if (m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(tThread.m_RoleAttribute))
                {
                    m_MonsterAttribute.m_ThreatList.DecThreat(tThread.m_RoleAttribute);
                    return Behave.Runtime.BehaveResult.Success;
                }
            }
            catch
            { }
        }

        return Behave.Runtime.BehaveResult.Failure;
    }
    
    public Behave.Runtime.BehaveResult TickAlongThePathAction(Behave.Runtime.Tree sender)
    {

        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        {
            return Behave.Runtime.BehaveResult.Failure;
        }
		
		if (m_Locomotion)
		{
			// 使用locomotion进行寻路
			m_Locomotion.CancelLookAtTarget();
			
            // 判断寻路类型
			Vector3 tPoint = Vector3.zero;
            // A straight path heads to m_TargetPos. A patrol path heads to the path's last point,
            // or to m_TargetPosition when that is set. With neither, the point stays Vector3.zero.
            if (m_PathType == LinkedPointPathComponent.PathType.PT_Straight)
            {
                // 单点到达
                if (m_TargetPos != Vector3.zero)
                {
                    tPoint = m_TargetPos;
                }
            }
            else
            {
                // 路径巡逻
                if (m_PointPath != null && m_PointPath.Points.Length > 0)
                {
                    tPoint = m_PointPath.Points[m_PointPath.Points.Length - 1];
                }

                // 如果设置该转移点,则转移点优先
                if (m_TargetPosition)
                {
                    tPoint = m_TargetPosition.position;
                }
            }

			m_Locomotion.MoveTo(tPoint, m_PointPath, m_PathType);
		}

        // Reports success even when there is no m_Locomotion and nothing moved.
        return Behave.Runtime.BehaveResult.Success;
    }
}
