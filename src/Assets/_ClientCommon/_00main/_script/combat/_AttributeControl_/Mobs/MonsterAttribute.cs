/*
 * Holds a monster's combat stats and runs its death sequence. InitMonsterAttribute fills the base
 * stats from the MonsterItem table row for m_MonsterPrefabID at a given level, and
 * UpdateMonsterLvAttribute re-levels a live monster. Death starts in OnHPEmpty, or in AutoDead,
 * which reaches it locally or through the server. GoDead or the RPC_MonsterGoDead message then
 * grants crystal, unregisters the object, removes it from its MonsterGroup and calls OnDoDead.
 * OnDoDead tears down the visuals, threat links and brain, and schedules DestroyMonster five
 * seconds later. Several steps run through Invoke, which looks methods up by name, so those names
 * must stay in step.
 */
using System;
using UnityEngine;

public class MonsterAttribute : RoleAttributeBase
{
    /// <summary>
    /// Handler type for OnDoMonsterDead, which GoDead raises with the dying monster.
    /// </summary>
    public new delegate void DoMonsterDead(MonsterAttribute ma);

    /// <summary>
    /// Handler type for OnDoMonsterDestroy, which DestroyMonster raises just before the object is
    /// handed to Spawner_c.Destroy.
    /// </summary>
    public new delegate void DoMonsterDestroy(MonsterAttribute ma);

    /// <summary>
    /// MT_Boss arms m_StepNow on the first skill hit, and MonsterSpawn.SetTheBossInfo uses it to
    /// find the boss.
    /// </summary>
    public enum MonsterType
    {
        MT_Normal,
        MT_Elite,
        MT_Boss
    }

    public new delegate void PreGoDead();

    public float m_AutoDeadTick = 30f;

    public bool m_CheckAutoDead = true;

    public float m_DeadEffectHeight = 1f;

    public event MonsterAttribute.DoMonsterDead OnDoMonsterDead;

    public event MonsterAttribute.DoMonsterDestroy OnDoMonsterDestroy;

    public GameValueDefine.PVE_DIFFICULTY_MODE m_DifficultyMode;

    /// <summary>
    /// Cached in Awake and may stay null; each drop step checks it and also requires DropId above
    /// zero.
    /// </summary>
    private Drop m_MosterDrop;

    public float m_InjuredProbability = 0.1f;

    public float m_InjuredTick = 0.5f;

    public float m_KillGetCrystalProportion = 0.5f;

    public LinkedPointPathComponent.PathType m_PathType = LinkedPointPathComponent.PathType.PT_Straight;

    public float m_MoveMinDistance = 0.5f;

    public GameObject m_MeshMonster;

    public GameObject[] m_MeshListMonster;

    public string m_MonsterName;

    public StaticData.MonsterPrefabID m_MonsterPrefabID = StaticData.MonsterPrefabID.MA_Archer;

    public MonsterAttribute.MonsterType m_MonsterType;

    /// <summary>
    /// Set to 1 the first time a boss takes a skill hit; otherwise untouched here.
    /// </summary>
    public int m_StepNow;

    public int m_WaveCount = 5;

    public int m_WaveId;

    /// <summary>
    /// Crystal added to the local player's total when this monster dies, copied from the table's
    /// dropCrystal.
    /// </summary>
    public float monsterDropCrystal;

    public float monsterTypeReduceHp;

    public GameObject m_DeadEffect;

    public int dropId;

    public MonsterSpawn _MonsterSpawn;

    public int m_PathId;

    public MonsterBrain.MonstersBrainID m_BrainId;

    public int spawnTime = 5;

    public int nextTime = 10;

    /// <summary>
    /// Checked at the top of InitMonsterAttribute; while true, that method returns without touching
    /// any stat.
    /// </summary>
    private bool m_InitMonsterAttOk;

    /// <summary>
    /// Caches the Drop component before base.Awake runs, so the base setup already sees it; a value
    /// already assigned is kept.
    /// </summary>
    protected override void Awake()
    {
        if (m_MosterDrop == null)
        {
            m_MosterDrop = GetComponent<Drop>();
        }
        base.Awake();
    }

