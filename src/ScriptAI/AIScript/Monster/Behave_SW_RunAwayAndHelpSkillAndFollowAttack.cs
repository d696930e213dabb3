/*
 * Runs a monster's AI by ticking a slim-brain behavior tree from BLBehaveMonsterBrain on a
 * coroutine while the monster is alive. TickLookAroundAction builds threat in both directions with
 * living, non-sneaking players inside the view box. When this monster has no threat yet, it also
 * takes the head target of a nearby monster in its group. At low HP it fires a run-away or help
 * skill on itself. TickFollowAndAttackTargetAction works on the head of m_MonsterAttribute's
 * threat list, which all the methods share: it tries the attack skill, then the default skill,
 * then follows. When the target is dead or the monster strays too far from m_TargetPos, it lowers
 * threat and walks back.
 */
using System.Collections;
using Behave.Runtime;
using UnityEngine;
using Tree = Behave.Runtime.Tree;

/// <summary>
///  以受攻击为触发器的怪物，受到敌对玩家攻击后释放技能
///  待机状态下低血跑开释放技能后开始进攻，并且以本队为优先目标
///  
/// </summary>
public class Behave_SW_RunAwayAndHelpSkillAndFollowAttack : MonsterBrain, IAgent
{
    /// <summary>
    /// Stays null if InstantiateTree returns null; then the Start loop never runs and the coroutine
    /// never ticks the tree.
    /// </summary>
    Tree m_BehaviorTree; //用于通过代码来构建下层逻辑结构

    //召唤的技能
    public RS_SkillBase skill;
    //跑开技能
    public RS_SkillBase RunAwaySkill;
    //跑开并求助技能
    public RS_SkillBase HelpSkill;
    //危险血量
    public float m_LowHP1 = 0.3f;

    #region Unity Function

