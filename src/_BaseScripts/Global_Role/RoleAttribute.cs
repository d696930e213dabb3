/*
 * Tracks a player character's equipment stats and runs its death cycle: losing all HP turns the
 * hero into a beast form, and from there it is either rescued or finally killed. Equipment,
 * carried fight props and gems are summed into the *Equip fields by UpdateEquipValue, and
 * UpdateAttribute combines base, equipment, buff and star-config values into the final stats. When
 * HP runs out, OnHPEmpty sets LS_WaitDead, swaps the human meshes for m_MeshAnimals and starts
 * CheckOtherHitMe, which polls nearby live roles. A same-camp role in range triggers GoLive, an
 * enemy triggers GoDead, and a timeout triggers GoToDead. Each of these runs its RPC handler
 * directly in stand-alone mode or asks the server, and RPC_GoDead then rebroadcasts RPC_OnGoDead
 * to the group's players.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static StaticData;

/// <summary>
/// Builds on RoleAttributeBase, which supplies the base, buff and current-value fields that this
/// class combines with its own equipment totals.
/// </summary>
public class RoleAttribute : RoleAttributeBase
{
    #region 装备属性
    /// <summary>
    /// UpdateAttribute computes each stat as (1 + ratio sums) × (base + flat sums), so an equipment
    /// ratio of 0.1 adds ten percent of the summed flat value.
    /// </summary>
    public float m_PowerEquip;            //装备力量
    public float m_PowerEquipPer;         //装备力量比率
    public float m_AgilityEquip;          //装备敏捷
    public float m_AgilityEquipPer;       //装备敏捷比率
    public float m_EnduranceEquip;        //装备耐力
    public float m_EnduranceEquipPer;     //装备耐力比率
    public float m_IntelligenceEquip;     //装备智力
    public float m_IntelligenceEquipPer;  //装备智力比率
    /// <summary>
    /// UpdateEquipValue adds to the HP, MP, physical damage, magic damage, crit rate and crit hurt
    /// totals in this block; UpdateAttribute reads all of them.
    /// </summary>
    float m_HPEquip;                      //装备生命值
    float m_HPEquipPer;                   //装备生命值比率
    float m_MPEquip;                      //装备魔法值
    float m_MPEquipPer;                   //装备魔法值比率
    float m_ThewEquip;                    //装备体力值
    float m_ThewEquipPer;                 //装备体力值比率
    float m_HPResumeEquip;                //装备每秒生命值恢复
    float m_HPResumeEquipPer;             //装备每秒生命值恢复比率
    float m_HPResumePerEquip;             //装备每秒生命值百分比恢复
    float m_MPResumeEquip;                //装备每秒魔法值恢复
    float m_MPResumeEquipPer;             //装备每秒魔法值恢复比率
    float m_MPResumePerEquip;             //装备每秒魔法值百分比恢复
    float m_ThewResumeEquip;              //装备每秒体力值恢复
    float m_ThewResumeEquipPer;           //装备每秒体力值恢复比率
    float m_PDEquip;                      //装备物理伤害
    float m_PDEquipPer;                   //装备物理伤害比率
    float m_PREquip;                      //装备物抗
    float m_PREquipPer;                   //装备物抗比率
    float m_MDEquip;                      //装备魔力伤害
    float m_MDEquipPer;                   //装备魔力伤害比率
    float m_MREquip;                      //装备魔抗
    float m_MREquipPer;                   //装备魔抗比率
    float m_CriRateEquip;                 //装备暴击率
    float m_CriRateEquipPer;              //装备暴击率比率
    float m_CriHurtEquip;                 //装备暴击伤害
    float m_CriHurtEquipPer;              //装备暴击伤害比率
    float m_CriPpEquip;                   //装备暴击概率
    float m_ArmorPpEquip;                 //装备无视物抗概率
    float m_ResPpEquip;                   //装备无视魔抗概率
    float m_ArmorPpPerEquip;              //装备无视物抗比率概率
    float m_ResPpPerEquip;                //装备无视魔抗比率概率
    float m_MSEquip;                      //装备移动速度
    float m_MSEquipPer;                   //装备移动速度比率
    float m_ASCEquip;                     //装备攻速
    float m_ASCEquipPer;                  //装备攻速比率

    /// <summary>
    /// These flat and ratio damage and defence bonuses are added straight to the buff values in
    /// UpdateAttribute, with no multiplier.
    /// </summary>
    float m_DamageEquip;				//装备伤害buff
    float m_DefenceEquip;				//装备减伤buff
    float m_DamagePerEquip;				//装备伤害比buff
    float m_DefencePerEquip;			//装备减伤比buff
    #endregion

    /// <summary>
    /// 存储人物升级模型
    /// </summary>
    public GameObject[] m_MeshHumans;
    /// <summary>
    /// 存储人物异兽模型
    /// </summary>
    public GameObject[] m_MeshAnimals;
    /// <summary>
    /// 异兽状态下可以通用的效果
    /// </summary>
    public EffectController m_OtherHitMeEffect;
    /// <summary>
    /// 人变异兽的过渡效果
    /// </summary>
    public GameObject m_ChangeAnimalEffect;
    /// <summary>
    /// OnDoDead and RPC_OnGoLive spawn a new effect only while this is unset or destroyed, whereas
    /// WaitDead and RPC_OnWaitDead overwrite it every time.
    /// </summary>
    private GameObject m_ChangeAnimalEffectIns;
    /// <summary>
    /// 功神出生特效
    /// </summary>
    public GameObject m_RoleBornEffect;

    /// <summary>
    /// Stand-alone OnHPEmpty outside FB adds this buff for m_AnimalMaxTime, and DeadPlayer removes
    /// it.
    /// </summary>
    public BuffIDs m_AnimalBuffID = BuffIDs.Buff_Change2Animal;			//一段时间内异兽的buff
    /// <summary>
    /// Zero acts like a negative value, because CheckOtherHitMe only times out when this is greater
    /// than 0; SetWaitDeadTime overwrites it.
    /// </summary>
    public float m_AnimalMaxTime = 6.0f;				//异兽阶段最大存在时间，小于0则一直存在
    /// <summary>
    /// Only stand-alone OnDoDead reads this, and zero also disables the automatic relive because
    /// the check is greater than 0.
    /// </summary>
    public float m_WaitReliveTime = 10.0f;				//异兽状态配置的复活强制时间，小于0则不自动复活
    /// <summary>
    /// CheckOtherHitMe compares this with Vector3.Distance, so a live role 1.9 units away counts as
    /// touching the beast at the default of 2.0, while one exactly 2.0 away does not.
    /// </summary>
    public float m_HitCheckDistance = 2.0f;				//死亡在一定时间后会自动检测周围角色，与当前角色
    //共有攻击时间的判断范围
    /// <summary>
    /// 连击效果组
    /// </summary>
    public BuffIDs[] m_CristalEnergeEffectBuffList;
    /// <summary>
    /// 当前能量增加Buff
    /// </summary>
    private BuffIDs m_EnergeEffectBuffCur;
    /// <summary>
    /// 下一级能量增加Buff
    /// </summary>
    private BuffIDs m_EnergeEffectBuffNext;
    /// <summary>
    /// 能量增加的时候让人物有反应，主要也是防止一个能量增加后立即达到下一个等级
    /// </summary>
    private float m_CristalEnergeCur = 0f;
    public float m_CristalEnergeLine = 100f;			//方法爆气的线
    public float m_CristalEnergePerCount = 1.0f;		//击杀怪物获得水晶石的基准比例	
    /// <summary>
    /// 能量少于阀值之后是否自动获得增幅效果
    /// </summary>
    public bool m_IsAutoDoCristalEnergeEffect = true;
    
    public delegate void Call_OnAddCristalEnerge(float cur, float line);
    public event Call_OnAddCristalEnerge OnAddCristalEnerge;

    /// <summary>
    /// Holds the role that emptied this character's HP or MP; RPC_GoDead credits its player as the
    /// killer, and stand-alone OnDoDead clears it.
    /// </summary>
    RoleAttributeBase m_PlayerMakeMeAnimal;
    public AudioClip m_CristalEnergeAudio;
    /// <summary>
    /// 临时增加挡在GUIMANAGE上的物体
    /// </summary>
    public CharacterArrowTip m_ArrowTip;

    /// <summary>
    /// Both tables are loaded lazily and then cached, so a later change of player level does not
    /// reload the star config.
    /// </summary>
    HeroAttrDefault _HeroAttr = null;
    StrongStarCfg _StrongStarCfg = null;
    public GameObject ImprisonCollider;
    /// <summary>
    /// Latch that lets the FB game-over check in OnHPEmpty run at most once per component instance;
    /// nothing shown here resets it.
    /// </summary>
    private bool isOver;
    /// <summary>
    /// A positive canTurn starts the dizzy animation and any other value plays the end action, then
    /// the base implementation runs. The CharacterAnimation is looked up in the children the first
    /// time it is needed.
    /// </summary>
    protected override void DoCanTurn(int canTurn)
    {
        if (canTurn > 0)
        {
            if (!m_CharacterAnimation)
            {
                m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
            }
            if (m_CharacterAnimation)
            {
                m_CharacterAnimation.PlaySkillAniStart(Actions.dizzy, 1.0f);
            }
        }
        else
        {
            if (!m_CharacterAnimation)
            {
                m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
            }
            if (m_CharacterAnimation)
            {
                m_CharacterAnimation.PlaySkillAniStart(Actions.end, 1.0f);
            }
        }
        base.DoCanTurn(canTurn);
    }

    /// <summary>
    /// For remote roles, ChaHeadText.AddLifeName gets the first try at filling m_StaticNickName.
    /// When it returns false, or for the local role, a nickname prefab is instantiated only if none
    /// exists yet, 2.8 units above the local player (with its own UIPanel) or 3.2 above others, and
    /// is parented to this transform.
    /// </summary>
    public override void SetNetWorkPlayer(RoleInfo player)
    {
        base.SetNetWorkPlayer(player);
        if (!IsMine() && ChaHeadText.AddLifeName(transform, m_StaticNickNamePrefab, 3.2f, ref m_StaticNickName))
        {
        }
        else if (m_StaticNickNamePrefab != null && m_StaticNickName == null)
        {
            if (IsMine())
            {
                m_StaticNickNamePrefabIns = Instantiate(m_StaticNickNamePrefab, this.transform.position
                    + Vector3.up * 2.8f, this.transform.rotation) as GameObject;
                m_StaticNickNamePrefabIns.AddComponent<UIPanel>();
            }
            else
            {
                m_StaticNickNamePrefabIns = Instantiate(m_StaticNickNamePrefab, this.transform.position
                    + Vector3.up * 3.2f, this.transform.rotation) as GameObject;
                // player must be a PlayerInfo here, or the cast throws.
                m_StaticNickNamePrefabIns.GetComponent<StaticTextEffect>().UpdateVIPLvl(this, ((PlayerInfo)player).m_VIPLvl); 
            }

            m_StaticNickNamePrefabIns.transform.parent = this.transform;
            m_StaticNickName = m_StaticNickNamePrefabIns.GetComponent<StaticTextEffect>();
        }

        // Both an existing and a newly created nickname get the target, nick, camp and VIP level,
        // so calling this method again refreshes them.
        m_StaticNickName.SetRoleTarget(this, player.m_Nick, 0.04f, player.m_Camp);

        m_StaticNickName.UpdateVIPLvl(this, ((PlayerInfo)player).m_VIPLvl); 
    }
    /// <summary>
    /// Removes the StaticTextEffect component and the spawned nickname object, each only if
    /// present, before the base teardown.
    /// </summary>
    public override void OnDestroy()
    {
        if (null != m_StaticNickName)
        {
            Destroy(m_StaticNickName);
        }
        if (m_StaticNickNamePrefabIns != null)
        {
            DestroyObject(m_StaticNickNamePrefabIns);
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Beast meshes start hidden; WaitDead and RPC_OnWaitDead activate them, and OnDoDead and
    /// RPC_OnGoLive hide them again.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        //初始化异兽模型
        foreach(GameObject go in m_MeshAnimals)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the current and next combo buff IDs sent as ints. On the owning client only, it tells
    /// warGUIcontinuousFire to move from the current buff prefab to the next; if either prefab or
    /// its BuffBase is missing, the UI is left unchanged.
    /// </summary>
    [RPC]
    void RPC_SyncComboBuff(int EnergeEffectBuffCur, int EnergeEffectBuffNext)
    {
        m_EnergeEffectBuffCur = (BuffIDs)EnergeEffectBuffCur;
        m_EnergeEffectBuffNext = (BuffIDs)EnergeEffectBuffNext;
        if (warGUIcontinuousFire.Instance && IsMine())
        {
            GameObject pgo = m_BuffControl.GetBuffPrefab(m_EnergeEffectBuffCur);
            BuffBase bb = pgo ? pgo.GetComponent<BuffBase>() : null;
            if (!bb)
                return;

            pgo = m_BuffControl.GetBuffPrefab(m_EnergeEffectBuffNext);
            if (pgo == null)
            {
                Debug.LogWarning("There is no BuffPrefab " + m_EnergeEffectBuffNext);
            }
            BuffBase newBb = pgo ? pgo.GetComponent<BuffBase>() : null;
            if (!newBb)
                return;

            warGUIcontinuousFire.Instance.BuffChang(bb, newBb);
        }
    }

    /// <summary>
    /// True only for a player-type role whose RoleInfo objid equals RoleInfo.SelfObjID; any
    /// exception thrown during the check counts as not mine.
    /// </summary>
    public override bool IsMine()
    {
        try
        {
            if (m_ObjAttributeType != ObjAttributeType.OAT_Player)
                return false;

            if (m_Player == null)
                return false;

            return m_Player.objid == RoleInfo.SelfObjID;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Player-type robots report their IsLocalRobot flag; non-robots and non-player roles return
    /// false.
    /// </summary>
    public override bool RobotIsMine()
    {
        if (m_ObjAttributeType != ObjAttributeType.OAT_Player)
            return false;

        if (m_Player == null)
            return false;

        if (!IsRobot())
            return false;

        return m_Player.IsLocalRobot;
    }

    /// <summary>
    /// For the local player, rebuilds the equipment totals in order: avatar equipment, then the
    /// fight props carried for this vocation, then the gem sets, all summed through
    /// UpdateEquipValue. Remote roles only run the base reset.
    /// </summary>
    public override void ResetAttribute()
    {
        if (IsMine())										//如果已经是玩家身份
        {
            // Clearing first keeps repeated resets from stacking the same items' bonuses.
            ResetEquipValue();								//初始化装备属性
            UpdateEquipAttribute(AvatorItemHelper.GetAvatorEquip((RoleAct)m_Vocation, true));
            LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
			if(null != user){
				List<AbsPacketItem> lst = null;
				// TryGetValue leaves lst null when this vocation has no entry, and
				// UpdateFightPropAttribute returns early on null.
				user.fightUseProp.TryGetValue(m_Vocation, out lst);
				UpdateFightPropAttribute(lst);					//根据战斗携带装备配置装备属性
				UpdateGemsAttribute(user.GetGemSets(m_Vocation));
			}

        }

        base.ResetAttribute();
    }

    public override void OnRelive(Vector3 pos, int lev)      //覆写OnRelive方法
    {
        //重置激活技能列表(重置技能状态对象)
        //由于可能在重生时是异兽，所以这个值在OnRelive之前可能已经被OnChangeBeHuman赋值了
        //由于OnDead会重置技能状态，会让重生过来的角色一直处于不可行动状态
        if (m_SkillControl.m_ActivateSkillList.Count > 0)
        { m_SkillControl.m_ActivateSkillList.Clear(); }
        //播放idle动画
        if (!m_CharacterAnimation)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
        if (m_CharacterAnimation)
        {
            m_CharacterAnimation.SkillStop();
            m_CharacterAnimation.AnimationPlay(Actions.idle);
        }

        // A character on a skate carrier is taken off it through OnPlayerCarrier before the base
        // relive runs.
        if (GetComponent<CharacterOperateDriving>().m_Carrier == CharacterOperateDriving.Carrier.Skate)
        {
            GetComponent<CharacterOperateDriving>().OnPlayerCarrier();
        }
        base.OnRelive(pos, lev);
    }

    #region 装备
    /// <summary>
    /// Each item's PropItem is looked up by propId and added at the item's level; unlike the
    /// fight-prop list, this list must not be null.
    /// </summary>
    public void UpdateEquipAttribute(List<AvatarEquipItem> equipList)
    {
        foreach (AvatarEquipItem item in equipList)
        {
            PropItem pi = PropItemHelper.GetGamePropItem(item.propId);
            UpdateEquipValue(pi, item.level);
        }
    }

    /// <summary>
    /// A null list means nothing is carried, and null entries are skipped.
    /// </summary>
    public void UpdateFightPropAttribute(List<AbsPacketItem> fightProps)
    {
        if(null == fightProps){
        	return;
        }
        foreach (AbsPacketItem item in fightProps)
        {
            if (item == null)
            {
                continue;
            }

            PropItem pi = PropItemHelper.GetGamePropItem(item.propId);
            UpdateEquipValue(pi, item.level);
        }
    }

    /// <summary>
    /// Gem IDs of zero or below are skipped; gems are added at level 0, which gives a scaling
    /// factor of 1.
    /// </summary>
    public void UpdateGemsAttribute(int[] gems)            //根据宝石组，更新属性
    {
        if (gems != null)
        {
            foreach (int gemId in gems)
            {
                if (gemId > 0)
                {
                    PropItem pi = PropItemHelper.GetGamePropItem(gemId);
                    UpdateEquipValue(pi, 0);
                }
            }
        }
    }

    #endregion 装备

    /// <summary>
    /// Marks the role as protected and asks every child with a SetMaterialState handler to switch
    /// to the protected look; DontRequireReceiver lets children without a handler ignore it.
    /// </summary>
    public override void DoProtectedEffect()
    {
        m_IsInitProtect = true;
        BroadcastMessage("SetMaterialState", MaterialControlState.MS_Protected, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reverse of DoProtectedEffect: clears the flag and restores the normal material state.
    /// </summary>
    public override void DoNormalEffect()
    {
        m_IsInitProtect = false;
        BroadcastMessage("SetMaterialState", MaterialControlState.MS_Normal, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// After the base protection starts, this spawns the born effect, clamps negative HP and MP to
    /// 0, restores layerOld, and puts a PlayerInfo with Skate == 1 back on the skate.
    /// </summary>
    protected override void OnInitProtected()
    {
        base.OnInitProtected();
        if (m_RoleBornEffect)
        {
            GameObject go = Instantiate(m_RoleBornEffect, this.transform.position,
                this.transform.rotation) as GameObject;
        }
        if (m_HPCur < 0) m_HPCur = 0;
        if (m_MPCur < 0) m_MPCur = 0;

        gameObject.layer = layerOld;
        // OnInitLive is invoked by name after half a second, so the method must keep exactly that
        // name.
        Invoke("OnInitLive", 0.5f);
        if (m_Player is PlayerInfo && ((PlayerInfo)m_Player).Skate == 1)
        {
            GetComponent<CharacterOperateDriving>().OnSkate();
        }
    }


    /// <summary>
    /// Hits are resolved on the client that owns the role: the local player, or a robot this client
    /// runs.
    /// </summary>
    public override bool IsAccountSkillHit()
    {
		return IsMine() || RobotIsMine() ;
    }

    /// <summary>
    /// Remote roles that can still act (m_CanTurn == 0) queue the injured animation only when no
    /// skill animation is playing, so a hit never cuts a skill animation short.
    /// </summary>
    public override void OnDoAccountSkillHit()
    {
        //播放受击动画
        if (!IsMine() && m_CanTurn == 0)
        {
            if (!m_CharacterAnimation)
            {
                m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
            }
            if (m_CharacterAnimation)
            {
                if (!m_CharacterAnimation.isPlayingSkillAni())
                {
                    m_CharacterAnimation.AnimationCrossFadeQueued(Actions.injured);
                }
            }
        }
        base.OnDoAccountSkillHit();
    }

    /// <summary>
    ///启动时Summoner基础属性初始化
    /// </summary>
    public void InitSummonerAttribute(int lev)
    {
        // Every primary stat starts at 5 and gains 2 per level; level 10 gives 5 + 20 = 25 for
        // power, endurance, agility and intelligence.
        m_PowerBase = m_IntelligenceBase = m_AgilityBase = m_EnduranceBase = 5;
        m_PowerBase += (2 * lev);
        m_EnduranceBase += (2 * lev);
        m_AgilityBase += (2 * lev);
        m_IntelligenceBase += (2 * lev);
    }
    /// <summary>
    /// Attack speed and the walk and run bases come from the vocation's hero table. The star config
    /// then raises m_ASC by attackSpdT, so attackSpd 1.0 with attackSpdT 0.2 gives 1.2, while
    /// m_ASCBase keeps the unscaled value.
    /// </summary>
    public void InitAttackSpdT(int vocation)
    {
        if (_HeroAttr == null)
        {
            _HeroAttr = HeroAttrHelper.GetHeroAttr(vocation);
        }

        if (_StrongStarCfg == null)
        {
            // The star config lookup caps player level at 9, so levels 10 and up share the level-9
            // entry; m_Player must already be set.
            _StrongStarCfg = PropItemHelper.GetStrongStarCfg((m_Player.m_PlayerLev > 9) ? 9 : m_Player.m_PlayerLev);
        }

        if (_HeroAttr != null)
        {
            m_ASC = m_ASCBase = _HeroAttr.attackSpd;
            m_WSBase = m_RSBase = _HeroAttr.rsBase;
        }

        if (_StrongStarCfg != null)
        {
            m_ASC = m_ASC * (1 + _StrongStarCfg.attackSpdT);
        }

    }
    /// <summary>
    /// The level-scaled primary stats and the vocation's attack speed are written first, then the
    /// base initialisation runs with the same level and vocation.
    /// </summary>
    public override void InitRoleAttribute(int lev, int vocation)
    {
        //根据血脉职业，把人物的攻速属性基础值改掉
        InitSummonerAttribute(lev);
        InitAttackSpdT(vocation);
        base.InitRoleAttribute(lev, vocation); 
    }

    /// <summary>
    /// Adds crystal × proportion to the PlayerInfo's crystal count; for example, 10 crystals at
    /// proportion 1.5 add 15. m_Player must be a PlayerInfo.
    /// </summary>
    public override void OnKilledMonster(float crystal, float proportion)
    {
        ((PlayerInfo)m_Player).CrystalCur += (crystal * proportion);
        SyncCrystal();
    }
    public void SyncCrystal()
    {
    }


    /// <summary>
    /// Returns true only when pInfoMorph's threat list is non-empty and its head entry points at
    /// pInfoBeMorph's role.
    /// </summary>
    public bool SetThreat(PlayerInfo pInfoMorph, PlayerInfo pInfoBeMorph)
    {
        if (pInfoMorph.m_RoleAttribute.m_ThreatList.m_ThreatInfoDic.Count > 0)
        {
            ThreatInfo headThreatInfo = pInfoMorph.m_RoleAttribute.m_ThreatList.GetHeadThreatInfo();
            if (headThreatInfo != null && headThreatInfo.m_RoleAttribute != null
                && headThreatInfo.m_RoleAttribute == pInfoBeMorph.m_RoleAttribute)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Local beast transition started from OnHPEmpty: takes the role off a skate, spawns the
    /// transition effect, hides the human meshes and shows the beast meshes. It then plays the
    /// beast sound, ends every skill through OnDischargeOk and starts the rescue and timeout poll.
    /// </summary>
    private void WaitDead()
    {
        m_LifeState = LifeState.LS_WaitDead;
        if (m_ChangeAnimalEffect)
        {
            // Here the skate dismount also requires this component to be enabled.
            if (enabled&&GetComponent<CharacterOperateDriving>().m_Carrier == CharacterOperateDriving.Carrier.Skate)
            {
                GetComponent<CharacterOperateDriving>().OnPlayerCarrier();
            }
            if (m_ChangeAnimalEffect)
            {
                m_ChangeAnimalEffectIns = Instantiate(m_ChangeAnimalEffect, this.transform.position,
                    this.transform.rotation) as GameObject;
            }
        }
        //死亡替换模型
        if (GetComponent<GameObjectQuote>().CharacterMesh)
        {
            // The human model is hidden only if GameObjectQuote has a CharacterMesh;
            // RPC_OnWaitDead does the same without this check.
            GetComponent<GameObjectQuote>().CharacterMesh.GetComponent<SkinnedMeshRenderer>().renderer.enabled = false;
            MeshRenderer[] mrs = GetComponent<GameObjectQuote>().CharacterMesh.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrs)
            {
                mr.renderer.enabled = false;
            }
        }
        foreach (GameObject go in m_MeshAnimals)
        {
            go.SetActive(true);
        }
        OnChangeToAnimal();
        //清除技能状态
        RS_SkillBase[] skillList = m_SkillControl.GetSkills();
        foreach (RS_SkillBase item in skillList)
        {
            item.OnDischargeOk();
        }
        // CheckOtherHitMe loops only while m_LifeState is LS_WaitDead, which is why the state is
        // set at the top before the coroutine starts.
        StartCoroutine(CheckOtherHitMe());
    }
    /// <summary>
    /// Finds the CharacterSoundControl in the children on first use and caches it; if none exists,
    /// the sound is skipped and the search is repeated on the next call.
    /// </summary>
    protected void OnChangeToAnimal()
    {
        if (_characterSound == null)
        {
            _characterSound = GetComponentInChildren(typeof(CharacterSoundControl)) as CharacterSoundControl;
            if (_characterSound != null)
            {
                _characterSound.OnChangeToAnimal();
            }
        }
        else
        {
            _characterSound.OnChangeToAnimal();
        }
    }
    /// <summary>
    /// Network counterpart of WaitDead. In PvP it first shows the death icons for the killer id,
    /// and unless the game is over it reports to SpawnPlayerInGroup that this player morphed this
    /// role.
    /// </summary>
    [RPC]
    void RPC_OnWaitDead(int player, bool isGameOver)
    {
        m_LifeState = LifeState.LS_WaitDead;
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
            HeroDeadIcon(player);

        if (!isGameOver) SpawnPlayerInGroup.Instance.PlayerMorph(player, m_Player.objid);

        if (m_ChangeAnimalEffect)
        {
            // Unlike WaitDead, the skate dismount and skill clearing here happen only when a
            // transition effect prefab is assigned.
            if (GetComponent<CharacterOperateDriving>().m_Carrier == CharacterOperateDriving.Carrier.Skate)
            {
                GetComponent<CharacterOperateDriving>().OnPlayerCarrier();
            }
            m_ChangeAnimalEffectIns = Instantiate(m_ChangeAnimalEffect, this.transform.position,
                this.transform.rotation) as GameObject;
            //清除技能状态
            RS_SkillBase[] skillList = m_SkillControl.GetSkills();
            foreach (RS_SkillBase item in skillList)
            {
                item.OnDischargeOk();
            }
        }
        if (IsMine())
        {
            // The local player loses the fire button while in beast form.
            FireButtonInit.SetFireButtonActive(false);
        }
        //死亡替换模型
        GetComponent<GameObjectQuote>().CharacterMesh.GetComponent<SkinnedMeshRenderer>().renderer.enabled = false;
        MeshRenderer[] mrs = GetComponent<GameObjectQuote>().CharacterMesh.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            mr.renderer.enabled = false;
        }
        foreach (GameObject go in m_MeshAnimals)
        {
            go.SetActive(true);
        }
        OnChangeToAnimal();
        StartCoroutine(CheckOtherHitMe());
    }

    /// <summary>
    /// Every 0.05 s of scaled game time, checks the roles captured at start for the first other
    /// live role within m_HitCheckDistance and hands it to OnOtherHitMe. The array is fetched once,
    /// so roles added later are not checked.
    /// </summary>
    IEnumerator CheckOtherHitMe()
    {
        float totalTime = 0f;
        RoleAttributeBase[] ras = SpawnPlayerInGroup.Instance.GetRoleAttributes();
        while (m_LifeState == LifeState.LS_WaitDead)
        {
            // Elapsed real time is measured around each wait, so the timeout counts wall-clock
            // seconds. With m_AnimalMaxTime 6, an unrescued beast dies after about 6 real seconds
            // even if the time scale slows the polling.
            float oldtime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(0.05f);
            foreach (RoleAttributeBase ra in ras)
            {
                if (ra == this)
                {
                    continue;
                }
                if (ra == null)
                {
                    continue;
                }
                if (ra.m_LifeState != LifeState.LS_Live)
                {
                    continue;
                }
                if (Vector3.Distance(ra.transform.position, transform.position) < m_HitCheckDistance)
                {
                    if(m_OtherHitMeEffect){
			m_OtherHitMeEffect.Play();
			}
                    OnOtherHitMe(ra);
                    // Only the first role in range is handled on each tick.
                    break;
                }
            }
            totalTime += Time.realtimeSinceStartup - oldtime;
            // Timeout path: GoToDead passes -1 as the id, and the state is also forced to LS_Dead
            // here, so the loop ends even when the death RPC went to the server.
            if ((m_LifeState == LifeState.LS_WaitDead) && m_AnimalMaxTime > 0 && totalTime > m_AnimalMaxTime)
            {
                GoToDead(this);
                m_LifeState = LifeState.LS_Dead;
                break;
            }


        }
    }
    /// <summary>
    /// PvP announcement for this role's death, ignored for unknown killer ids. If the dying player
    /// held Dominate or SuperMan honor, it shows WarGUIKillHonor type 2 with both nicks and the
    /// matching tip. The firstBlood flag on this role's group then decides between the first-blood
    /// icon and the normal kill icon.
    /// </summary>
    private void HeroDeadIcon (int killer)
    {
        PlayerGroup killerPlayerGroup = PlayerGroup.GetPlayerGroup(m_Player.m_GroupID);
        if (killerPlayerGroup == null)
        {
            Debug.LogError("There was no PlayerGroup id is " + m_Player.m_GroupID);
            return;
        }

        PlayerInfo pb = m_Player as PlayerInfo;
        
        if(SpawnPlayerInGroup.Instance.m_PlayerInfo.ContainsKey(killer))
        {
            PlayerInfo pkill = SpawnPlayerInGroup.Instance.m_PlayerInfo[killer];
            {
                if (pb.m_RoleHonor == PlayerInfo.Kill_Honor.KH_Dominate)
                {
                    string killer_H = pkill.m_Nick;
                    string beKiller_H = pb.m_Nick;
                    warGUIcentre.Instance.WarGUIKillHonor(2, killer_H, beKiller_H, GameTip.GetTip("Dominate"));
                }
                else if (pb.m_RoleHonor == PlayerInfo.Kill_Honor.KH_SuperMan)
                {
                    string killer_H = pkill.m_Nick;
                    string beKiller_H = pb.m_Nick;
                    warGUIcentre.Instance.WarGUIKillHonor(2, killer_H, beKiller_H, GameTip.GetTip("SuperMan"));
                }
            }


            if (!killerPlayerGroup.firstBlood)
            {
                killerPlayerGroup.firstBlood = true;
                FirstBloodIcon(killer);

            }
            else
            {
                KillIcon(killer);
            }
        }
    }

    /// <summary>
    /// Updates the killer's kill title. Only on the killer's own client does it play audio 1 and
    /// show the first-blood icon; an unknown id only logs a warning.
    /// </summary>
    private void FirstBloodIcon(int player)
    {
        bool flag = SpawnPlayerInGroup.Instance.m_PlayerInfo.ContainsKey(player);
        if (flag != false)
        {
            PlayerInfo kPlayerInfo = SpawnPlayerInGroup.Instance.m_PlayerInfo[player];
            if (kPlayerInfo == null)
            {
                return;
            }
            else
            {
                kPlayerInfo.m_RoleAttribute.updateKillTitle();
                if (SpawnPlayerInGroup.Instance.GetLocalPlayer() == player)   //主角击杀了
                {
                    BattleSceneAudio.Instance.PlayAudio(1);
                    if (warGUIKillIcon.Instance)
                    {
                        warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.firstblood);
                    }
                }

            }
        }
        else
        {
            Debug.LogWarning("The killer is not real! please check it!" + player);
        }
    }

    /// <summary>
    /// updateKillTitle returns the killer's current count; only a count of 1 on the killer's own
    /// client shows the plain kill icon here.
    /// </summary>
    private void KillIcon(int killer)
    {
        if (SpawnPlayerInGroup.Instance.m_PlayerInfo.ContainsKey(killer) != false)
        {
            PlayerInfo killPlayerInfo = SpawnPlayerInGroup.Instance.m_PlayerInfo[killer];
            
            int killNumber = killPlayerInfo.m_RoleAttribute.updateKillTitle();

            if (SpawnPlayerInGroup.Instance.GetLocalPlayer() == killer)   //主角击杀了
            {
                if (killNumber == 1)    //Kill
                {
                    if (warGUIKillIcon.Instance)
                        warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.kill);
                }
            }
        }
        else
        {
            Debug.LogWarning("The killer is not real! please check it!" + killer);
        }
    }

    /// <summary>
    /// 网络模式下调用，显示
    /// </summary>
    /// <param name="killer"></param>
    /// <param name="deadPlayer"></param>
    [RPC]
    void RPC_OnKillerIcon(int killer, int deadPlayer)					// killer 击杀者
    {																	// deadPlayer  死者
        // Indexes m_PlayerInfo directly, so both ids must be registered. On the killer's client,
        // count 2 plays the double-kill cue, 3 the triple-kill cue, and any other count shows the
        // plain kill icon.
        PlayerInfo kPlayerInfo = SpawnPlayerInGroup.Instance.m_PlayerInfo[killer];
        PlayerInfo dPlayerInfo = SpawnPlayerInGroup.Instance.m_PlayerInfo[deadPlayer];

        int killNumber = kPlayerInfo.m_RoleAttribute.updateKillTitle();
        

        if (SpawnPlayerInGroup.Instance.GetLocalPlayer() == killer)   //主角击杀了
        {
            if (killNumber == 2)        //DoubleKill
            {
                BattleSceneAudio.Instance.PlayAudio(2);//双杀配音
                warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.DoubleKill);
            }
            else if (killNumber == 3)    //TripleKill
            {
                BattleSceneAudio.Instance.PlayAudio(3);//三杀
                warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.Triplekill);
            }
            else   //Kill
            {
                warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.kill);
            }
            
        }
    }

    /// <summary>
    /// 命中自己的对象向命中时调用此方法
    /// </summary>
    /// <param name="ra"></param>
    private void OnOtherHitMe(RoleAttributeBase ra)
    {
        // Acts only while still waiting: a same-camp role rescues through GoLive, any other camp
        // finishes the beast off through GoDead, and the touching role is then told through
        // OnKickRole.
        if (m_LifeState == LifeState.LS_WaitDead)
        {
            if (ra.m_Player.m_Camp == m_Player.m_Camp)
            {
                GoLive(ra);
            }
            else
            {
                GoDead(ra);
            }
            ra.OnKickRole(this);
        }
    }

    /// <summary>
    /// Passes the rescuer's objid: the handler runs directly in stand-alone mode, and otherwise the
    /// server is asked through RPC_GoLive.
    /// </summary>
    public void GoLive(RoleAttributeBase ra)
    {
        if (ConfigSingle.stand_alone)
        {
            RPC_OnGoLive(ra.m_Player.objid);
        }
        else
        {
            this.RPC("RPC_GoLive", RPCMode.Server, ra.m_Player.objid);
        }
    }
    /// <summary>
    /// 异兽被援救时调用
    /// </summary>
    /// <param name="player">执行援救的玩家</param>
    [RPC]
    void RPC_OnGoLive(int player)
    {
        // The rescuer's save count goes up first. In stand-alone mode the stats are recomputed, HP
        // is refilled fully in PvE or to a third in PvP (a max of 900 gives 300), MP is refilled
        // and spawn protection starts; networked clients call OnInitLive instead.
        SpawnPlayerInGroup.Instance.addSaveCount(player);

        if (ConfigSingle.stand_alone)
        {
            UpdateAttribute();
            if (Netbase.Singleton.m_IsPvPMode != GameValueDefine.PVP_PVE.PVP)
            {
                m_HPCur = m_HPMax;
            }
            else
            {
                m_HPCur = m_HPMax/3;
            }
            m_MPCur = m_MPMax;
            SyncAttribute();
            OnInitProtected();          //初始化无敌保护
            if (Netbase.Singleton.m_IsPvPMode != GameValueDefine.PVP_PVE.PVP && IsMine())
            {
                // After a rescue outside PvP, the local player is moved back to the born position.
                SpawnPlayerInGroup.Instance.SetBornPosition();
            }
        }
        else								//单机范畴没有
        {
            OnInitLive();
        }
        //播放出生特效
        if (m_ChangeAnimalEffect && !m_ChangeAnimalEffectIns)
        {
            m_ChangeAnimalEffectIns = Instantiate(m_ChangeAnimalEffect, 
                this.transform.position,
                this.transform.rotation) as GameObject;
        }
        //重置模型
        foreach (GameObject go in m_MeshAnimals)
        {
            go.SetActive(false);
        }
        // Human meshes come back on and beast meshes go off, the reverse of WaitDead.
        GetComponent<GameObjectQuote>().CharacterMesh.GetComponent<SkinnedMeshRenderer>().renderer.enabled = true;
        MeshRenderer[] mrs = GetComponent<GameObjectQuote>().CharacterMesh.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            mr.renderer.enabled = true;
        }
        OnResurrection();
        // The rescue icon shows only in networked PvP, on the rescuer's own client.
        if (!ConfigSingle.stand_alone)
        {
            if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP &&
                SpawnPlayerInGroup.Instance.GetLocalPlayer() == player)//这里使用rpc调用，player就是执行救人操作的玩家
                warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.help);
        }

        // Indexes m_PlayerInfo directly, so the rescuer id must be registered; AddSaveEvent runs
        // on every client that handles this RPC.
        SpawnPlayerInGroup.Instance.m_PlayerInfo[player].m_RoleAttribute.AddSaveEvent();
    }

    /// <summary>
    /// Uses the same lazy sound lookup as OnChangeToAnimal, playing the resurrection cue instead.
    /// </summary>
    protected void OnResurrection()
    {
        if (_characterSound == null)
        {
            _characterSound = GetComponentInChildren(typeof(CharacterSoundControl)) as CharacterSoundControl;
            if (_characterSound != null)
            {
                _characterSound.OnResurrection();
            }
        }
        else
        {
            _characterSound.OnResurrection();
        }
    }
    /// <summary>
    /// Timeout death with no helper: -1 is sent as the id, which RPC_OnGoDead treats as "no helper"
    /// when naming the killer.
    /// </summary>
    private void GoToDead(RoleAttributeBase ra)
    {
        {
            if (!ConfigSingle.stand_alone)
            {
                
                this.RPC("RPC_GoDead", RPCMode.Server, -1);
            }
            else
            {
                RPC_GoDead(-1);
            }

        }
    }
    /// <summary>
    /// ra 是杀手
    /// </summary>
    private void GoDead(RoleAttributeBase ra) //ra是击杀者
    {
        // A missing killer falls back to this role, so its own objid is reported; stand-alone mode
        // also shows the death UI through roleDie.
        if (!ra)
        {ra = this;}

        if (ConfigSingle.stand_alone)
        {
            RPC_GoDead(ra.m_Player.objid);
			warGUIcentre.Instance.roleDie();
        }
        else
        {
            this.RPC("RPC_GoDead", RPCMode.Server, ra.m_Player.objid);
        }
    }
    /// <summary>
    /// Death resolution, guarded so that a call made after LS_Dead does nothing. The killer
    /// credited is m_PlayerMakeMeAnimal's player, or this role if none is recorded. The outcome
    /// runs locally and is then sent as RPC_OnGoDead to each player in the group.
    /// </summary>
    [RPC]
    void RPC_GoDead(int roleID)
    {
        if (m_LifeState != LifeState.LS_Dead)
        {
            m_LifeState = LifeState.LS_Dead;
            int roleKiller = m_Player.objid;
            if (m_PlayerMakeMeAnimal && m_PlayerMakeMeAnimal.m_Player != null)
            {
                roleKiller = m_PlayerMakeMeAnimal.m_Player.objid;
            }
            PlayerInfo[] agList = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(m_Player.m_GroupID);
            PlayerGroup playerGroup = PlayerGroup.GetPlayerGroup(this.m_Player.m_GroupID);
            // Without a PlayerGroup, the state is already LS_Dead but no death handling runs.
            if (null == playerGroup)
            {
                return;
            }
            RPC_OnGoDead(roleID, roleKiller, playerGroup.m_GameIsOver);
            foreach (PlayerInfo pi in agList)
            {
                this.RPC("RPC_OnGoDead", pi.objid, roleID, roleKiller, playerGroup.m_GameIsOver);
            }
            
        }
    }
    /// <summary>
    /// roleHelper is the id given to RPC_GoDead (-1 on timeout) and roleKiller is whoever made this
    /// role a beast. In PvP the relive panel names the killer when there is no helper and the
    /// helper otherwise, and the helper's own client shows the kick icon. When the role made itself
    /// a beast, the helper is named if found.
    /// </summary>
    [RPC]
    void RPC_OnGoDead(int roleHelper, int roleKiller, bool isGameOver)
    {
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
            RoleInfo rKillerInfo = RoleInfo.GetRoleInfo(roleKiller);
            RoleInfo rHelperInfo = RoleInfo.GetRoleInfo(roleHelper);
            if (roleKiller != m_Player.objid)
            {
                if (roleHelper == -1)
                {
                    if (warGUIPromptlyRelive.Instance && rKillerInfo != null)
                    {
                        warGUIPromptlyRelive.Instance.SetKillerInfo(rKillerInfo.m_Nick);
                    }
                    else
                    {
                        Debug.LogWarning("warGUIPromptlyRelive.Instance is null OR rKillerInfo is null!");
                    }
                }
                else
                {
                    if (roleHelper == SpawnPlayerInGroup.Instance.GetLocalPlayer() && warGUIKillIcon.Instance)
                    {
                        warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.kick);
                    }
                    if (warGUIPromptlyRelive.Instance && rHelperInfo != null)
                    {
                        warGUIPromptlyRelive.Instance.SetKillerInfo(rHelperInfo.m_Nick);
                    }
                    else
                    {
                        Debug.LogWarning("warGUIPromptlyRelive.Instance is null OR rHelperInfo is null!");
                    }
                    
                }
            }
            else
            {
                if (warGUIPromptlyRelive.Instance && rHelperInfo != null)
                {
                    warGUIPromptlyRelive.Instance.SetKillerInfo(rHelperInfo.m_Nick);
                }
                else
                {
                    Debug.LogWarning("warGUIPromptlyRelive.Instance is null OR rHelperInfo is null!");
                }
            }           
        }

        
        // Death visuals run on every client. Unless the game is over, the kill is recorded, and in
        // PvP SpawnPlayerInGroup checks who is still alive.
        OnDoDead();

        // m_Player must be a PlayerInfo; only the local player's honor is reset, so its Dominate
        // or SuperMan streak ends at death.
        PlayerInfo playerInfo = m_Player as PlayerInfo;
        if (playerInfo.m_RoleAttribute.IsMine())
        {
            playerInfo.m_RoleHonor = PlayerInfo.Kill_Honor.KH_Null;
        }
        if (!isGameOver)
        {
            SpawnPlayerInGroup.Instance.PlayerKilling(roleKiller, roleHelper, this.m_Player.objid);
            if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
            {
                SpawnPlayerInGroup.Instance.CheckPlayerAlive();
            }
        }
    }

    /// <summary>
    /// 死亡的具体表现(播放动画，制造死亡声音，产生死亡后特效等)
    /// </summary>
    protected override void OnDoDead()
    {
        // Restores the human model and clears buffs and the held skill before playing the die
        // animation. In stand-alone mode the beast-maker is forgotten, and outside FB with a
        // positive m_WaitReliveTime, Relive is invoked after that delay (10 s by default).
        if (m_ChangeAnimalEffect && !m_ChangeAnimalEffectIns)
        {
            m_ChangeAnimalEffectIns = Instantiate(m_ChangeAnimalEffect, this.transform.position,
                this.transform.rotation) as GameObject;
        }
        //重置模型
        foreach (GameObject go in m_MeshAnimals)
        {
            go.SetActive(false);
        }
        GetComponent<GameObjectQuote>().CharacterMesh.GetComponent<SkinnedMeshRenderer>().renderer.enabled = true;
        MeshRenderer[] mrs = GetComponent<GameObjectQuote>().CharacterMesh.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            mr.renderer.enabled = true;
        }
        m_BuffControl.DelAllBuff();         //清除死亡的技能Buff
        m_SkillControl.OnKeyFireLeftUp();   //清除当前角色死亡之前释放的技能（右键技能，强行退出技能控制）
        //播放动画
        if (!m_CharacterAnimation)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
        if (m_CharacterAnimation)
        {
            m_CharacterAnimation.AnimationPlay(Actions.die);
        }
        if (ConfigSingle.stand_alone)
        {
            m_PlayerMakeMeAnimal = null;
            if (!SpawnPlayerInGroup.Instance.IsFB() && m_WaitReliveTime > 0)
            {
                Invoke("Relive", m_WaitReliveTime);
            }
        }
        base.OnDoDead();
    }
    /// <summary>
    /// Removes the beast-phase buff, then runs the usual death presentation.
    /// </summary>
    void DeadPlayer()
    {
        m_BuffControl.DelBuff(m_AnimalBuffID);
        OnDoDead();
    }

    /// <summary>
    /// Relives immediately; the overload with an interval delays through Invoke only in stand-alone
    /// mode and does nothing when networked.
    /// </summary>
    public override void Relive()
    {
        RPC_OnRelive();
    }
    public override void Relive(float interval)
    {
        if (ConfigSingle.stand_alone)
        {
            Invoke("RPC_OnRelive", interval);
        }
    }

    /// <summary>
    /// 客户端调用复活倒数UI
    /// </summary>
    [RPC]
    void RPC_Relive(float interval, int promptlyCost)
    {
        // Only the owning client shows the revive countdown with its interval and instant-relive
        // cost.
        if (IsMine())
        {
            warGUIcentre.Instance.roleRevive(interval, promptlyCost);
            
        }
    }


    /// <summary>
    /// 执行复活
    /// </summary>
    [RPC]
    void RPC_OnRelive()
    {
        // No relive after LS_GameOver; otherwise SpawnPlayerInGroup respawns the role as
        // targetVocation, with false for a normal relive.
        if (m_LifeState == LifeState.LS_GameOver)
        {
            return;
        }

        SpawnPlayerInGroup.Instance.ReliveLocalPlayer(m_Player.objid, targetVocation, false);
        if (this.m_CharacterAnimation != null)
        {
            this.m_CharacterAnimation.SkillStop();
        }
    }

    /// <summary>
    /// 立即复活
    /// </summary>
    public void RelivePlayerPromptly()
    {      
        // Same as RPC_OnRelive, but passes true for an instant relive.
        if (m_LifeState == LifeState.LS_GameOver)
        {
            return;
        }

        SpawnPlayerInGroup.Instance.ReliveLocalPlayer(m_Player.objid, targetVocation, true);
        if (this.m_CharacterAnimation != null)
        {
            this.m_CharacterAnimation.SkillStop();
        }
    }

	public override int DoMoveRelativePos(int skillID, SkillPieceKind spk, Vector3 dir, float pp, float dis, float spd,float height)
    {
        // Skill-driven displacement is applied only where hits are resolved or in stand-alone
        // mode; elsewhere 0 is returned and the role does not move.
        if (IsAccountSkillHit() || RobotIsMine() || ConfigSingle.stand_alone)
        {
            return m_Locomotion.MoveRelativePos(spk, dir, pp, dis, spd, height);
        }

        return 0;
    }

    /// <summary>
    /// 异兽阶段法力值(能量)耗尽后的表现
    /// </summary>
    public override void OnMPEmpty(RoleAttributeBase role)
    {
        // Unlike OnHPEmpty, this only marks LS_WaitDead and records the role responsible, with no
        // beast transition and no CheckOtherHitMe.
        if (m_LifeState == LifeState.LS_Live)
        {						//如果是存活状态
            m_LifeState = LifeState.LS_WaitDead;
            m_PlayerMakeMeAnimal = role;
        }
    }
    /// <summary>
    /// 生命值为空时调用
    /// </summary>
    /// <param name="role"></param>
    public override void OnHPEmpty(RoleAttributeBase role)
    {
        // Only the first empty-HP event while alive has any effect; the state and culprit are set
        // before WaitDead, so its coroutine sees LS_WaitDead. In stand-alone FB mode the local
        // player triggers one game-over check and the method returns without notifying the killer.
        if (m_LifeState == LifeState.LS_Live)
        {						//如果是存活状态
            m_LifeState = LifeState.LS_WaitDead;
            m_PlayerMakeMeAnimal = role;
            WaitDead();
            if (ConfigSingle.stand_alone)
            {
                if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE_FB)
                {
                    if (m_Player.m_RoleAttribute.IsMine() && !isOver)              //避免多线触发
                    {
                        isOver = true;
                        MonsterSpawn.GetDefaultInstance().CheckGameOver();
                    } 
                    return;
                }
                else
                {
                    m_BuffControl.AddBuff(m_AnimalBuffID, m_AnimalMaxTime, this, -0.65f);
                    // The guard HP shown drops by 20 from the UI's current value, so 500 becomes
                    // 480; the result is pushed to the map marker and the PvE progress bar, each
                    // only if present.
                    int _guardHp = warGUIcentre.Instance._watchmenHpCurValue - 20;
                    if (MonsterTargetPosition.Instance)
                    {
                        MonsterTargetPosition.Instance.UpdateGuardHP(_guardHp, warGUIcentre.Instance._watchmenHpMaxValue);
                    }

                    if (warGUIPveTc.Instance)
                    {
                        warGUIPveTc.Instance.m_defendSchedule.SetGuardHPProgress(_guardHp, 0, warGUIcentre.Instance._watchmenHpMaxValue);
                    }
                }
            }

            // The role responsible is told about the kill except in stand-alone FB mode, where the
            // method returned above.
            if (role)
            {
                role.OnKilledRole(this);
            }
        }
    }

    /// <summary>
    /// 重计算基础属性
    /// </summary>
    public override void UpdateAttribute()
    {
        //重计算基础属性-1
        if (_StrongStarCfg == null && _StrongStarCfg == null)
        {
            // Both tables load lazily, with the player level capped at 9 as in InitAttackSpdT;
            // neither may be null afterwards, because every formula below reads them.
            _StrongStarCfg = PropItemHelper.GetStrongStarCfg((m_Player.m_PlayerLev > 9) ? 9 : m_Player.m_PlayerLev);
        }
        if (_HeroAttr == null)
        {
            _HeroAttr = HeroAttrHelper.GetHeroAttr(m_Vocation);
        }
        // Primary stats add the star config's attrRaisePer to the ratio sum: base 25, equipment 5,
        // no buffs, equipment ratio 0.1 and attrRaisePer 0.05 give 1.15 × 30 = 34.5.
        m_Power = (1 + m_PowerEquipPer + m_PowerBuffPer + _StrongStarCfg.attrRaisePer) * (m_PowerBase + m_PowerEquip + m_PowerBuff);
        m_Intelligence = (1 + m_IntelligenceEquipPer + m_IntelligenceBuffPer + _StrongStarCfg.attrRaisePer)
            * (m_IntelligenceBase + m_IntelligenceEquip + m_IntelligenceBuff);
        m_Endurance = (1 + m_EnduranceEquipPer + m_EnduranceBuffPer + _StrongStarCfg.attrRaisePer)
            * (m_EnduranceBase + m_EnduranceEquip + m_EnduranceBuff);
        m_Agility = (1 + m_AgilityEquipPer + m_AgilityBuffPer + _StrongStarCfg.attrRaisePer) * (m_AgilityBase + m_AgilityEquip + m_AgilityBuff);
        //重计算基础属性-2

        m_HPBase = _HeroAttr.GetHPBase(m_Level);
        m_MPBase = _HeroAttr.GetMPBase(m_Level);
        // Pool maxima use the level-based HP and MP bases from the hero table; m_ThewBase is not
        // refreshed here.
        m_HPMax = (1 + m_HPEquipPer + m_HPBuffPer) * (m_HPBase + m_HPEquip + m_HPBuff);
        m_MPMax = (1 + m_MPEquipPer + m_MPBuffPer) * (m_MPBase + m_MPEquip + m_MPBuff);
        m_ThewMax = (1 + m_ThewEquipPer + m_ThewBuffPer) * (m_ThewBase + m_ThewEquip + m_ThewBuff);
        //重计算基础属性-3
        m_HPResume = (1 + m_HPResumeEquipPer + m_HPResumeBuffPer) * (m_HPResumeBase + m_HPResumeEquip + m_HPResumeBuff);
        // Percentage regeneration is a plain sum with no ratio multiplier; only the MP percentage
        // base is reloaded per level.
        m_HPResumePer = m_HPResumePerBase + m_HPResumePerEquip + m_HPResumePerBuff;
        m_MPResume = (1 + m_MPResumeEquipPer + m_MPResumeBuffPer) * (m_MPResumeBase + m_MPResumeEquip + m_MPResumeBuff);
        m_MPResumePerBase = _HeroAttr.GetMPResumePerBase(m_Level);
        m_MPResumePer = m_MPResumePerBase + m_MPResumePerEquip + m_MPResumePerBuff;
        m_ThewResume = (1 + m_ThewResumeEquipPer + m_ThewResumeBuffPer) * (m_ThewResumeBase + m_ThewResumeEquip + m_ThewResumeBuff);
        //重计算基础属性-5
        m_PDBase = _HeroAttr.GetPDBase(m_Level);
        // Combat stats follow (1 + equipment ratio + buff ratio) × (level base + equipment +
        // buff); for example, PD base 100, equipment 20, no buff, with ratios 0.1 and 0.05, gives
        // 1.15 × 120 = 138.
        m_PD = (1 + m_PDEquipPer + m_PDBuffPer) * (m_PDBase + m_PDEquip + m_PDBuff);
        m_PRBase = _HeroAttr.GetPRBase(m_Level);
        m_Armor = (1 + m_PREquipPer + m_PRBuffPer) * (m_PRBase + m_PREquip + m_PRBuff);
        m_MDBase = _HeroAttr.GetMDBase(m_Level);
        m_MD = (1 + m_MDEquipPer + m_MDBuffPer) * (m_MDBase + m_MDEquip + m_MDBuff);
        m_MRBase = _HeroAttr.GetMRBase(m_Level);
        m_Res = (1 + m_MREquipPer + m_MRBuffPer) * (m_MRBase + m_MREquip + m_MRBuff);
        m_CriRateBase = _HeroAttr.GetCriRateBase(m_Level);
        m_CriRate = (1 + m_CriRateEquipPer + m_CriRateBuffPer) * (m_CriRateBase + m_CriRateEquip + m_CriRateBuff);
        m_CriHurtBase = _HeroAttr.GetCriHurtBase(m_Level);
        m_CriHurt = (1 + m_CriHurtEquipPer + m_CriHurtBuffPer) * (m_CriHurtBase + m_CriHurtEquip + m_CriHurtBuff);
        // Crit chance and penetration values are plain sums of base, equipment and buff.
        m_CriPp = m_CriPpBase + m_CriPpEquip + m_CriPpBuff;
        m_ArmorPp = m_ArmorPpBase + m_ArmorPpEquip + m_ArmorPpBuff;
        m_ResPp = m_ResPpBase + m_ResPpEquip + m_ResPpBuff;
        // Walk and run speed both use the movement equipment and buff values, each on its own
        // base.
        m_WS = (1 + m_MSEquipPer + m_MSBuffPer) * (m_WSBase + m_MSEquip + m_MSBuff);
        m_RS = (1 + m_MSEquipPer + m_MSBuffPer) * (m_RSBase + m_MSEquip + m_MSBuff);

        // Attack speed is rebuilt from m_ASCBase here, replacing anything written straight to
        // m_ASC earlier.
        m_ASC = (1 + m_ASCEquipPer + m_ASCBuffPer) * (m_ASCBase + m_ASCEquip + m_ASCBuff);
		
		m_Damage = m_DamageBuff + m_DamageEquip;
		m_DamagePer = m_DamagePerBuff + m_DamagePerEquip;
		m_Defence = m_DefenceBuff + m_DefenceEquip;
		m_DefencePer = m_DefencePerBuff + m_DefencePerEquip;
        //检测资源
        if (m_HPCur > m_HPMax)
        {
            // Current pools are clamped into the range [0, max] after the maxima change; HP 950
            // with a new max of 800 becomes 800.
            m_HPCur = m_HPMax;

        }
        if (m_MPCur > m_MPMax)
        {
            m_MPCur = m_MPMax;
        }
        if (m_ThewCur > m_ThewMax)
        {
            m_ThewCur = m_ThewMax;
        }
        if (m_HPCur < 0) m_HPCur = 0;
        if (m_MPCur < 0) m_MPCur = 0;
        if (m_ThewCur < 0) m_ThewCur = 0;
    }
    /// <summary>
    /// 重置装备相关的属性值得方法，初始化所有值
    /// </summary>
    public void ResetEquipValue()
    {
        // Clears the flat totals that UpdateEquipValue adds to, plus a few others, so the next
        // pass of UpdateEquipValue calls starts from zero.
        m_PowerEquip = 0f;              //装备力量
        m_IntelligenceEquip = 0f;       //装备智力
        m_AgilityEquip = 0f;            //装备敏捷
        m_EnduranceEquip = 0f;          //装备耐力
        m_PDEquip = 0f;                 //装备物理伤害
        m_PDEquipPer = 0f;              //装备物理伤害比率
        m_MSEquip = 0f;                 //装备移动速度
        m_ASCEquip = 0f;                //装备攻速
        m_HPEquip = 0f;                 //装备生命值
        m_MPEquip = 0f;                 //装备魔法值
        m_CriRateEquip = 0f;            //装备暴击率
        m_ThewResumeEquip = 0f;         //装备每秒体力值恢复量
        m_MDEquip = 0f;                 //装备魔力伤害
        m_CriHurtEquip = 0f;            //装备暴击伤害
    }

    /// <summary>
    /// 更新装备值
    /// </summary>
    public void UpdateEquipValue(PropItem item, int lvl)
    {
        // Level scales HP, MP, physical damage (from SkillDg) and magic damage (from Attack) by
        // 10% per level, so 200 hp at level 3 adds 200 × 1.3 = 260. Crit rate and crit hurt are
        // added unscaled, and item must not be null.
        m_HPEquip += item.hp * (1 + (lvl * 0.1f));
        m_MPEquip += item.mp * (1 + (lvl * 0.1f));
        m_PDEquip += item.SkillDg * (1 + (lvl * 0.1f));
        m_MDEquip += item.Attack * (1 + (lvl * 0.1f));
        m_CriRateEquip += item.CRI;
        m_CriHurtEquip += item.CriticalDg;

    }

    /// <summary>
    /// Finds the first listed drop with this uuid, applies its effect, removes it from
    /// m_DropItemList and stops; an unknown uuid does nothing. The break right after Remove keeps
    /// the foreach from continuing over the changed list.
    /// </summary>
    public override void OnGetDropInfo(long uuid)
    {
        DropItem d = null;
        foreach (DropItem di in m_DropItemList)
        {
            if (di.uuid == uuid)
            {
                // dropNumMin is the amount for every type; a blood bottle with dropNumMin 50
                // passes 50 to ResumeHP.
                int _num = di.dropNumMin;
                switch (di.dropType)
                {
                    case Drop.GoodsType.GT_BloodBottle:
                        ResumeHP(_num);
						break;
                    case Drop.GoodsType.GT_MagicBottle:
                        ResumeMP(_num);
                        break;
                    case Drop.GoodsType.GT_ThewBottle:
                        ResumeThew(_num);
                        break;
                    case Drop.GoodsType.GT_TrapBottle:
                        m_Player.m_RoleAttribute.m_TrapControl.AddTrapBuff();
                        break;
                    case Drop.GoodsType.GT_CristalEnergy:
                        this.m_BuffControl.AddBuff(BuffIDs.Buff_ChangeCristalEnerge, 0f, this);
                        break;
                    case Drop.GoodsType.GT_ThewInfinite:
                        m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ThewInfinite, 0f, this);
                        break;
                    case Drop.GoodsType.GT_Gold:
                        ((PlayerInfo)m_Player).m_DropGold += _num;
                        break;
                    //经验持久化操作 PVP
                    case Drop.GoodsType.GT_Exp:
                        ((PlayerInfo)m_Player).m_PVPCardEXP += _num;
                        break;
                    case Drop.GoodsType.GT_Prop:
                    case Drop.GoodsType.GT_Equip:
                    case Drop.GoodsType.GT_Gem:
                    case Drop.GoodsType.GT_BossBox:
                    case Drop.GoodsType.GT_Farm:       // 猎场
                    case Drop.GoodsType.GT_Key:        // 钥匙
                    case Drop.GoodsType.GT_Reagent:   // 藏云草等启技靠近材料
                    case Drop.GoodsType.GT_Nucleus:    // 内丹
                        {
                            // Item-type drops copy the entry and ask the server to add its first
                            // item id, with dropNumMin as the count, to m_RoleID's backpack;
                            // entries with no item ids only log a warning.
                            d = new DropItem(di);
                            if (d.itemId.Length > 0)
                            {
                                this.RPC("RPC_AddBackPackItem", RPCMode.Server, (int)m_Player.m_RoleID, d.itemId[0], d.dropNumMin);
                            }
                            else
                            {
                                Debug.LogWarning("Get the dropitemid is null!");
                            }
                        }
                        break;
                }
                // Only item-type drops send a real item id and count to the UI sync; other drops
                // send id 0 and count 1 alongside the amount.
                int _itemId = 0;//其他的为0,代值
                int _itemNum = 1;
                if (d != null && d.itemId.Length > 0)
                {
                    _itemId = d.itemId[0];
                    _itemNum = d.dropNumMin;
                }
                else
                {
                    _itemId = 0;
                    _itemNum = 1;
                }
                //通常经验、金币、物品 NGUI 同步 （修改warGUIDropPrompt）
                if (ConfigSingle.stand_alone)
                {
                    // In stand-alone mode the drop UI update runs directly here.
                    RPC_SyncDropInfos((int)di.dropType, _num, _itemId, _itemNum);
                }
                m_DropItemList.Remove(di);
                break;
            }
        }
    }
    /// <summary>
    /// 同步掉落增幅到UI层
    /// </summary>
    [RPC]
    void RPC_SyncDropInfos(int itemType, int num,int itemId,int itemNum)
    {
        // Builds the pickup line by replacing the +d and +n placeholders. Gold uses the money
        // token with the amount, bottles, energy, infinite thew and exp produce no text, and other
        // types use the prop name with itemNum when itemId resolves to a prop.
        string title = string.Empty;

        PropItem propItem = PropItemHelper.GetGamePropItem(itemId);
        switch (itemType)
        {
            case (int)Drop.GoodsType.GT_Gold:
                title = "[CHAT_SYSTEM]" + "您获得了[ff0000]+d[ffffff]X+n".Replace("+d", "MONEY_MONEY").Replace("+n", "" + num);
                break;
            case (int)Drop.GoodsType.GT_BloodBottle:
            case (int)Drop.GoodsType.GT_MagicBottle:
            case (int)Drop.GoodsType.GT_CristalEnergy:
            case (int)Drop.GoodsType.GT_ThewBottle:
            case (int)Drop.GoodsType.GT_ThewInfinite:
            case (int)Drop.GoodsType.GT_Exp:
                break;
            default:
                if (propItem != null)
                   title = "[CHAT_SYSTEM]" + "您获得了[ff0000]+d[ffffff]X+n".Replace("+d", propItem.propName).Replace("+n", "" + itemNum);
                break;
        }
    }

    public override void TeamRoundWin(int reliveTime)
    {
    }
    [RPC]
    void RPC_TeamRoundWin(int reliveTime)
    {
        // Labels come from this player's camp; RPC_TeamRoundLose builds the same labels but passes
        // them to showMark in swapped order. Camps other than blue and red get empty strings.
        string win="";
        string lose="";
        if(m_Player.m_Camp == PlayerCamp.playerCamp.PC_Blue)
        {
            lose= "[006cd0]蓝方";
            win = "[ff0000]红方";

        }else if(m_Player.m_Camp == PlayerCamp.playerCamp.PC_Red)
        {
            lose = "[ff0000]红方";
            win = "[006cd0]蓝方";
        }
        warGUImask.Instace.showMark(warGUImask.maskType.Resurrection, win, lose, reliveTime);
    }
    public override void TeamRoundLose(int reliveTime)
    {
        // Only the server, with a network view present, sends the lose mask to this player's
        // objid.
        if (Network.isServer && networkView != null)
        {
            this.RPC("RPC_TeamRoundLose", m_Player.objid, reliveTime);
        }
    }
    [RPC]
    void RPC_TeamRoundLose(int reliveTime)
    {
        string win = "";
        string lose = "";
        if (m_Player.m_Camp == PlayerCamp.playerCamp.PC_Blue)
        {
            lose = "[006cd0]蓝方";
            win = "[ff0000]红方";

        }
        else if (m_Player.m_Camp == PlayerCamp.playerCamp.PC_Red)
        {
            lose = "[ff0000]红方";
            win = "[006cd0]蓝方";
        }
        warGUImask.Instace.showMark(warGUImask.maskType.Resurrection , lose, win, reliveTime);
    }
    public override void AddHitCombol()
    {
        if (IsMine() && CanAttack())
        {
        }
    }
    [RPC]
    void RPC_AddHitCombol(int count)
    {
        // Stores the server's count, then displays count + 1. On the owning client, 2 plays the
        // double cue, 3 triple, 4 Dominate and 5 or more SuperMan audio and icons. On every
        // client, 4 sets KH_Dominate and 5 or more sets KH_SuperMan with a broadcast, which
        // HeroDeadIcon reads when this player dies.
        m_HitCombolCount = count;

            int tmpCount = count + 1;   //服务端传来的连击数加1后用于显示
            PlayerInfo pi = m_Player as PlayerInfo;
            if (pi != null)
            {
                if (pi.m_RoleAttribute.IsMine())
                {
                    if (tmpCount == 2)//双杀配音
                    {
                        BattleSceneAudio.Instance.PlayAudio(2);
                        if (warGUIKillIcon.Instance)
                        {
                            warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.DoubleKill);
                        }
                    }
                    else if (tmpCount == 3)
                    {
                        BattleSceneAudio.Instance.PlayAudio(3);//三杀
                        if (warGUIKillIcon.Instance)
                        {
                            warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.Triplekill);
                        }

                    }
                    else if (tmpCount == 4)
                    {
                        BattleSceneAudio.Instance.PlayAudio(4);//四杀
                        if (warGUIKillIcon.Instance)
                        {
                            warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.Dominate);
                        }
                    }
                    else if (tmpCount >= 5)
                    {
                        BattleSceneAudio.Instance.PlayAudio(5);//五杀
                        if (warGUIKillIcon.Instance)
                        {
                            warGUIKillIcon.Instance.UpdateInf(warGUIKillIcon.KillType.SuperMan);
                        }
                    }
                }

                if (tmpCount == 4)
                {
                    pi.m_RoleHonor = PlayerInfo.Kill_Honor.KH_Dominate;
                    string name = pi.m_Nick;
                    warGUIcentre.Instance.WarGUIKillHonor(0, name);
                }
                else if (tmpCount >= 5)
                {
                    pi.m_RoleHonor = PlayerInfo.Kill_Honor.KH_SuperMan;
                    string name = pi.m_Nick;
                    warGUIcentre.Instance.WarGUIKillHonor(1, name);
                }

            }
        }
    
    public override void BreakHitCombol()
    {
        if ((IsMine()) && CanAttack())
        {
        }
    }

    protected void AddCristalEnerge(float num)
    {
    }
    [RPC]
    void RPC_AddCristalEnerge(float num)
    {
        // Overwrites the current energy with the server value instead of adding to it.
        m_CristalEnergeCur = num;
    }

    protected virtual void DoCristalEnergeEffect()
    {
        // Resets the stored energy to zero; subclasses can override this.
        m_CristalEnergeCur = 0;
    }
    [RPC]
    void RPC_AddComboBuff(int buffCur, int buffNext)
    {
        // Plays the energy sound at the effect volume when a clip is set, and a missing
        // AudioSource throws into the catch, which only logs. The buff pair is then shown like
        // RPC_SyncComboBuff, but on every client rather than only the owner.
        if (m_CristalEnergeAudio != null)
        {
            try
            {
                GetComponent<AudioSource>().volume = SetUpHelper.Instance.SoundEffectValue;
                GetComponent<AudioSource>().PlayOneShot(m_CristalEnergeAudio);
            }
            catch
            {
                Debug.LogWarning("There wasn't have AudioControl Component!");
            }

        }
        
        m_EnergeEffectBuffCur = (BuffIDs)buffCur;
        m_EnergeEffectBuffNext = (BuffIDs)buffNext;
        if (warGUIcontinuousFire.Instance)
        {
            GameObject pgo = m_BuffControl.GetBuffPrefab(m_EnergeEffectBuffCur);
            BuffBase bb = pgo ? pgo.GetComponent<BuffBase>() : null;
            if (!bb)
                return;

            pgo = m_BuffControl.GetBuffPrefab(m_EnergeEffectBuffNext);
            BuffBase newBb = pgo ? pgo.GetComponent<BuffBase>() : null;
            if (!newBb)
                return;

            warGUIcontinuousFire.Instance.BuffChang(bb, newBb);
        }
    }
    public override void RoleSneak(int state)
    {
        // State 1 switches to the stealth material, 2 to the null material state and hides the
        // nickname, and 3 restores the normal material and re-shows the nickname only for other
        // players; any other value does nothing.
        if (state == 1) {
				BroadcastMessage ("SetMaterialState", MaterialControlState.MS_Stealth, SendMessageOptions.DontRequireReceiver);
		}
		else if (state == 2) {
				BroadcastMessage ("SetMaterialState", MaterialControlState.MS_Null, SendMessageOptions.DontRequireReceiver);
				if(m_StaticNickName != null) {
					m_StaticNickName.ShowStaticTextEffect(false);
				}
		}
		if (state == 3) {
				BroadcastMessage ("SetMaterialState", MaterialControlState.MS_Normal, SendMessageOptions.DontRequireReceiver);
				if(!IsMine() && m_StaticNickName != null) {
					m_StaticNickName.ShowStaticTextEffect(true);
				}
		}
    }

    /// <summary>
    /// 出片执行
    /// </summary>
    /// <param name="skillid"></param>
    /// <param name="objId"></param>
    /// <param name="pieceId"></param>
    public void ExitPiece(int skillid, int objId, int pieceId)
    {
        // Sent to the server when there is no ConfigSingle instance or it is not stand-alone; in
        // stand-alone mode nothing happens.
        if ((!ConfigSingle.Instance) ||
            (ConfigSingle.Instance &&
                !ConfigSingle.Instance.m_stand_alone))
        {
            this.RPC("RPC_ExitPiece", RPCMode.Server, skillid, objId, pieceId);
        }
    }


    /// <summary>
    /// 用于人机状态
    /// </summary>
    public void EnableAI(bool enable, int mode)
    {
        // Toggles the MidTrans child, the LookAt object and AIOfCharacter together, and passes
        // mode to AIOfCharacter and AutoFighting; a MidTrans child is expected to exist.
        if (this.transform.FindChild("MidTrans").gameObject)
        {
            this.transform.FindChild("MidTrans").gameObject.SetActive(enable);
        }

        if (this.GetComponent<GameObjectQuote>() == true)
        {
            this.GetComponent<GameObjectQuote>().LookAt.SetActive(enable);
        }

        if (this.GetComponent<AIOfCharacter>())
        {
            this.GetComponent<AIOfCharacter>().enabled = enable;
            this.GetComponent<AIOfCharacter>().SetMode(mode);
        }
        if (this.GetComponent<AutoFighting>())
        {
            this.GetComponent<AutoFighting>().SetMode(mode);
        }

    }

    /// <summary>
    /// 用于状态之类才有的，只影响逻辑
    /// </summary>
    public void SetRobot(bool robot)
    {
        // Turns AutoFighting and the NavMeshAgent on or off together, leaving AIOfCharacter and
        // the visuals to EnableAI.
        if (this.GetComponent<AutoFighting>() != null)
        {
            this.GetComponent<AutoFighting>().enabled = robot;
        }

        if (this.GetComponent<NavMeshAgent>() != null)
        {
            this.GetComponent<NavMeshAgent>().enabled = robot;
        }
    }

    public void SetWaitReliveTime(float time)
    {
        // Takes effect on the next stand-alone OnDoDead that schedules a relive.
        m_WaitReliveTime = time;
    }

    public void SetWaitDeadTime(float time)
    {
        // Sets the m_AnimalMaxTime that CheckOtherHitMe reads on every tick, so the change also
        // applies to a beast phase already running.
        m_AnimalMaxTime = time;
    }
}