    /// <summary>
    /// Returns a stat multiplier per difficulty: EASY gives 1, NORMAL 1.6 and HARD 2.56, which is
    /// 1.6 squared. Any other integer, including values outside the enum, falls back to 1.
    /// </summary>
    public static float GetDifficultyModeUpgrade(int difficultyMode)
    {
        GameValueDefine.PVE_DIFFICULTY_MODE pVE_DIFFICULTY_MODE = (GameValueDefine.PVE_DIFFICULTY_MODE)difficultyMode;
        switch (pVE_DIFFICULTY_MODE)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                return 1f;
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                return 1.6f;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                return 2.56f;
            default:
                return 1f;
        }
    }

    /// <summary>
    /// Readies the monster again: turns the main mesh on, restores the layer saved in layerOld and
    /// marks it alive, so OnHPEmpty will run its death path again.
    /// </summary>
    public void InitMonsterPrefab()
    {
        if (m_MeshMonster)
        {
            m_MeshMonster.SetActive(true);
        }
        base.gameObject.layer = layerOld;
        m_LifeState = LifeState.LS_Live;
    }

    /// <summary>
    /// Recomputes the base stats for level lev while keeping damage already taken: current HP
    /// shifts by the per-level hpUpgrade difference instead of refilling.
    /// </summary>
    public void UpdateMonsterLvAttribute(int lev)
    {
        MonsterItem monsterItem = MonsterInfoHelper.GetMonsterItem(m_MonsterPrefabID);
        if (monsterItem == null)
        {
            Debug.LogError("InitMonsterAttribute error! the MonsterItem is null." + m_MonsterPrefabID);
            return;
        }
        m_HPBase = monsterItem.GetHPBase(lev);
        m_MPBase = monsterItem.GetMPBase(lev);
        m_PDBase = monsterItem.GetPDBase(lev);
        m_PRBase = monsterItem.GetPRBase(lev);
        m_MDBase = monsterItem.GetMDBase(lev);
        m_MRBase = monsterItem.GetMRBase(lev);
        m_CriRateBase = monsterItem.GetCriRateBase(lev);
        m_ArmorPpBase = monsterItem.GetArmorPpBase(lev);
        m_ResPpBase = monsterItem.GetResPpBase(lev);
        m_MPResumeBase = monsterItem.GetMPResumePerBase(lev);
        UpdateAttribute();
        // m_Level still holds the old level here, so it must be assigned after this line. Example:
        // with hpUpgrade 20, going from level 3 to 5 turns HP 150 into 150 + 100 - 60 = 190.
        m_HPCur = m_HPCur + lev * monsterItem.hpUpgrade - m_Level * monsterItem.hpUpgrade;
        m_Level = lev;
        SyncAttribute();
    }

    /// <summary>
    /// Sets the monster up from its table row for level lev. It stores the drop id on itself and on
    /// Drop, records the difficulty, loads the comma-separated skill list and finally calls
    /// InitRoleAttribute.
    /// </summary>
    public void InitMonsterAttribute(int lev, int dropId, int difficultyMode)
    {
        if (m_InitMonsterAttOk)
        {
            return;
        }
        MonsterItem monsterItem = MonsterInfoHelper.GetMonsterItem(m_MonsterPrefabID);
        if (monsterItem == null)
        {
            Debug.LogError("InitMonsterAttribute error! the MonsterItem is null." + m_MonsterPrefabID);
            return;
        }
        // Monsters get no stamina and no passive HP or stamina regeneration. Crit damage is fixed
        // at 2 and crit penetration at 0 instead of being read from the table.
        m_ThewBase = 0f;
        m_HPResumeBase = 0f;
        m_ThewResumeBase = 0f;
        m_HPBase = monsterItem.GetHPBase(lev);
        m_MPBase = monsterItem.GetMPBase(lev);
        m_PDBase = monsterItem.GetPDBase(lev);
        m_PRBase = monsterItem.GetPRBase(lev);
        m_MDBase = monsterItem.GetMDBase(lev);
        m_MRBase = monsterItem.GetMRBase(lev);
        m_CriRateBase = monsterItem.GetCriRateBase(lev);
        m_ArmorPpBase = monsterItem.GetArmorPpBase(lev);
        m_ResPpBase = monsterItem.GetResPpBase(lev);
        m_MPResumeBase = monsterItem.GetMPResumePerBase(lev);
        m_CriHurtBase = 2f;
        m_CriPpBase = 0f;
        // Walk speed and run speed both take the table's runSpd.
        m_RSBase = (m_WSBase = monsterItem.runSpd);
        m_ASCBase = monsterItem.attackSpd;
        this.dropId = dropId;
        if (m_MosterDrop)
        {
            m_MosterDrop.DropId = dropId;
        }
        m_DifficultyMode = (GameValueDefine.PVE_DIFFICULTY_MODE)difficultyMode;
        // A skills value such as "a,b" becomes two entries; an empty string yields one empty
        // entry.
        this.m_SkillControl.SetSkillList(monsterItem.skills.Split(new char[]{','}));
        this.monsterTypeReduceHp = monsterItem.reduceHP;
        this.monsterDropCrystal = monsterItem.dropCrystal;
        // Called last so that it sees every base value assigned above.
        base.InitRoleAttribute(lev, -1);
        CharacterEquipments component = GetComponent<CharacterEquipments>();
        // Equipment is initialised only in PVE_FB mode; in other modes the component is left as it
        // is.
        if (component && Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE_FB)
        {
            component.InitCharacterEquientComponent(component.m_Occupation, null, null, true, -1f);
        }
    }

    /// <summary>
    /// Schedules OnInitLive by name 0.1 seconds after the base protected-init step.
    /// </summary>
    protected override void OnInitProtected()
    {
        base.OnInitProtected();
        base.Invoke("OnInitLive", 0.1f);
    }

    /// <summary>
    /// Recomputes the stats, fills HP and MP to their maximums and pushes both through
    /// RoleUpdateHPMP.
    /// </summary>
    public override void ResetAttribute()
    {
        UpdateAttribute();
        m_HPCur = m_HPMax;
        m_MPCur = m_MPMax;
        RoleUpdateHPMP(m_HPCur, m_MPCur);
    }

    /// <summary>
    /// True only when this client's SelfObjID matches the role id stored on the monster's network
    /// info. Hit accounting, knockback movement and drops therefore run on that one client. A
    /// missing info object or any exception gives false.
    /// </summary>
    public override bool IsAccountSkillHit()
    {
        try
        {
            if (m_Player != null)
            {
                return RoleInfo.SelfObjID == m_Player.m_PlayerRoleID;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Moves the monster only on the client that passes IsAccountSkillHit; other clients return 0
    /// without moving it.
    /// </summary>
    public override int DoMoveRelativePos(int skillID, StaticData.SkillPieceKind spk, Vector3 dir, float pp, float dis, float spd, float height)
    {
        if (IsAccountSkillHit())
        {
            return m_Locomotion.MoveRelativePos(spk, dir, pp, dis, spd, height);
        }
        return 0;
    }

    public override void OnMPEmpty(RoleAttributeBase role)
    {
    }

    /// <summary>
    /// LS_Dead is set first, so a second call while dead does nothing and a kill can't be credited
    /// twice. A null role, as sent by AutoDead, skips kill credit but still rolls the drop with a
    /// null killer. GoDead runs by name 0.05 seconds later.
    /// </summary>
    public override void OnHPEmpty(RoleAttributeBase role)
    {
        if (m_LifeState != LifeState.LS_Dead)
        {
            m_LifeState = LifeState.LS_Dead;
            if (role != null)
            {
                if (SpawnPlayerInGroup.Instance.m_PlayerInfo.ContainsKey(role.m_Player.objid))
                {
                    SpawnPlayerInGroup.Instance.m_PlayerInfo[role.m_Player.objid].AddKillMonsterCount((int)m_MonsterPrefabID);
                }
            }
            if (m_MosterDrop && m_MosterDrop.DropId > 0)
            {
                m_MosterDrop.DropInfoList(role, m_MosterDrop.DropId, this);
            }
            Invoke("GoDead", 0.05f);
        }
    }

    /// <summary>
    /// Without local player info it returns before any step below. Example: crystal 120 plus
    /// monsterDropCrystal 15 gives 135. Unregistering and group removal come before the
    /// OnDoMonsterDead handlers and OnDoDead.
    /// </summary>
    private void GoDead()
    {
        PlayerInfo localPlayerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (localPlayerInfo == null)
        {
            return;
        }
        float crystalCur = localPlayerInfo.CrystalCur;
        float num = crystalCur + monsterDropCrystal;
        SpawnPlayerInGroup.Instance.UpdateCrystal(num);
        ObjectExtend.UnregObject(m_Player.objid);
        DestroyTheMonster();
        if (OnDoMonsterDead != null)
        {
            OnDoMonsterDead(this);
        }
        OnDoDead();
    }

    /// <summary>
    /// Tells the MonsterGroup found by m_GroupID to drop this monster from its lists; nothing
    /// happens if that group is absent.
    /// </summary>
    public void DestroyTheMonster()
    {
        MonsterGroup monsterGroup = MonsterSpawn.getMonsterGroup(m_Player.m_GroupID);
        if (monsterGroup != null)
        {
            monsterGroup.OnMonsterDead(this);
        }
    }

    /// <summary>
    /// Networked death message. Crystal is granted only when local player info exists, but the
    /// remaining steps run regardless. Unlike GoDead, it raises no OnDoMonsterDead. The killer's
    /// kill count rises on every client that knows the killer, while the drop is rolled only on the
    /// client passing IsAccountSkillHit.
    /// </summary>
    [RPC]
    private void RPC_MonsterGoDead(int playerKillerID)
    {
        PlayerInfo localPlayerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (localPlayerInfo != null)
        {
            float crystalCur = localPlayerInfo.CrystalCur;
            float num = crystalCur + monsterDropCrystal;
            SpawnPlayerInGroup.Instance.UpdateCrystal(num);
        }
        ObjectExtend.UnregObject(m_Player.objid);
        DestroyTheMonster();
        OnDoDead();
        if (SpawnPlayerInGroup.Instance.m_PlayerInfo.ContainsKey(playerKillerID))
        {
            SpawnPlayerInGroup.Instance.m_PlayerInfo[playerKillerID].AddKillMonsterCount((int)m_MonsterPrefabID);
            if (IsAccountSkillHit() && m_MosterDrop && m_MosterDrop.DropId > 0)
            {
                m_MosterDrop.DropInfoList(SpawnPlayerInGroup.Instance.m_PlayerInfo[playerKillerID].m_RoleAttribute, m_MosterDrop.DropId, this);
            }
        }
    }

    /// <summary>
    /// Marks the id as reserved. It then either hands the mesh to MonsterDisappear and stops its
    /// animation, or destroys the whole object at once when there is no mesh.
    /// </summary>
    protected override void OnDoDead()
    {
        reserve_id = true;
        if ((bool)m_MeshMonster)
        {
            m_MeshMonster.AddComponent<MonsterDisappear>();
            if ((bool)m_Locomotion.m_LocomotionAnimation)
            {
                m_Locomotion.m_LocomotionAnimation.animation.Stop();
            }
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
        GameObject[] array = m_MeshListMonster;
        foreach (GameObject gameObject in array)
        {
        }
        // The death effect spawns m_DeadEffectHeight above the monster's pivot, with the monster's
        // rotation.
        if ((bool)m_DeadEffect)
        {
            UnityEngine.Object.Instantiate(m_DeadEffect, base.transform.position + Vector3.up * m_DeadEffectHeight, base.transform.rotation);
        }
        // Each role on the threat list hears of the death before the list is cleared. An exception
        // stops the loop, is logged and skips the reset.
        if (m_ThreatList.m_ThreatInfoDic.Count > 0)
        {
            try
            {
                foreach (ThreatInfo value in m_ThreatList.m_ThreatInfoDic.Values)
                {
                    if (null != value.m_RoleAttribute)
                    {
                        value.m_RoleAttribute.OnSomeOneDead(this);
                    }
                }
                m_ThreatList.ResetThreatList();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("++++++++++++++++++++++++" + ex);
            }
        }
        // Destroy only takes effect at the end of the frame, so the brain is disabled and its
        // locomotion target zeroed first to stop it at once.
        MonsterBrain component = GetComponent<MonsterBrain>();
        if (component != null)
        {
            component.enabled = false;
            component.m_Locomotion.SetCurTargetPos = Vector3.zero;
        }
        UnityEngine.Object.Destroy(component);
        base.OnDoDead();
        // Children without a die method are ignored. The object itself is removed by
        // DestroyMonster five seconds later.
        BroadcastMessage("die", SendMessageOptions.DontRequireReceiver);
        base.Invoke("DestroyMonster", 5f);
    }

    public override void OnBeTarget(RaycastHit hit)
    {
        base.OnBeTarget(hit);
        if ((bool)m_StaticNickName)
        {
            m_StaticNickName.OnSelectTarget(true);
        }
    }

    public override void OnCancelTarget()
    {
        base.OnCancelTarget();
        if ((bool)m_StaticNickName)
        {
            m_StaticNickName.OnSelectTarget(false);
        }
    }

    /// <summary>
    /// Reacts only to roles this monster was tracking: it lowers their threat entry, then runs the
    /// base handling.
    /// </summary>
    public override void OnSomeOneDead(RoleAttributeBase role)
    {
        if (m_ThreatList.m_ThreatInfoDic.ContainsKey(role))
        {
            m_ThreatList.DecThreat(role, -1);
            base.OnSomeOneDead(role);
        }
    }

    /// <summary>
    /// Raises OnDoMonsterDestroy first, while the object still exists, and then passes it to
    /// Spawner_c.Destroy.
    /// </summary>
    private void DestroyMonster()
    {
        if (OnDoMonsterDestroy != null)
        {
            OnDoMonsterDestroy(this);
        }
        Spawner_c.Destroy(this.gameObject);
    }

    /// <summary>
    /// fistAccount makes a boss switch to step 1 only once, on its first skill hit.
    /// </summary>
    public override void OnAccontSkillHit(RS_SkillBase skill, float pp, float ppo, float rp, float skillParam)
    {
        if (!this.fistAccount && m_MonsterType == MonsterAttribute.MonsterType.MT_Boss)
        {
            this.fistAccount = true;
            m_StepNow = 1;
        }
        base.OnAccontSkillHit(skill, pp, ppo, rp, skillParam);
        if (UnityEngine.Random.Range(0f, 1f) < m_InjuredProbability)
        {
        }
    }

    /// <summary>
    /// After the base step, stand-alone and single modes kill the monster locally with no killer.
    /// Networked play asks the server to run RPC_MA_AutoDead instead.
    /// </summary>
    public override void AutoDead()
    {
        base.AutoDead();
        if (ConfigSingle.stand_alone)
        {
            OnHPEmpty(null);
        }
        else if (!Netbase.Singleton.m_IsSingleMode)
        {
            this.RPC("RPC_MA_AutoDead", RPCMode.Server);
        }
        else
        {
            OnHPEmpty(null);
        }
    }

    /// <summary>
    /// Runs on the server: the monster leaves its group first, then takes the normal death path
    /// with no killer.
    /// </summary>
    [RPC]
    private void RPC_MA_AutoDead()
    {
        DestroyTheMonster();
        OnHPEmpty(null);
    }

    /// <summary>
    /// Schedules AutoDead by name 0.1 seconds later.
    /// </summary>
    public void OnCorssTargetPosition()
    {
        Invoke("AutoDead", 0.1f);
    }

    /// <summary>
    /// Adds target with threat 1 only if it isn't on the list yet, so an existing entry keeps its
    /// value; failures are logged.
    /// </summary>
    public void CallForHelp(RoleAttributeBase monster, RoleAttributeBase target)
    {
        try
        {
            if (!m_ThreatList.m_ThreatInfoDic.ContainsKey(target))
            {
                m_ThreatList.AddThreat(target, 1);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("+++++++++++++" + ex);
        }
    }

    /// <summary>
    /// Asks the server to run RPC_PositionReset; nothing changes locally.
    /// </summary>
    public void PositonReset()
    {
        this.RPC("RPC_PositionReset", RPCMode.Server);
    }
}
