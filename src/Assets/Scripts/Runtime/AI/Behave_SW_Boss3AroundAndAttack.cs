/*
 * Drives a boss monster from a behaviour tree that the Start coroutine builds and ticks at the
 * tree's frequency while the monster is alive. The tree calls the Tick*Action methods, and each
 * returns Failure at once unless the monster is living. Look-around registers players within view
 * and height range in both threat lists. The combined follow-and-attack action then tries the
 * fetched attack skill, then the default skill, then chasing. Chasing is leashed to m_TargetPos:
 * beyond m_MaxFollowDis the head threat is lowered and the monster walks back along its path.
 */
using UnityEngine;
using System.Collections;
using Behave.Runtime;

public class Behave_SW_Boss3AroundAndAttack : MonsterBrain, IAgent {
    /// <summary>
    /// Assigned in Start; the tick loop stops once it is null.
    /// </summary>
    private Tree m_BehaviorTree;
    /// <summary>
    /// Overwritten on every TickAttackTargetAction call with whatever GetFBAttackSkill returns, so
    /// a value set in the Inspector is replaced on the first attack tick.
    /// </summary>
    public RS_SkillBase skill;
    public RS_SkillBase FlameBreathSkill;//喷火

    #region IAgent implementation
    private IEnumerator Start() {
        m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.Boss3FlameSkill, this);

