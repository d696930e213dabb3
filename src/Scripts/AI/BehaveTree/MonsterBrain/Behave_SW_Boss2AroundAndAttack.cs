/*
 * Runs a boss monster's AI through a behaviour tree. Start builds the tree and then ticks it on a
 * coroutine at the tree's frequency, and ticks are skipped while the monster is not alive. The
 * tree calls back into the Tick*Action methods. These read and change the monster's threat list
 * and give movement and skill commands through m_Locomotion. The look-around action records mutual
 * threat with nearby players and may fire an anger skill at low HP. Follow-and-attack tries the
 * attack skill, then the default skill, then following the head-threat target, and it falls back
 * to lowering threat and walking the path.
 */
using UnityEngine;
using System.Collections;
using Behave.Runtime;
using System.Collections.Generic;
/// <summary>
/// 火烧的Boss2环绕和攻击的脚本
/// </summary>
public class Behave_SW_Boss2AroundAndAttack : MonsterBrain, IAgent
{
    Tree m_BehaviorTree;
    public RS_SkillBase AngerMoreSkill;
    public RS_SkillBase skill;
    /// <summary>
    /// Fraction of max HP that enables the anger skill: with m_HPMax 1000 and 0.2, it can fire once
    /// HPCur is 200 or less.
    /// </summary>
    public float m_LowHP1 = 0.2f;
    //在某个距离内Boss会进入弩箭指定的的攻击方式
    public float m_Dis = 15;
    /// <summary>
    /// 创建一个行为树，选中Boss2的BehaveTreeConfig
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // Passing this as the agent lets the tree's node callbacks reach this object's Tick
        // methods.
        m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree((int)BLBehaveMonsterBrain.TreeType.Boss2Around, this);
        while (Application.isPlaying && m_BehaviorTree != null)
        {
            // Frequency is ticks per second, so a frequency of 4 waits 0.25 s between ticks; the
            // loop stops when play ends or the tree is null.
            yield return new WaitForSeconds(1.0f / m_BehaviorTree.Frequency);
            AIUpdate();
        }
    }

    /// <summary>
    /// Boss的AI每一帧调用
    /// </summary>
    public void AIUpdate()
    {
        // A dead monster never ticks its tree, so no action below runs after death.
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return;

        m_BehaviorTree.Tick();  
    }

    /// <summary>
    /// Boss按照行为树的路线选择动作
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="init"></param>
    /// <returns></returns>
    public BehaveResult Tick(Tree sender, bool init)
    {
        //行为树节点未被处理时输出其类型
        Debug.Log("Get ticked by unhandled " + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator ") + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString() : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString()));
        // Catch-all for nodes with no dedicated handler; it reports Success so the tree is not
        // blocked.
        return BehaveResult.Success;
    }
    public void Reset(Tree sender)
    {
    }
    public int SelectTopPriority(Tree sender, params int[] IDs)
    {
        // Always takes the first ID, so priority is just the order the tree passes; an empty array
        // would throw.
        return IDs[0];
    }

    public BehaveResult TickLookAroundAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        // With a view range of zero or less no threat is gathered, but the low-HP anger check
        // below still runs.
        if (m_ViewRange > 0)
        {
            RoleAttributeBase[] players = SpawnPlayerInGroup.Instance.GetRoleAttributes();
            if (players == null)
                return BehaveResult.Failure;
            foreach (RoleAttributeBase player in players)
            {
                if (player == null)
                {
                    continue;
                }
                float heightDiff = player.transform.position.y - transform.position.y;
                // Vertical band check: with m_YViewRange 2, a player 3 units above the boss is
                // skipped even if close.
                if (heightDiff > m_YViewRange || heightDiff < -m_YViewRange)
                {
                    continue;
                }
                if (Vector3.Distance(player.transform.position, transform.position) > m_ViewRange)
                {
                    continue;
                }
                // Threat 1 is added on each side only when absent, so repeated ticks do not stack
                // it; an exception is logged and the loop moves on to the next player.
                try
                {
                    if (!player.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                        player.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);
                    if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(player))
                        m_MonsterAttribute.m_ThreatList.AddThreat(player, 1);
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("+++++++++++++" + e);
                }
            }
        }
        // The null check precedes CheckCanUseSkill, so a missing anger skill is never called.
        // After firing, Failure is returned instead of Success.
        if(m_MonsterAttribute.HPCur <= m_LowHP1*m_MonsterAttribute.m_HPMax&& (AngerMoreSkill != null )&& AngerMoreSkill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK && AngerMoreSkill.StartSkillMark)
        {
            AngerMoreSkill.FireDown();
            return BehaveResult.Failure;
        }
        return BehaveResult.Success;
    }

    public BehaveResult TickFollowAndAttackTargetAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        // The order sets priority: attack skill, then default skill, then chasing the target.
        if (TickAttackTargetAction(sender) == BehaveResult.Success)
        {
            return BehaveResult.Success;
        }
        if (TickUseDefaultSkillAction(sender) == BehaveResult.Success)
        {
            return BehaveResult.Success;
        }
        if (TickFollowTargetAction(sender) == BehaveResult.Success)//跟踪目标
        {
            return BehaveResult.Success;
        }
        return BehaveResult.Failure;
    }

    public BehaveResult TickAttackTargetAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        // dis stays 0 with no target, but every branch that uses it first requires a target.
        float dis = 0f;
        if (ti != null && null != ti.m_RoleAttribute)
        {
            dis = Vector3.Distance(ti.m_RoleAttribute.transform.position, base.transform.position);
        }
        // The chosen skill is kept in the public field and replaced on every call.
        skill = GetFBAttackSkill();
        if (skill != null)
        {
            if (skill.RSID == StaticData.RoleSkills.RS_FB_StrengthWhiteArrows)//玩家范围弩箭
            {
                // A target carrying Buff_LimitMove makes the crossbow attack fail this tick.
                if (ti == null || ti.m_RoleAttribute == null || ti.m_RoleAttribute.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_LimitMove))
                {
                    return BehaveResult.Failure;
                }
                // The boss turns toward the head-threat target but fires at the player picked
                // within m_Dis; if none is found, the method falls through to Failure.
                RoleAttributeBase player = SelectTheTargetByDis(m_Dis);//将瞄准的目标改为某一距离内的玩家
                // The bool cast uses Unity's object test, so a destroyed player counts as absent.
                if ((bool)player)
                {
                    if (player.GetLifeState() != LifeState.LS_Live)
                    { return BehaveResult.Failure; }
                    m_Locomotion.TurnLookAtTarget(ti.m_RoleAttribute);
                    skill.FireDown(player);
                    return BehaveResult.Success;
                }
            }
            else if (skill.RSID == StaticData.RoleSkills.RS_FB_MultipleLastArrows)//流星箭
            {
                // Meteor arrows also refuse a target under Buff_LimitMove, but unlike the crossbow
                // they do not require a target to reach this point.
                if (ti != null && ti.m_RoleAttribute != null)
                {
                    if (ti.m_RoleAttribute.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_LimitMove))
                    {
                        return BehaveResult.Failure;
                    }
                }
                if (ti != null && ti.m_RoleAttribute != null)
                {
                    if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
                    { return BehaveResult.Failure; }
                    m_Locomotion.TurnLookAtTarget(ti.m_RoleAttribute);
                    // The boss turns even when out of best range, so it faces the target while the
                    // follow action closes in.
                    if (skill.IsInBestDistance(dis))
                    {
                        skill.FireDown(ti.m_RoleAttribute);
                        return BehaveResult.Success;
                    }
                }
            }
            else if ( ti != null && ti.m_RoleAttribute != null)
            {
                if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
                { return BehaveResult.Failure; }
                m_Locomotion.TurnLookAtTarget(ti.m_RoleAttribute);
                if (skill.IsInBestDistance(dis))
                {
                    skill.FireDown(ti.m_RoleAttribute);
                    return BehaveResult.Success;
                }
            }
        }
        return BehaveResult.Failure;
    }

    public BehaveResult TickUseDefaultSkillAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        RS_SkillBase skill = GetFBDefaultSkill();

        if (null == skill)
        { return BehaveResult.Failure; }
        if (ti != null && ti.m_RoleAttribute != null)
        {
            if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            { return BehaveResult.Failure; }
            // Distance is measured from the monster attribute's transform here, not from this
            // component's transform as in the attack action.
            float distance = Vector3.Distance(ti.m_RoleAttribute.transform.position, m_MonsterAttribute.transform.position);
            if (skill != null && skill.IsInBestDistance(distance))
            {
                m_Locomotion.TurnLookAtTarget(ti.m_RoleAttribute);
                skill.FireDown(ti.m_RoleAttribute);
                return BehaveResult.Success;
            }
        }
        return BehaveResult.Failure;
    }

    public BehaveResult TickFollowTargetAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        
        if (ti != null && null != ti.m_RoleAttribute)
        {
            if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            {
                // A dead head target has its threat lowered and the boss returns along its path.
                TickDecThreatAction(sender);
                TickAlongThePathAction(sender);
                return BehaveResult.Failure;
            }
            // The leash is measured from the boss to m_TargetPos, not to the player: with
            // m_MaxFollowDis 20 and the boss 25 from m_TargetPos, it stops chasing and walks back.
            var dis = Vector3.Distance(m_TargetPos, base.transform.position);
            if (ti != null && null != ti.m_RoleAttribute)
            {
                if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
                {
                    TickDecThreatAction(sender);
                    TickAlongThePathAction(sender);
                    return BehaveResult.Failure;
                }
                if (dis <= m_MaxFollowDis)
                {
                    m_Locomotion.FollowTarget(ti.m_RoleAttribute);
                    return BehaveResult.Success;
                }
                else
                {
                    TickDecThreatAction(sender);
                    TickAlongThePathAction(sender);
                    return BehaveResult.Failure;
                }
            }
        }
        return BehaveResult.Failure;
    }

    public BehaveResult TickDecThreatAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (ti != null && null != ti.m_RoleAttribute)
        {
            try
            {
                // The ContainsKey guard skips DecThreat for a role not in the dictionary, yet
                // Success is still returned.
                if (m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(ti.m_RoleAttribute))
                {
                    m_MonsterAttribute.m_ThreatList.DecThreat(ti.m_RoleAttribute, -1);
                }
                return BehaveResult.Success;
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("+++++++++++++++++" + e);
            }
        }
        return BehaveResult.Failure;
    }


    public BehaveResult TickAlongThePathAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        if (m_Locomotion)
        {
            m_Locomotion.CancelLookAtTarget();
            // Vector3.zero stands for no destination; m_TargetPos equal to zero is treated as
            // unset.
            Vector3 destination = Vector3.zero;
            if (m_PathType == LinkedPointPathComponent.PathType.PT_Straight)
            {
                if (m_TargetPos != Vector3.zero)
                {
                    destination = m_TargetPos;
                }
            }
            else
            {
                // For other path types the last path point is used, and a set m_TargetPosition
                // overrides it.
                if (m_PointPath != null && m_PointPath.Points.Length > 0)
                {
                    destination = m_PointPath.Points[m_PointPath.Points.Length - 1];
                }
                if (m_TargetPosition)
                {
                    destination = m_TargetPosition.position;
                }
            }
            // MoveTo is called even when no destination was found, so the boss may head toward the
            // world origin.
            m_Locomotion.MoveTo(destination, m_PointPath, m_PathType);
        }
        return BehaveResult.Success;
    }
}
