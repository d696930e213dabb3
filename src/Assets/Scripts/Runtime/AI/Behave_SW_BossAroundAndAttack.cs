/*
 * Drives the final boss from a behaviour tree that Start ticks at the tree's frequency while the
 * monster lives. SelectASkill builds the skill set for stage m_StepNow, moves usable skills into
 * activateSkills and picks one at random as m_NowUseSkill; a successful cast removes it from
 * activateSkills. TickCheckStepsAction casts that skill, or else falls back to the default attack
 * and then to chasing the head threat. Look-around fills the threat lists from nearby players and
 * from allies within fight range, and forces stage 3 at low HP. The shield toss is delayed: Invoke
 * schedules it, and a coroutine follows it with an explosion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Behave.Runtime;

public class Behave_SW_BossAroundAndAttack : MonsterBrain, IAgent {
    private Tree m_BehaviorTree;

    public RS_SkillBase m_ShieldTossSkill;//技能盾攻
    public RS_SkillBase m_ExploSkill;//技能盾攻 爆炸
    public RS_SkillBase m_RainBoneArrowsSkill;//技能白骨箭雨
    public RS_SkillBase m_BonePrisonSkill;//技能白骨牢笼
    public RS_SkillBase m_WildSkill;//技能狂暴

    /// <summary>
    /// Rebuilt by SelectASkill from m_StepNow on each call; stage 4 is the only stage that includes
    /// m_WildSkill.
    /// </summary>
    public RS_SkillBase[] m_SkillByStages;//按阶段选技能
    /// <summary>
    /// Set to null after each successful cast in TickCheckStepsAction so the next tick draws again.
    /// SelectASkill leaves it unchanged when activateSkills is empty.
    /// </summary>
    public RS_SkillBase m_NowUseSkill;//现在使用的技能

    public RS_SkillBase m_SelectSkill;//特殊技能

    /// <summary>
    /// Pool of ready skills that persists between selections. A skill is added once, since
    /// duplicates are checked, and removed only when cast, so a ready skill can be drawn on several
    /// selections until it is used.
    /// </summary>
    public ArrayList activateSkills = new ArrayList();

    /// <summary>
    /// Fraction of max HP used in two places: it triggers stage 3 for the boss in
    /// TickLookAroundAction and selects weak players in TickSelectTargetByHPAction. For example,
    /// 0.4 of 1000 HP is 400.
    /// </summary>
    public float m_LowHpPer = 0.4f;//血量百分比低于百分之

    bool cantUseSkill = true;
    /// <summary>
    /// 选择使用的技能
    /// </summary>
    public void SelectASkill() {
        // Stage values outside 1 to 4 leave m_SkillByStages as the previous call built it.
        switch (m_MonsterAttribute.m_StepNow) {
            case 1:
                m_SkillByStages = new RS_SkillBase[1];
                m_SkillByStages[0] = m_ShieldTossSkill;
                break;
            case 2:
                m_SkillByStages = new RS_SkillBase[2];
                m_SkillByStages[0] = m_RainBoneArrowsSkill;
                m_SkillByStages[1] = m_BonePrisonSkill;
                break;
            case 3:
                m_SkillByStages = new RS_SkillBase[3];
                m_SkillByStages[0] = m_ShieldTossSkill;
                m_SkillByStages[1] = m_RainBoneArrowsSkill;
                m_SkillByStages[2] = m_BonePrisonSkill;
                break;
            case 4:
                m_SkillByStages = new RS_SkillBase[4];
                m_SkillByStages[0] = m_ShieldTossSkill;
                m_SkillByStages[1] = m_RainBoneArrowsSkill;
                m_SkillByStages[2] = m_BonePrisonSkill;
                m_SkillByStages[3] = m_WildSkill;
                break;
        }
        // A skill joins the pool only when CheckCanUseSkill returns 0, its StartSkillMark is set
        // and it is not already present.
        foreach (RS_SkillBase rs in m_SkillByStages) {
            if (rs.CheckCanUseSkill() == 0 && rs.StartSkillMark && !activateSkills.Contains(rs))
                activateSkills.Add(rs);
        }
        RS_SkillBase tmp = null;
        if (activateSkills.Count > 0) {
            // The integer overload of Random.Range excludes the upper bound, so with two pooled
            // skills the index is 0 or 1.
            int a = Random.Range(0, activateSkills.Count);
            tmp = activateSkills[a] as RS_SkillBase;
            m_NowUseSkill = tmp;
        }
    }

    #region IAgent implementation
    private IEnumerator Start() {
        m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.BossFinal, this);

        while (Application.isPlaying && m_BehaviorTree != null) {

            // Waits one over the tree frequency between ticks; the loop exits when play stops or
            // the tree is null.
            yield return new WaitForSeconds(1.0f / m_BehaviorTree.Frequency);

            AIUpdate();
        }
    }

    /// <summary>
    /// Ticks only while the boss is LS_Live.
    /// </summary>
    public void AIUpdate() {
        if (m_MonsterAttribute.GetLifeState() == LifeState.LS_Live)
            m_BehaviorTree.Tick();
    }

    /// <summary>
    /// Fallback for nodes with no handler of their own: it logs the node kind and enum name and
    /// returns Success.
    /// </summary>
    public BehaveResult Tick(Tree sender, bool init) {
        Debug.Log("Get ticked by unhandled " + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator ") +
                  (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType) sender.ActiveID).ToString() :
                   ((BLBehaveMonsterBrain.DecoratorType) sender.ActiveID).ToString()));
        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }

    /// <summary>
    /// The first ID offered always wins.
    /// </summary>
    public int SelectTopPriority(Tree sender, params int[] IDs) {
        return IDs[0];
    }
    #endregion


    #region IBehavior

    /// <summary>
    /// 选定一个目标进行技能攻击
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickSelectATarDecorator(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        if (m_MonsterAttribute) {
            // Succeeds as soon as the threat list has a head entry, because the loop body returns
            // on its first pass.
            ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
            while (target != null) {
                return BehaveResult.Success;
            }
        }

        return BehaveResult.Failure;
    }

    /// <summary>
    /// 查看是否使用技能
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickCheckStepsAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        // A new skill is drawn when none is held or when the held one reports a non-zero
        // CheckCanUseSkill.
        if (m_NowUseSkill == null) {
            SelectASkill();
        } else if (m_NowUseSkill.CheckCanUseSkill() != 0) {
            SelectASkill();
        }

        if (m_NowUseSkill != null) { //挥舞盘
            // TickUseShieldTossSkillAction schedules the delayed toss and returns Failure, so this
            // branch does not return Success and control falls through to the default attack
            // below.
            if (m_NowUseSkill.RSID == StaticData.RoleSkills.RS_FB_BossShieldToss) {
                if (TickSelectATarDecorator(sender) == BehaveResult.Success && TickUseShieldTossSkillAction(sender) == BehaveResult.Success) {
                    m_NowUseSkill = null;
                    return BehaveResult.Success;
                }
                cantUseSkill = false;
            } 
            // Arrow rain needs only a living head threat. On success the held skill is cleared so
            // the next tick draws again.
            if (m_NowUseSkill.RSID == StaticData.RoleSkills.RS_FB_BossRainBoneArrows) { //白骨箭雨
                if (TickUseWhiteBoneArrowaSkillAction(sender) == BehaveResult.Success) {
                    m_NowUseSkill = null;
                    return BehaveResult.Success;
                }
                else
                    cantUseSkill = false;
            } 
            // Bone prison first tries the head threat, then the monster's player group, inside
            // TickUseBonePrisonSkillAction.
            if (m_NowUseSkill.RSID == StaticData.RoleSkills.RS_FB_BossBonePrison) { //白骨牢笼
                if (TickUseBonePrisonSkillAction(sender) == BehaveResult.Success) {
                    m_NowUseSkill = null;
                    return BehaveResult.Success;
                }
                else
                    cantUseSkill = false;
            }
        }

        // Reached when no skill was held, none fired, or the held skill has another ID, such as
        // the wild skill's. The default attack is tried first, then closing in on the head threat.
        if (TickUseDefaultSkillAction(sender) == BehaveResult.Success)
            return BehaveResult.Success;

        if (TickGoToTargetAction(sender) == BehaveResult.Success)
            return BehaveResult.Success;



        return BehaveResult.Failure;
    }

    /// <summary>
    /// 向前移动
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickGoToTargetAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        ThreatInfo tar = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();

        if (tar != null && null != tar.m_RoleAttribute) {
            // A head target that is no longer living sends the boss back along its path and
            // reports Failure. If that target is in LS_WaitDead and the boss is below full HP,
            // PositonReset runs first.
            if (tar.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                if (tar.m_RoleAttribute.GetLifeState() == LifeState.LS_WaitDead && m_MonsterAttribute.HPCur != m_MonsterAttribute.m_HPMax) {
                    m_MonsterAttribute.PositonReset();
                }
                TickMoveToDestinationAction(sender);
                return BehaveResult.Failure;
            }
            // Follows a living head target with no distance limit and reports Success.
            m_Locomotion.FollowTarget(tar.m_RoleAttribute);
            return BehaveResult.Success;
        }

        return BehaveResult.Failure;
    }

    /// <summary>
    /// 默认攻击
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseDefaultSkillAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        RS_SkillBase skill = GetFBDefaultSkill();
        if (target != null && target.m_RoleAttribute != null) {
            if (target.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                return BehaveResult.Failure;
            }
            float dis = Vector3.Distance(target.m_RoleAttribute.transform.position, m_MonsterAttribute.transform.position);//计算怪物与玩家的距离
            // Fires the default skill with no target argument once the head threat is living and
            // IsInBestDistance accepts its distance from the monster attribute's position.
            if (skill != null && skill.IsInBestDistance(dis)) {
                m_Locomotion.TurnLookAtTarget(target.m_RoleAttribute); //将怪物的镜面对玩家的方向
                skill.FireDown();  //开始发动攻击
                return BehaveResult.Success;
            }
        }
        return BehaveResult.Failure;
    }

    private IEnumerator FireDownSkill(RS_SkillBase skill) {
        skill.FireDown();
        yield return new WaitForSeconds(skill.m_CDTime);

    }
    /// <summary>
    /// 使用白骨牢笼
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseBonePrisonSkillAction(Tree sender) {
        // The head-threat cast in TickSelectATargetDecorator is tried first. Only when it fails
        // are the players of the group found through m_Player.m_GroupID scanned.
        if (TickSelectATargetDecorator(sender) == BehaveResult.Success) {
            return BehaveResult.Success;
        }

        PlayerGroup group = PlayerGroup.GetPlayerGroup(m_MonsterAttribute.m_Player.m_GroupID);
        if (group != null && group.m_PlayerInfo.Count > 0) {
            foreach (PlayerInfo p in group.m_PlayerInfo) {
                if (p.m_RoleAttribute != null) {
                    // The first non-living player met ends the scan with Failure, so players
                    // listed after it are not checked.
                    if (p.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                        return BehaveResult.Failure;
                    }
                    float dis = Vector3.Distance(p.m_RoleAttribute.transform.position, m_MonsterAttribute.transform.position);

                    // The first living player accepted by IsInBestDistance triggers an untargeted
                    // cast and drops the skill from the pool.
                    if (m_NowUseSkill.IsInBestDistance(dis)) {
                        m_NowUseSkill.FireDown();
                        activateSkills.Remove(m_NowUseSkill);
                        return BehaveResult.Success;
                    }
                }
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// 使用白骨箭雨
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseWhiteBoneArrowaSkillAction(Tree sender) {
        // Checks only the head threat's life state before firing the arrow rain untargeted and
        // removing it from the pool.
        ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();

        if (target != null && null != target.m_RoleAttribute) {
            if (target.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                return BehaveResult.Failure;
            }
            m_NowUseSkill.FireDown();
            activateSkills.Remove(m_NowUseSkill);
            return BehaveResult.Success;
        }

        return BehaveResult.Failure;
    }

    /// <summary>
    /// 使用盾攻
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseShieldTossSkillAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        // IsInvoking prevents stacking: while a toss is pending, repeat ticks schedule nothing
        // new. UseTheSkill runs 20 seconds after the first call, and this action always returns
        // Failure.
        if (!IsInvoking("UseTheSkill"))
            Invoke("UseTheSkill", 20);
        return BehaveResult.Failure;
    }

    void UseTheSkill() {
        if (m_ShieldTossSkill != null) {
            // Called through Invoke by its name string, so that string must match the method name.
            // The head threat is read again at fire time, and the explosion coroutine then targets
            // that same role 5 seconds later.
            ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();

            if (target != null && null != target.m_RoleAttribute) {
                if (target.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                    return;
                }
                m_ShieldTossSkill.FireDown();
                activateSkills.Remove(m_ShieldTossSkill);
                StartCoroutine(ExplosionSkill(target.m_RoleAttribute));
            }
        }
    }
    /// <summary>
    /// 选择HP低于m_LowHpPer比例的目标
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickSelectTargetByHPAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        List<PlayerInfo> listPlayerInfo = new List<PlayerInfo>();
        listPlayerInfo.Clear();
        PlayerGroup storageplayerGroup = PlayerGroup.GetPlayerGroup(m_MonsterAttribute.m_Player.m_GroupID);
        RoleAttributeBase targetRole = null;
        if (storageplayerGroup != null) {
            foreach (PlayerInfo pinfo in storageplayerGroup.m_PlayerInfo) {
                // Collects group players whose HP is at most m_LowHpPer of their max, without
                // duplicates. For example, with 0.4 and a max of 500, a player at 200 qualifies
                // and one at 201 does not.
                if (pinfo != null && pinfo.m_RoleAttribute != null
                && pinfo.m_RoleAttribute.HPCur <= (m_LowHpPer * pinfo.m_RoleAttribute.m_HPMax)
                && listPlayerInfo.Contains(pinfo) == false) {
                    listPlayerInfo.Add(pinfo);
                }
            }
        }

        PlayerInfo.PlayerInfoHPComparer comparer = new PlayerInfo.PlayerInfoHPComparer();
        // Only the first entry after sorting is used, so PlayerInfoHPComparer decides which weak
        // player is chosen.
        listPlayerInfo.Sort(comparer);

        if (listPlayerInfo.Count > 0 && listPlayerInfo[0].m_RoleAttribute != null) {
            targetRole = listPlayerInfo[0].m_RoleAttribute;
            if (targetRole != null)
                if (targetRole.GetLifeState() != LifeState.LS_Live) {
                    return BehaveResult.Failure;
                }

            try {//将其加入仇恨列表和戒备列表
                if (!targetRole.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                    targetRole.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);

                if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(targetRole))
                    m_MonsterAttribute.m_ThreatList.AddThreat(targetRole, 1);

                // Success comes only after both threat entries exist or have been added. An
                // exception is logged and ends in Failure.
                return BehaveResult.Success;
            } catch (System.Exception ex) {
                Debug.LogWarning("++++++++++++" + ex);
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// 爆炸
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    IEnumerator ExplosionSkill(RoleAttributeBase target) {
        // Waits 5 seconds after the shield toss. Then, if the explosion skill is set and the
        // target is non-null, it turns toward the target and discharges the skill through
        // m_SkillControl rather than FireDown.
        yield return new WaitForSeconds(5);
        if (m_ExploSkill && target != null) {
            m_Locomotion.TurnLookAtTarget(target);
            m_MonsterAttribute.m_SkillControl.DischargeSkill(m_ExploSkill, target);
        }
    }

    /// <summary>
    /// 走路查看
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickLookAroundAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        if (m_ViewRange > 0f) {
            RoleAttributeBase[] ra = SpawnPlayerInGroup.Instance.GetRoleAttributes();
            if (ra == null) {
                return BehaveResult.Failure;
            }
            foreach (RoleAttributeBase target in ra) {
                if (target == null) continue;
                // Non-living and sneaking players are skipped here, in addition to the height and
                // range checks.
                if (target.GetLifeState() != LifeState.LS_Live) continue;
                //隐身状态可能不会被注意到
                if (target.m_RoleSneak) continue;
                //如果发现敌方单位的y轴相对怪物高度相差较大时，不作为攻击目标
                var yDis = target.transform.position.y - transform.position.y;
                if (yDis > m_YViewRange || yDis < -m_YViewRange) continue;
                //如果发现敌方单位已经超出警戒范围（可视范围），不作为警戒目标
                if (Vector3.Distance(target.transform.position, transform.position) > m_ViewRange) continue;
                try {
                    // Threat is added with value 1 on both sides, only where the entry is absent.
                    if (!target.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                        target.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);

                    if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(target))
                        m_MonsterAttribute.m_ThreatList.AddThreat(target, 1);
                } catch (System.Exception ex) {
                    Debug.LogWarning("+++++++++++++++++++++" + ex);
                }
            }
        }

        if (m_FightRange > 0f) {
            //获取同组的怪群
            ArrayList fightingMonstersList = MonsterSpawn.Instances[0].GetMonsterAttributeListWithMonsterGroup(m_MonsterAttribute.m_Player.m_GroupID);
            // A null ally list returns Failure before the stage check at the end runs.
            if (fightingMonstersList == null)
                return BehaveResult.Failure;

            foreach (MonsterAttribute monsterAttribute in fightingMonstersList) {
                if (monsterAttribute == null)
                    continue;

                if (Vector3.Distance(monsterAttribute.transform.position, this.transform.position) <= m_FightRange) {
                    if (monsterAttribute.m_ThreatList.GetThreatNum() > 0 && m_MonsterAttribute.m_ThreatList.GetThreatNum() <= 0) {
                        RoleAttributeBase targetRoleAttribute = monsterAttribute.m_ThreatList.GetHeadThreatInfo().m_RoleAttribute;

                        // A null head role on any ally ends the action with Failure, which also
                        // skips the stage check.
                        if (targetRoleAttribute == null) {
                            return BehaveResult.Failure;
                        }
                        if (targetRoleAttribute.GetLifeState() != LifeState.LS_Live) {
                            continue;
                        }
                        //隐身状态可能不会被注意到
                        if (targetRoleAttribute.m_RoleSneak) continue;
                        //将同伴的首要目标加入仇恨列表
                        try {
                            if (!targetRoleAttribute.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                                targetRoleAttribute.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);
                            if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(targetRoleAttribute))
                                m_MonsterAttribute.m_ThreatList.AddThreat(targetRoleAttribute, 1);
                        } catch (System.Exception ex) {
                            Debug.LogWarning("+++++++++++++++++++++" + ex);
                        }

                    }
                }
            }
        }
        // Sets the stage to 3 whenever HP is at or below m_LowHpPer of max, overwriting stage 4 as
        // well. For example, 400 of 1000 HP at 0.4 sets stage 3.
        if (m_MonsterAttribute.HPCur <= m_LowHpPer * m_MonsterAttribute.m_HPMax) {
            m_MonsterAttribute.m_StepNow = 3;
        }



        return BehaveResult.Success;
    }

    /// <summary>
    /// 选定目标并释放当前技能
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickSelectATargetDecorator(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        ThreatInfo target = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (target != null && target.m_RoleAttribute != null) {
            if (target.m_RoleAttribute.GetLifeState() != LifeState.LS_Live) {
                return BehaveResult.Failure;
            }
            // Turns to a living head threat, fires the held skill untargeted and drops it from the
            // pool. With no held skill, the action fails.
            if (m_NowUseSkill != null) {
                m_Locomotion.TurnLookAtTarget(target.m_RoleAttribute);
                m_NowUseSkill.FireDown();
                activateSkills.Remove(m_NowUseSkill);
                return BehaveResult.Success;
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// 自动移动移动到目标点
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickMoveToDestinationAction(Tree sender) {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live) {
            return BehaveResult.Failure;
        }

        // With no locomotion component, the action still reports Success.
        if (m_Locomotion) {
            m_Locomotion.CancelLookAtTarget();

            /*Get the destination */
            Vector3 destination = Vector3.zero;

            // Straight paths use m_TargetPos unless it is zero. Other types use the last path
            // point, overridden by m_TargetPosition when set, and Vector3.zero if neither applies.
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