        // The wait is the reciprocal of the tree frequency; for example, a Frequency of 4 gives
        // one tick every 0.25 seconds. The loop ends when play stops or the tree is null.
        while (Application.isPlaying && m_BehaviorTree != null) {
            yield return new WaitForSeconds(1.0f / m_BehaviorTree.Frequency);
            AIUpdate();
        }
    }

    /// <summary>
    /// Skips the tick for any life state other than LS_Live, so a dead monster's tree stops
    /// advancing while the coroutine keeps waiting.
    /// </summary>
    public void AIUpdate() {
        if (m_MonsterAttribute.GetLifeState() == LifeState.LS_Live)
            m_BehaviorTree.Tick(); //刷新行为树
    }

    /// <summary>
    /// Fallback for tree nodes that have no dedicated handler: it logs whether the active ID is an
    /// action or a decorator, with its enum name, and reports Success so the tree keeps going.
    /// </summary>
    public BehaveResult Tick(Tree sender, bool init) {
        Debug.Log("Get ticked by unhandled " + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator ") +
                  (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType) sender.ActiveID).ToString() :
                   ((BLBehaveMonsterBrain.DecoratorType) sender.ActiveID).ToString()));
        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }

    /// <summary>
    /// Always picks the first ID offered, so the order of IDs in the tree decides priority.
    /// </summary>
    public int SelectTopPriority(Tree sender, params int[] IDs) {
        return IDs[0];
    }
    #endregion

    #region IBehavior
    /// <summary>
    /// 走路查看
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickLookAroundAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        // A view range of zero or less disables detection, yet the action still returns Success.
        if (m_ViewRange > 0f) {
            RoleAttributeBase[] ra = SpawnPlayerInGroup.Instance.GetRoleAttributes(); //获取怪物的组ID，找到玩家对象
            if (ra == null) {
                return BehaveResult.Failure;
            }
            foreach (RoleAttributeBase target in ra) {
                // Every player from SpawnPlayerInGroup is checked, with no life-state or stealth
                // filter here. Those in reach are added with threat 1 to this monster's list and
                // this monster is added to theirs, each only when absent, so repeated ticks do not
                // stack.
                if (target == null) continue;
                //如果发现敌方单位的y轴相对怪物高度相差较大时，不作为攻击目标
                var yDis = target.transform.position.y - transform.position.y;
                // For example, with m_YViewRange 3, a player 4 units above or below is skipped
                // even if it is within m_ViewRange.
                if (yDis > m_YViewRange || yDis < -m_YViewRange) continue;
                //如果发现敌方单位已经超出警戒范围（可视范围），不作为警戒目标
                if (Vector3.Distance(target.transform.position, transform.position) > m_ViewRange) continue;
                try {
                    if (!target.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                        target.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);

                    if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(target))
                        m_MonsterAttribute.m_ThreatList.AddThreat(target, 1);
                } catch (System.Exception ex) {
                    Debug.LogWarning("+++++++++++++++" + ex);
                }
            }
        }

        return BehaveResult.Success;
    }

    /// <summary>
    /// 追逐攻击
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickFollowAndAttackTargetAction(Tree sender) {
        // The three sub-actions are tried in fixed order and the first Success wins: dedicated
        // attack skill, then default skill, then chasing. Failure is returned only when all three
        // fail.
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }
        if (TickAttackTargetAction(sender) == BehaveResult.Success)
            return BehaveResult.Success;
        if (TickUseDefaultSkillAction(sender) == BehaveResult.Success)
            return BehaveResult.Success;
        if (TickFollowTargetAction(sender) == BehaveResult.Success)
            return BehaveResult.Success;
        return BehaveResult.Failure;
    }

    /// <summary>
    /// 攻击目标
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickAttackTargetAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo(); //获取警戒（仇恨）列表IDFrist
        // dis stays 0 when there is no head target, but it is read only on the branch that
        // requires one.
        float dis = 0.0f;

        if (target != null && target.m_RoleAttribute != null) {  //计算警报列表中怪物到目标的距离
            dis = Vector3.Distance(target.m_RoleAttribute.transform.position, this.transform.position);
        }
        // The skill is fetched anew each tick and decides the branch. The lye-spewing skill picks
        // its own target through SelectTheTargetByDis; every other skill uses the head of the
        // threat list.
        skill = GetFBAttackSkill();
        if (skill != null) {   //BOSS3 火焰攻击技能序号   远程攻击
            if (skill.RSID == StaticData.RoleSkills.RS_FB_BossLyeSpewing) {
                RoleAttributeBase roleNear = SelectTheTargetByDis(15); //15 范围内怪

                // When no role is returned, control falls through to the final Failure.
                if (roleNear != null) {
                    if (roleNear.GetLifeState() != LifeState.LS_Live) {
                        return BehaveResult.Failure;
                    }

                    m_Locomotion.TurnLookAtTarget(roleNear); //将鸟的身体缓慢面对目标
                    skill.FireDown(roleNear);  //执行攻击
                    return BehaveResult.Success;
                }
            } else   //近战攻击 重击
              if (target != null && target.m_RoleAttribute != null) {
                // The monster turns toward the head threat even when out of range. It fires only
                // if IsInBestDistance accepts dis; otherwise Failure lets the caller try the
                // default skill.
                if (target.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                    return BehaveResult.Failure;
                }

                m_Locomotion.TurnLookAtTarget(target.m_RoleAttribute);  //旋转位置
                if (skill.IsInBestDistance(dis)) {  //是否在攻击范围
                    skill.FireDown(target.m_RoleAttribute);  //攻击位置 (回调跳转到是玩家脚本)
                    return BehaveResult.Success;
                }
            }
        }

        return BehaveResult.Failure;
    }

    /// <summary>
    /// 若怪物无法攻击，则进行默认攻击
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseDefaultSkillAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        // A missing default skill fails at once, before the target is examined.
        RS_SkillBase skill = GetFBDefaultSkill();
        if (skill == null) {
            return BehaveResult.Failure;
        }
        // Fires at the head threat only when that target is living and IsInBestDistance accepts
        // the distance, measured from the monster attribute's transform. The target is passed to
        // FireDown.
        if (target != null && target.m_RoleAttribute != null) {
            if (target.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                return BehaveResult.Failure;
            }
            float dis = Vector3.Distance(target.m_RoleAttribute.transform.position, m_MonsterAttribute.transform.position);

            if (skill != null && skill.IsInBestDistance(dis)) {  //判断是否在最有攻击范围
                m_Locomotion.TurnLookAtTarget(target.m_RoleAttribute);//面朝向目标
                skill.FireDown(target.m_RoleAttribute); //发动攻击
                return BehaveResult.Success;
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// 追击爬行
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickFollowTargetAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();

        if (target != null && target.m_RoleAttribute != null) {
            if (target.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                // A non-living head target is demoted and the monster heads back along its path.
                // The action still reports Failure so the caller does not count it as a chase.
                TickDecThreatAction(sender);  //优先攻击列表
                TickAlongThePathAction(sender);  //巡逻
                return BehaveResult.Failure;
            }

            // The leash is measured from m_TargetPos, not from the player. For example, with
            // m_MaxFollowDis 20, a monster standing 25 units from m_TargetPos stops chasing,
            // lowers its head threat and walks back, even if the player is right beside it.
            float distance = Vector3.Distance(this.m_TargetPos, this.transform.position); //获取怪物至中心点的距离
            if (target != null && null != target.m_RoleAttribute) {
                if (distance <= m_MaxFollowDis) {
                    m_Locomotion.FollowTarget(target.m_RoleAttribute);   //移动到目标
                    return BehaveResult.Success;
                } else {
                    TickDecThreatAction(sender);
                    TickAlongThePathAction(sender);
                    return BehaveResult.Failure;
                }
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// 降低攻击优先级
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickDecThreatAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        ThreatInfo attacker = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (attacker != null && null != attacker.m_RoleAttribute) {
            try {
                // Passes -1 to DecThreat for the head entry. Success is returned whenever a head
                // role exists and no exception is thrown, even if the key check skipped the call.
                if (m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(attacker.m_RoleAttribute))
                    m_MonsterAttribute.m_ThreatList.DecThreat(attacker.m_RoleAttribute, -1);
                return BehaveResult.Success;
            } catch (System.Exception e) {
                Debug.LogWarning("+++++++++" + e);
            }
        }

        return BehaveResult.Failure;
    }

    /// <summary>
    /// 巡逻
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickAlongThePathAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        // With no locomotion component, nothing moves but the action still reports Success.
        if (m_Locomotion) {
            // Clears the look-at target set by the attack actions before walking.
            m_Locomotion.CancelLookAtTarget();

            /*Get the destination */
            Vector3 destination = Vector3.zero;

            // Straight paths head for m_TargetPos unless it is zero. Other path types take the
            // last path point and let m_TargetPosition, when set, override it. With neither,
            // destination stays Vector3.zero and is still passed to MoveTo.
            if (m_PathType == LinkedPointPathComponent.PathType.PT_Straight) {
                if (m_TargetPos != Vector3.zero) {
                    destination = m_TargetPos;
                }
            } else {
                if (m_PointPath != null && m_PointPath.Points.Length > 0) {
                    destination = m_PointPath.Points[m_PointPath.Points.Length - 1];
                }
                if (m_TargetPosition) {
                    destination = m_TargetPosition.position;
                }
            }
            //Move to the destination
            m_Locomotion.MoveTo(destination, m_PointPath, m_PathType);
        }
        return BehaveResult.Success;
    }
    #endregion
}
