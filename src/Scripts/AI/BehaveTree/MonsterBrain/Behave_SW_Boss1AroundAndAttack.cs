/*
 * Drives a boss through a BossAround behaviour tree ticked at the tree's frequency while the boss
 * lives. The stage number m_StepNow on the monster chooses which skill slots are candidates.
 * SelectASkill stores a random usable one in m_NowUseSkill, and TickCheckStepsAction dispatches by
 * that skill's RSID to a per-skill action, falling back to following the top-threat player. Most
 * attack actions first test the boss's distance from m_TargetPos against m_MaxFollowDis. Beyond it
 * they reduce threat on the head target and walk the boss back through
 * TickMoveToDestinationAction. TickLookAroundAction registers players in view on both threat lists
 * and forces stage 3 at low health.
 */
using UnityEngine;
using System.Collections;
using Behave.Runtime;
using System.Collections.Generic;

//Boss1的AI脚本
//先随机从准备好的几个技能里选择使用哪个技能
public class Behave_SW_Boss1AroundAndAttack : MonsterBrain, IAgent
{
    Tree m_BehaviorTree;
    //Boss1头盔投掷技能
    public RS_SkillBase m_ShieldTossSkill;
    //Boss1爆炸技能
    public RS_SkillBase m_ExploSkill;
    //Boss1火箭雨箭技能
    public RS_SkillBase m_RainBoneArrowsSkill;
    //Boss1骨牢禁锢范围技能
    public RS_SkillBase m_BonePrisonSkill;
    //Boss1狂战技能
    public RS_SkillBase m_WildSkill;
    //Boss1普通攻击技能
    public RS_SkillBase m_DefaultSkill;
    //Boss1技能数组
    public RS_SkillBase[] m_SkillByStages;
    //Boss1即将使用的技能
    public RS_SkillBase m_NowUseSkill;
    
    //Boss1低血血量上限
    public float m_LowHpPer = 0.4f;

    /// <summary>
    /// 选择一个Boss1的技能，准备使用
    /// </summary>
    public void SelectASkill()
    {
        // Stages 0 to 4 each rebuild the candidate array; any other stage value keeps the array
        // from the previous call.
        switch (m_MonsterAttribute.m_StepNow)
        {
            case 0:
                m_SkillByStages = new RS_SkillBase[1];
                // Stage 0 takes GetFBDefaultSkill rather than the m_DefaultSkill field.
                // TickCheckStepsAction only runs the default action when the chosen skill's RSID
                // is RS_NormalCut.
                m_SkillByStages[0] = GetFBDefaultSkill();
                break;
            case 1:
                m_SkillByStages = new RS_SkillBase[1];
                m_SkillByStages[0] = this.m_ShieldTossSkill;
                break;
            case 2:
                m_SkillByStages = new RS_SkillBase[2];
                m_SkillByStages[0] = this.m_RainBoneArrowsSkill;
                m_SkillByStages[1] = this.m_BonePrisonSkill;
                break;
            case 3:
                m_SkillByStages = new RS_SkillBase[3];
                m_SkillByStages[0] = this.m_ShieldTossSkill;
                m_SkillByStages[1] = this.m_RainBoneArrowsSkill;
                m_SkillByStages[2] = this.m_BonePrisonSkill;
                break;
            case 4:
                m_SkillByStages = new RS_SkillBase[4];
                m_SkillByStages[0] = this.m_ShieldTossSkill;
                m_SkillByStages[1] = this.m_RainBoneArrowsSkill;
                m_SkillByStages[2] = this.m_BonePrisonSkill;
                m_SkillByStages[3] = this.m_WildSkill;
                break;
        }
        // A candidate must report SR_OK and have StartSkillMark set. The Contains check keeps one
        // entry when two slots hold the same skill.
        ArrayList SkillArray = new ArrayList();
        foreach (RS_SkillBase bs in m_SkillByStages)
        {
            if (bs.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK && bs.StartSkillMark)
            {
                if (!SkillArray.Contains(bs))
                    SkillArray.Add(bs);
            }
        }
        RS_SkillBase skill = null;
        if 
            (SkillArray.Count > 0)
        {
            // The integer Random.Range excludes its upper bound. With three usable candidates, id
            // is 0, 1 or 2.
            int id= Random.Range(0, SkillArray.Count);
            skill = SkillArray[id] as RS_SkillBase;
            // m_NowUseSkill is only replaced when something is usable. With no candidate it keeps
            // the previous selection, which TickCheckStepsAction then tries again.
            m_NowUseSkill = skill;
        }
    }