    IEnumerator Start()        //启动时获得行为树
    {
        m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.Slim_Brain, this);
        // The loop ends when play stops or the tree is gone; the first tick comes only after one
        // full wait interval.
        while (Application.isPlaying && m_BehaviorTree != null)
        {
            yield return new WaitForSeconds(1 / m_BehaviorTree.Frequency);
            AIUpdate();
        }
    }

    public void AIUpdate()      //行为更新
    {
        // A non-living monster skips the tick, but the coroutine keeps waiting, so ticking resumes
        // if the state returns to LS_Live.
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return;

        m_BehaviorTree.Tick();
    }

    #endregion

    #region IAgent Implement

    public BehaveResult Tick(Tree sender, bool init)    //未被捕获的Tick将会提示
    {
        // Logs whether the active node is an action or a decorator, by casting ActiveID to the
        // matching enum for its name.
        Debug.Log("Get ticked by unhandled "
            + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator ")
            + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString() : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString())
            );

        // Returning Success lets an unhandled node pass instead of failing its parent.
        return BehaveResult.Success;
    }

    public void Reset(Tree sender)              //装饰节点回调的必要实现 此处暂不做任何处理
    {
    }

    public int SelectTopPriority(Tree sender, params int[] IDs) //随机节点回调的必要实现
    {
        // Always picks the first child ID; an empty array throws IndexOutOfRangeException.
        return IDs[0];
    }

    #endregion

    #region Behave Implement

    //环顾周围
    public BehaveResult TickLookAroundAction(Tree sender)     //Deco_LookAround
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return BehaveResult.Failure;

        // View pass: a zero or negative m_ViewRange turns off detecting players directly.
        if (m_ViewRange > 0)
        {
            //View
            RoleAttributeBase[] roleInRange = SpawnPlayerInGroup.Instance.GetRoleAttributes();
            if (roleInRange == null)
                return BehaveResult.Failure;

            foreach (RoleAttributeBase attr in roleInRange)
            {
                if (attr == null) continue;
                if (attr.GetLifeState() != LifeState.LS_Live) continue;
                //skip invisiable
                if (attr.m_RoleSneak) continue;

                //check height
                float deltaHeight = attr.transform.position.y - transform.position.y;
                // Vertical band test; for example, with m_YViewRange 3, the monster at y 10 and a
                // player at y 14 give a delta of 4, so that player is skipped.
                if (deltaHeight > m_YViewRange || deltaHeight < -m_YViewRange)
                    continue;
                //check distance
                if (Vector3.Distance(attr.transform.position, transform.position) > m_ViewRange)
                    continue;
                //add threat
                try
                {
                    // The ContainsKey guards add each monster–player pair only once, at threat 1,
                    // on both the player's m_BeThreatList and the monster's m_ThreatList. An
                    // exception is logged and the loop moves on to the next player.
                    if (!attr.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                        attr.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);

                    if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(attr))
                        m_MonsterAttribute.m_ThreatList.AddThreat(attr, 1);
                }
                catch (System.Exception ex)
                {
                    Debug.LogWarning("+++++++++++++" + ex);
                }
            }
        }

        //任何一只怪的视野出现目标，同组怪物仇恨该目标
        if (m_FightRange > 0)
        {
            //Fight
            ArrayList monsterAttributeList = MonsterSpawn.Instances[0].GetMonsterAttributeListWithMonsterGroup(m_MonsterAttribute.m_Player.m_GroupID);
            // A null group list fails the whole method, which also skips the low-HP skill check.
            if (monsterAttributeList == null)
                return BehaveResult.Failure;

            foreach (MonsterAttribute monsterAttribute in monsterAttributeList)
            {
                if (monsterAttribute == null)
                    continue;

                // Adopts a target only while this monster's own threat count is zero or less and
                // the group member is within m_FightRange. After the first adoption the count
                // rises, so later members are ignored.
                if (Vector3.Distance(monsterAttribute.transform.position, transform.position) <= m_FightRange
                    && monsterAttribute.m_ThreatList.GetThreatNum() > 0 && m_MonsterAttribute.m_ThreatList.GetThreatNum() <= 0)
                {
                    RoleAttributeBase tempRole = monsterAttribute.m_ThreatList.GetHeadThreatInfo().m_RoleAttribute;
                    if (tempRole == null)
                        return BehaveResult.Failure;

                    try
                    {
                        if (!tempRole.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                            tempRole.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);

                        if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(tempRole))
                            m_MonsterAttribute.m_ThreatList.AddThreat(tempRole, 1);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogWarning("+++++++++++++" + ex);
                    }
                }
            }
        }

        // With m_LowHP1 0.3 and m_HPMax 1000, the branch runs at HPCur 300 or less.
        if (m_MonsterAttribute.HPCur <= m_LowHP1 * m_MonsterAttribute.m_HPMax)
        {
            // Resets the shared skill field first. HelpSkill is checked second, so when both
            // skills are ready and marked it replaces RunAwaySkill.
            skill = null;
            if (RunAwaySkill != null)
                if (RunAwaySkill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
                {
                    if (RunAwaySkill.StartSkillMark)
                    {
                        skill = RunAwaySkill;
                    }
                }
            if (HelpSkill != null)
                if (HelpSkill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
                {
                    if (HelpSkill.StartSkillMark)
                    {
                        skill = HelpSkill;
                    }
                }
            if (skill != null)
            {
                // The chosen skill is fired at the monster's own attribute, not at a player.
                skill.FireDown(m_MonsterAttribute);
                return BehaveResult.Success;
            }
        }
        // Returns Failure even when threat was added above; Success only means a low-HP skill
        // fired.
        return BehaveResult.Failure;
    }

    //攻击目标
//---------------------------------------------
    public BehaveResult TickFollowAndAttackTargetAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return BehaveResult.Failure;

        // Priority order: attack skill, then default skill, then following. The first Success
        // wins.
        if (TickSelectATargetDecorator(sender) == BehaveResult.Success)
        {
            if (TickAttackTargetAction(sender) == BehaveResult.Success)
            {
                return BehaveResult.Success;//释放技能
            }
            else if (TickUseDefaultSkillAction(sender) == BehaveResult.Success)
            {
                return BehaveResult.Success;//释放技能
            }
            else if (TickFollowTargetAction(sender) == BehaveResult.Success)
            {
                return BehaveResult.Success;//跟随
            }
        }
        return BehaveResult.Failure;
    }

    //首要威胁目标选择
    public BehaveResult TickSelectATargetDecorator(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return BehaveResult.Failure;

        if (m_MonsterAttribute)
        {
            ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
            // The while returns on its first pass, so it acts as an if. Success only needs a head
            // entry; whether the target is alive is checked by the actions.
            while (threatInfo != null)
            {
                return BehaveResult.Success;
            }
        }
        return BehaveResult.Failure;
    }

    public BehaveResult TickAttackTargetAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return BehaveResult.Failure;

        ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (threatInfo != null && threatInfo.m_RoleAttribute != null)
        {
            if (threatInfo.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
                return BehaveResult.Failure;

            float distance = Vector3.Distance(threatInfo.m_RoleAttribute.transform.position, transform.position);

            // Writes GetFBAttackSkill into the shared skill field, replacing any low-HP skill
            // stored earlier.
            skill = GetFBAttackSkill();
            if (skill != null)
            {
                // The monster turns toward the target even when it is out of the skill's best
                // distance and nothing is fired.
                m_Locomotion.TurnLookAtTarget(threatInfo.m_RoleAttribute);
                if (skill.IsInBestDistance(distance))
                {
                    skill.FireDown(threatInfo.m_RoleAttribute);
                    return BehaveResult.Success;
                }
             }
        }
        return BehaveResult.Failure;
    }

    //使用默认技能
    public BehaveResult TickUseDefaultSkillAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return BehaveResult.Failure;

        ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();

        // This local skill hides the field, so the default skill never changes the shared field.
        RS_SkillBase skill = GetFBDefaultSkill();
        if (skill == null)
            return BehaveResult.Failure;
        if (threatInfo != null && threatInfo.m_RoleAttribute != null)
        {
            if (threatInfo.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
                return BehaveResult.Failure;

            float distance = Vector3.Distance(threatInfo.m_RoleAttribute.transform.position, m_MonsterAttribute.transform.position);

            // Unlike the attack action, it turns to face the target only when in range.
            if (skill.IsInBestDistance(distance))
            {
                m_Locomotion.TurnLookAtTarget(threatInfo.m_RoleAttribute);
                skill.FireDown(threatInfo.m_RoleAttribute);
                return BehaveResult.Success;
            }
        }
        return BehaveResult.Failure;
    }

    //跟随攻击目标
    public BehaveResult TickFollowTargetAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return BehaveResult.Failure;

        ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (threatInfo != null && null != threatInfo.m_RoleAttribute)
        {
            if (threatInfo.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            {
                // A dead head target gets its threat lowered, and the monster heads back; Failure
                // still goes to the caller.
                TickDecThreatAction(sender);
                TickAlongThePathAction(sender);
                return BehaveResult.Failure;
            }

            // Measures the monster's distance from m_TargetPos, not from the target. For example,
            // with m_MaxFollowDis 20, a monster 25 units from m_TargetPos stops chasing, lowers
            // threat and walks back.
            float dis = Vector3.Distance(m_TargetPos, transform.position);
            if (dis <= m_MaxFollowDis)
            {
                m_Locomotion.FollowTarget(threatInfo.m_RoleAttribute);
                return BehaveResult.Success;
            }
            TickDecThreatAction(sender);
            TickAlongThePathAction(sender);
            return BehaveResult.Failure;
        }
        return BehaveResult.Failure;
    }

    //减少仇恨
    public BehaveResult TickDecThreatAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return BehaveResult.Failure;

        ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (threatInfo != null && null != threatInfo.m_RoleAttribute)
        {
            try
            {
                if (m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(threatInfo.m_RoleAttribute))
                {
                    // Calls DecThreat with -1 on the head target. Any exception is swallowed and
                    // ends as Failure.
                    m_MonsterAttribute.m_ThreatList.DecThreat(threatInfo.m_RoleAttribute, -1);
                    return BehaveResult.Success;
                }
            }
            catch
            {
            }
        }
        return BehaveResult.Failure;
    }

    //沿着路点行进（返回出生点）
    public BehaveResult TickAlongThePathAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return BehaveResult.Failure;

        if (m_Locomotion)
        {
            m_Locomotion.CancelLookAtTarget();

            Vector3 pos = Vector3.zero;
            // Path type 0 goes to m_TargetPos unless it is the zero vector. Other types use the
            // last path point, overridden by m_TargetPosition when that is set. With neither,
            // MoveTo still receives Vector3.zero.
            if ((int)m_PathType == 0)
            {
                if (m_TargetPos != Vector3.zero)
                    pos = m_TargetPos;
            }
            else
            {
                if (m_PointPath != null && m_PointPath.Points.Length > 0)
                {
                    pos = m_PointPath.Points[m_PointPath.Points.Length - 1];
                }

                if (m_TargetPosition)
                {
                    pos = m_TargetPosition.position;
                }
            }

            m_Locomotion.MoveTo(pos, m_PointPath, m_PathType);
        }

        // Returns Success even when there is no locomotion component and nothing moved.
        return BehaveResult.Success;
    }

    #endregion
}