    IEnumerator Start()
    {
        // The tick loop runs while the tree exists; AIUpdate skips ticking while the boss is dead.
        m_BehaviorTree = BLBehaveMonsterBrain.InstantiateTree((int)BLBehaveMonsterBrain.TreeType.BossAround, this);
        while (Application.isPlaying && m_BehaviorTree != null)
        {
            yield return new WaitForSeconds(1.0f / m_BehaviorTree.Frequency);
            AIUpdate();
        }
    }

    public void AIUpdate()
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
            return;

        m_BehaviorTree.Tick();
    }

    public BehaveResult Tick(Tree sender, bool init)
    {
        // Fallback for tree nodes without a dedicated handler. It logs the node ID as an action or
        // decorator name and returns Success.
        Debug.Log("Get ticked by unhandled " + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? "action " : "decorator ") + (BLBehaveMonsterBrain.IsAction(sender.ActiveID) ? ((BLBehaveMonsterBrain.ActionType)sender.ActiveID).ToString() : ((BLBehaveMonsterBrain.DecoratorType)sender.ActiveID).ToString()));
        return BehaveResult.Success;
    }

    public void Reset(Tree sender)
    {
    }

    public int SelectTopPriority(Tree sender, params int[] IDs)
    {
        // Returns the first ID passed, so tree order alone sets priority.
        return IDs[0];
    }

    IEnumerator SelectSkill()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            SelectASkill();
        }
    }

    /// <summary>
    /// Boss1检测自己身上的技能剩余时间的动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickCheckStepsAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure;}
        //主要调用函数
        //默认选择的技能
        SelectASkill();
        //如果已经选择了技能
        if (null != m_NowUseSkill)
        {
            //如果选定的技能是头盔投掷
            if (m_NowUseSkill.RSID == StaticData.RoleSkills.RS_FB_BossShieldToss)
            {
                // Only a successful skill action ends the tick with Success.
                if (TickUseShieldTossSkillAction(sender) == BehaveResult.Success)
                {
                    return BehaveResult.Success;
                }
            }
            //如果选定的技能是白骨箭雨
            else if (m_NowUseSkill.RSID == StaticData.RoleSkills.RS_FB_BossRainBoneArrows)
            {
                if (TickUseWhiteBoneArrowaSkillAction(sender) == BehaveResult.Success)
                {
                    return BehaveResult.Success;
                }
            }
            //如果选定的技能是骨牢禁锢
            else if (m_NowUseSkill.RSID == StaticData.RoleSkills.RS_FB_BossBonePrison)
            {
                if (TickUseBonePrisonSkillAction(sender) == BehaveResult.Success)
                {
                    return BehaveResult.Success;
                }
            }
            //如果选定的技能是普通攻击
            else if (m_NowUseSkill.RSID == StaticData.RoleSkills.RS_NormalCut)
            {
                if (TickUseDefaultSkillAction(sender) == BehaveResult.Success)
                {
                    return BehaveResult.Success;
                }
            }
        }
        //调用两个子函数，吸取仇恨和跟随目标以及使用普通攻击
        TickFollowTargetAction(sender);
        // Failure is returned even when following succeeded, so the tree treats a tick without a
        // fired skill as failed.
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Boss1跟随目标行走动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickFollowTargetAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        //选取当前仇恨值最高的玩家作为攻击目标
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        //如果存在相应的目标
        if (null != ti && null != ti.m_RoleAttribute)
        {
            // A dead head target loses threat and the boss walks back, so the next head of the
            // list becomes the target.
            if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            {
                //吸收掉仇恨值
                TickDecThreatAction(sender);
                //画移动的线路
                TickMoveToDestinationAction(sender);
                return BehaveResult.Failure;
            }
            // Measures the boss's distance from its anchor m_TargetPos, not from the player. For
            // example, with m_MaxFollowDis 15, the boss keeps chasing until it is 15 units from
            // the anchor, however far the player is.
            var dis = Vector3.Distance(m_MonsterAttribute.transform.position, m_TargetPos);
            //如果与当前目标的距离小于允许追击的最大距离，就继续追击
            if (dis <= m_MaxFollowDis)
            {
                //让三维空间的物体丛出发点移动到终点,并伴有一个加速度和减速度
                m_Locomotion.FollowTarget(ti.m_RoleAttribute);
                return BehaveResult.Success;
            }
            else//如果大于，就吸收掉仇恨值
            {
                TickDecThreatAction(sender);
                TickMoveToDestinationAction(sender);
                return BehaveResult.Failure;
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Boss逐渐吸收仇恨值
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickDecThreatAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        //选取当前仇恨值最高的玩家作为攻击目标
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        //如果当前目标存在
        if (null != ti && null != ti.m_RoleAttribute)
        {
            // Exceptions from the threat list are logged and end in Failure.
            try
            {
                //如果Boss.m_ThreatInfoDic当前对象列表，包含当前玩家
                if (m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(ti.m_RoleAttribute))
                {
                    //吸收掉这个玩家的仇恨值
                    m_MonsterAttribute.m_ThreatList.DecThreat(ti.m_RoleAttribute, -1);
                    return BehaveResult.Success;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(" ++++++++++++" + e);
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Boss1使用技能动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseDefaultSkillAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        //选择当前威胁列表中的最高仇恨值的玩家作为目标
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        //如果目标存在
        if (null != ti && null != ti.m_RoleAttribute)
        {
            if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            { return BehaveResult.Failure; }
            //检查BOSS和目标玩家的距离
            var distance = Vector3.Distance(ti.m_RoleAttribute.transform.position, m_MonsterAttribute.transform.position);
            //检查BOSS和BOSS出生点的距离，赋给dis
            var dis = Vector3.Distance(m_TargetPos, m_MonsterAttribute.transform.position);
            //如果BOSS和BOSS出生点的距离小于允许范围
            if (dis <= m_MaxFollowDis)
            {
                //如果拥有对应的技能
                if (null != m_DefaultSkill)
                {
                    //从出发点看向终点
                    m_Locomotion.TurnLookAtTarget(ti.m_RoleAttribute);
                    //如果使用技能的最佳距离大于目标的当前距离，就发动相应的技能
                    if (m_DefaultSkill.IsInBestDistance(distance))
                    {
                        //当前使用默认技能
                        m_DefaultSkill.FireDown(ti.m_RoleAttribute);
                        // Success only when the skill actually fires; turning and following alone
                        // end in Failure.
                        return BehaveResult.Success;
                    }
                    else//如果发动技能的最佳距离大于当前目标的距离，就让BOSS朝着目标跟随过去
                    {
                        //朝着目标移动过去
                        m_Locomotion.FollowTarget(ti.m_RoleAttribute);
                    }
                }
            }
            else//如果超出允许范围，就吸收当前玩家仇恨值，并且向出发点移动
            {
                TickDecThreatAction(sender);
                TickMoveToDestinationAction(sender);
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Boss1使用骨牢禁锢技能动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseBonePrisonSkillAction(Tree sender)
    {
        //如果已对仇恨目标发动技能
        if (TickSelectATargetDecorator(sender) == BehaveResult.Success)
        {
            return BehaveResult.Success;
        }
        //获取当前Boss的玩家攻击组
        PlayerGroup playerGroup = PlayerGroup.GetPlayerGroup(m_MonsterAttribute.m_Player.m_GroupID);
        //如果存在当前Boss的玩家攻击组
        if (null != playerGroup && playerGroup.m_PlayerInfo.Count > 0)
        {
            //遍历玩家列表
            foreach (PlayerInfo player_info in playerGroup.m_PlayerInfo)
            {
                //如果玩家存在
                if (null != player_info.m_RoleAttribute)
                {
                    // The first dead player met ends the whole scan with Failure rather than being
                    // skipped.
                    if (player_info.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
                    { return BehaveResult.Failure; }
                    //检查当前Boss和当前玩家的距离
                    float distance = Vector3.Distance(m_MonsterAttribute.transform.position, player_info.m_RoleAttribute.transform.position);
                    //检查当前Boss和Boss出生点的距离，赋给dis
                    float dis = Vector3.Distance(m_TargetPos, m_MonsterAttribute.transform.position);
                    //如果Boss和Boss出生点的距离小于允许范围
                    if (dis <= m_MaxFollowDis)
                    {
                        //如果当前玩家和Boss的距离小于最佳发动距离
                        if (m_NowUseSkill.IsInBestDistance(distance))
                        {
                            m_NowUseSkill.FireDown(player_info.m_RoleAttribute);
                            return BehaveResult.Success;
                        }
                    }
                    else//如果当前距离大于最大范围
                    {
                        //吸收当前Boss下的当前玩家的仇恨值
                        TickDecThreatAction(sender);
                        //让Boss向着出发点移动
                        TickMoveToDestinationAction(sender);
                    }
                }
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Boss1使用火箭雨箭技能的动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseWhiteBoneArrowaSkillAction(Tree sender)
    {
        // Checks only the target's life, not the boss's own, and fires the skill without a target
        // whenever the boss is within the leash.
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (ti != null && null != ti.m_RoleAttribute)
        {
            if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            { return BehaveResult.Failure; }
            float dis = Vector3.Distance(m_TargetPos, m_MonsterAttribute.transform.position);
            if (dis <= m_MaxFollowDis)
            {
                m_NowUseSkill.FireDown();
                return BehaveResult.Success;
            }
            else
            {
                TickDecThreatAction(sender);
                TickMoveToDestinationAction(sender);
            }
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Boss1使用头盔投掷技能的动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickUseShieldTossSkillAction(Tree sender)
    {
        // Picks among players at or below m_LowHpPer of their maximum HP. At 0.4 and 1000 maximum
        // HP, that means 400 HP or less. The target is the first player after sorting with
        // PlayerInfoHPComparer.
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        //新建玩家的List
        List<PlayerInfo> players = new List<PlayerInfo>();
        players.Clear();
        //获取当前Boss的玩家攻击组
        PlayerGroup playerGroup = PlayerGroup.GetPlayerGroup(m_MonsterAttribute.m_Player.m_GroupID);
        RoleAttributeBase target = null;
        //如果存在当前Boss的玩家攻击组
        if (null != playerGroup)
        {
            //遍历玩家列表
            foreach (PlayerInfo player_info in playerGroup.m_PlayerInfo)
            {
                //如果玩家存在，且玩家血量不高于低血比例，且玩家不在玩家成员的List中
                if (player_info != null 
                    && null != player_info.m_RoleAttribute 
                    && player_info.m_RoleAttribute.HPCur <= this.m_LowHpPer * player_info.m_RoleAttribute.m_HPMax 
                    && !players.Contains(player_info))
                {
                    players.Add(player_info);
                }
            }
        }
        //如果存在队友
        if (players.Count > 0)
        {
            //实例化血量比较器
            PlayerInfo.PlayerInfoHPComparer HPComparer = new PlayerInfo.PlayerInfoHPComparer();
            //比较队友的血量
            players.Sort(HPComparer);
        }
        //让目标是血量最低的低血队友
        if (players.Count > 0 && players[0].m_RoleAttribute != null)
        {
            target = players[0].m_RoleAttribute;
            //如果选中的玩家已经不在存活状态，则返回失败
            if (target.GetLifeState() != LifeState.LS_Live)
            { return BehaveResult.Failure; }
            //检查BOSS和目标的距离，赋给distance
            float distance = Vector3.Distance(m_MonsterAttribute.transform.position, target.transform.position);
            //检查BOSS和BOSS出生点的距离，赋给dis
            float dis = Vector3.Distance(m_TargetPos, m_MonsterAttribute.transform.position);
            //如果boss和boss的出生点距离小于技能允许范围
            if (dis <= m_MaxFollowDis)
            {
                //朝着目标移动过去
                m_Locomotion.FollowTarget(target);
                // The boss follows the target within the leash on every tick. It fires only when a
                // skill is selected, fistAccount is set and the target is in the skill's best
                // distance.
                if (null != m_NowUseSkill && m_MonsterAttribute.fistAccount && m_NowUseSkill.IsInBestDistance(distance))
                {
                    m_Locomotion.TurnLookAtTarget(target);
                    m_NowUseSkill.FireDown(target);
                    // Each successful toss starts its own delayed explosion, so repeated tosses
                    // stack pending explosions.
                    StartCoroutine(ExplosionSkill(target));
                    return BehaveResult.Success;
                }
            }
            else
            {
                TickDecThreatAction(sender);
                TickMoveToDestinationAction(sender);
            }
        }
        
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Boss1技能释放
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    IEnumerator ExplosionSkill(RoleAttributeBase target)
    {
        // After five seconds, the boss turns toward the same target and discharges the explosion
        // skill through the skill controller rather than firing it directly.
        yield return new WaitForSeconds(5);
        if (m_ExploSkill && target != null)
        {
            m_Locomotion.TurnLookAtTarget(target);
            m_MonsterAttribute.m_SkillControl.DischargeSkill(m_ExploSkill, target);
        }
    }

    /// <summary>
    /// Boss1索敌动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickLookAroundAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        //检查Boss的视距是否大于0
        if (m_ViewRange > 0)
        {
            RoleAttributeBase[] players = SpawnPlayerInGroup.Instance.GetRoleAttributes();
            if (players == null)
            { return BehaveResult.Failure; }
            //访问当前攻击组成员的时候，
            foreach (RoleAttributeBase player in players)
            {
                //如果为空就跳转执行下一个循环
                if (player == null)
                {
                    continue;
                }
                //超出纵向视野的玩家跳过
                float heightDiff = player.transform.position.y - transform.position.y;
                // Vertical window of plus or minus m_YViewRange. With m_YViewRange 3, a player 4
                // units above is skipped even within the view range.
                if (heightDiff > m_YViewRange || heightDiff < -m_YViewRange)
                {
                    continue;
                }
                //超出视距的玩家跳过
                if (Vector3.Distance(player.transform.position, transform.position) > m_ViewRange)
                {
                    continue;
                }
                //将boss攻击仇恨值列表和boss仇恨列表关联起来
                try
                {
                    //boss攻击仇恨值列表将boss添加进值中
                    if (!player.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
                        player.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);
                    //Boss添加玩家进仇恨值列表
                    if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(player))
                        m_MonsterAttribute.m_ThreatList.AddThreat(player, 1);
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("+++++++++++++++++" + e);
                }
            }
        }
        //如果Boss血量不高于低血比例
        if(m_MonsterAttribute.HPCur <= m_LowHpPer * m_MonsterAttribute.m_HPMax)
        {
            m_MonsterAttribute.m_StepNow = 3;
        }
        //让Boss使用默认技能
        TickUseDefaultSkillAction(sender);
        // Success whenever the scan completes, whether or not the default attack fired.
        return BehaveResult.Success;
    }

    /// <summary>
    /// Boss1选择一个目标的动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickSelectATargetDecorator(Tree sender)
    {
        // Success for any live head target, including one beyond the leash, where the boss neither
        // moves nor attacks. Failure for a dead target. With no target, the boss walks back and
        // fails.
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        //攻击当前仇恨值最高的玩家
        ThreatInfo ti = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
        if (ti != null && null != ti.m_RoleAttribute)
        {
            if (ti.m_RoleAttribute.GetLifeState() != LifeState.LS_Live)
            { return BehaveResult.Failure; }
            //检查Boss当前位置和Boss出生点的距离，赋给dis
            var dis = Vector3.Distance(m_MonsterAttribute.transform.position, m_TargetPos);
            if (dis <= m_MaxFollowDis)
            {
                //让Boss的战斗引擎朝着玩家跟踪过去
                m_Locomotion.FollowTarget(ti.m_RoleAttribute);
                if (m_NowUseSkill != null)
                {
                    //朝着目标玩家看过去
                    m_Locomotion.TurnLookAtTarget(ti.m_RoleAttribute);
                    //技能走过去
                    m_NowUseSkill.FireDown(ti.m_RoleAttribute);
                    return BehaveResult.Success;
                }
            }
            return BehaveResult.Success;
        }
        else
        {
            TickMoveToDestinationAction(sender);
            return BehaveResult.Failure;
        }
    }

    /// <summary>
    /// Boss1设置移动到目的地的动作
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    public BehaveResult TickMoveToDestinationAction(Tree sender)
    {
        if (m_MonsterAttribute.GetLifeState() != LifeState.LS_Live)
        { return BehaveResult.Failure; }
        if (m_Locomotion)
        {
            //取消看向目标
            m_Locomotion.CancelLookAtTarget();
            Vector3 destination = Vector3.zero;
            //如果不采用寻路规则的方式移动直接赋予目标点
            if (m_PathType == LinkedPointPathComponent.PathType.PT_Straight)
            {
                if (m_TargetPos != Vector3.zero)
                {
                    destination = m_TargetPos;
                }
            }
            //如果采用寻路规则的方式，先赋给终点
            else
            {
                if (m_PointPath != null && m_PointPath.Points.Length > 0)
                {
                    destination = m_PointPath.Points[m_PointPath.Points.Length - 1];
                }
                if (m_TargetPosition)
                {
                    destination = m_TargetPosition.position;
                }
            }
            //让Boss的移动引擎依次从终点移动出发点
            m_Locomotion.MoveTo(destination, m_PointPath, m_PathType);
        }
        return BehaveResult.Success;
    }

}
