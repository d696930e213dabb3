/*
 * Holds the combat attributes and state of one role on a Unity GameObject. Base values plus flat
 * and percent buff offsets are folded by UpdateAttribute into maxima, regeneration rates, speeds
 * and damage figures, and current HP, MP and thew are tracked against those maxima. Counters
 * raised and lowered in pairs by the Add/Dec methods gate moving, turning, skills, attacks and
 * being attacked, together with a LifeState that goes from LS_Init through LS_Protected to live
 * and dead. Damage and healing pass through OnHurtHP, OnHurtMP and the RPC_ handlers, which store
 * the new values, refresh the local HUD or the overhead name bar, raise OnRoleUpdateHP and spawn
 * floating numbers. Many paths check ConfigSingle.stand_alone and either apply a change locally or
 * send an RPC to the server. Coroutines drive regeneration every 0.2 s, the fight-state timeout
 * and the flashing enemy marker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static StaticData;


/// <summary>
/// Base component for a role; the virtual hooks that are empty here (OnHPEmpty, OnKilledMonster,
/// OnGetDropInfo, Relive and others) and IsMine, which returns false here, are filled in by
/// subclasses.
/// </summary>
public class RoleAttributeBase : ObjAttribute
{		/// Define the delegate and event.
	/// <summary>
	/// Raised at the very start of OnDoDead, before HP and MP are zeroed and the state becomes
	/// LS_Dead, so handlers still see the values from before death.
	/// </summary>
	public delegate void OnRoleDead( RoleAttributeBase ma );
	public event OnRoleDead OnRoleDeadEvent;

	/// <summary>
	/// Raised from the Unity OnDestroy message with this role as argument.
	/// </summary>
	public delegate void OnRoleDestroy( RoleAttributeBase role );
	public event OnRoleDestroy OnRoleDestroyed;

	/// <summary>
	/// Raised by RPC_OnKilledRole with the victim's attribute, looked up from its object id.
	/// </summary>
	public delegate void OnKilledRoleDelegate( RoleAttributeBase role );
	public event OnKilledRoleDelegate OnKilledRoleEvent;
	
	public delegate void OnKickRoleDelegate( RoleAttributeBase role );
	public event OnKickRoleDelegate OnKickRoleEvent;

	public delegate void OnRoleSaveDelegate( RoleAttributeBase role );
	public event OnRoleSaveDelegate OnRoleSaveEvent;
	
    /// <summary>
    /// Set to the same value as m_Vocation by InitRoleAttribute.
    /// </summary>
    public int targetVocation{get;set;}
    public int m_Vocation = 0;
    public bool reserve_id = true;

    public int m_Level = 1;

    protected int m_HitCombolCount = 0;        //连击数
    public int m_HitCombolCountTop = 25;    //连击上限
    public int m_HitCombolLine = 2;         //开始统计的下限

    public RoleInfo m_Player = null;
    public PlayerGroup m_PlayerGroup = null;       				//BOT

    public Transform m_HitCheckPoint = null;                    //检测攻击的Trans

    public RoleSkillControl m_SkillControl = null;
    public TrapSkillControl m_TrapControl = null;
    public BuffControl m_BuffControl = null;
    public Locomotion_Base m_Locomotion = null;
    public CharacterAnimation m_CharacterAnimation = null;

    public delegate void OnUpdateHP(GameObject go, float cur, float max);
    public event OnUpdateHP OnRoleUpdateHP;

    public GameObject m_NummberPrefab = null;
    
    public GameObject m_StaticNickNamePrefab = null;
    public GameObject m_StaticNickNamePrefabIns = null;
    public StaticTextEffect m_StaticNickName = null;
    public GameObject m_EnemyFlagPrefab = null;
    protected GameObject enemyFlag = null;
    public GameObject m_SelfFlagPrefab = null;
    protected GameObject selfFlag = null;

    public GameObject m_ResumeHPEffect = null;
    public GameObject m_ResumeMPEffect = null;

    public GetLookAtX m_LookAtXSystem = null;

    public CDTimer m_CDTimer = null;

    /// <summary>
    /// Layer saved in Awake and again in OnDoDead just before the object is moved to the
    /// "PlayerIgnorePlayer" layer.
    /// </summary>
    protected int layerOld = 0;

	
    public Transform[] assistTrans = null;
    //头顶特效点
    public Transform[] m_TopTrans = null;

    //Attribute
    public bool m_IsInitProtect = false;
    /// <summary>
    /// Base values feed UpdateAttribute as final = (1 + BuffPer) * (Base + Buff); with m_HPBase
    /// 100, m_HPBuff 20 and m_HPBuffPer 0.1, m_HPMax becomes 1.1 * 120 = 132.
    /// </summary>
    public float m_HPBase = 100.0f;
    public float m_MPBase = 100.0f;
    public float m_ThewBase = 100.0f;
    public float m_CrystalBase = 450.0f;
    /// <summary>
    /// Regeneration rates are per second: ResumeAttribute adds a fifth of the derived rate every
    /// 0.2 s, so a base of 10 gives 2 HP per tick and 10 per second.
    /// </summary>
    public float m_HPResumeBase = 10.0f;
    public float m_MPResumeBase = 60.0f;
    public float m_ThewResumeBase = 4.0f;
    public float m_HPResumePerBase = 0.0f;
    public float m_MPResumePerBase = 0.0f;
    public float m_PDBase = 0.0f;
    public float m_PRBase = 0.0f;
    public float m_MDBase = 0.0f;
    public float m_MRBase = 0.0f;
    public float m_CriRateBase = 0.0f;
    public float m_CriHurtBase = 0.0f;
    public float m_CriPpBase = 0.0f;
    public float m_ArmorPpBase = 0.0f;
    public float m_ResPpBase = 0.0f;
    public float m_ArmorPpPerBase = 0.0f;
    public float m_ResPpPerBase = 0.0f;

    protected float m_PowerBase = 0.0f;
    protected float m_AgilityBase = 0.0f;
    protected float m_EnduranceBase = 0.0f;
    protected float m_IntelligenceBase = 0.0f;

    /// <summary>
    /// Current values; UpdateAttribute clamps them to the range 0 to max, but the properties below
    /// store whatever they are given.
    /// </summary>
    protected float m_HPCur = 100.0f;
    protected float m_MPCur = 100.0f;
    protected float m_ThewCur = 100.0f;
    /// <summary>
    /// These setters neither clamp nor refresh any display; RoleUpdateHPMP and the RPC handlers do
    /// the refreshing.
    /// </summary>
    public float HPCur { get { return m_HPCur; } set{ m_HPCur = value; } }
    public float MPCur { get { return m_MPCur; } set{ m_MPCur = value; } }
    public float ThewCur { get { return m_ThewCur; } set{ m_ThewCur = value; } }
    public float m_ThewMax = 100.0f;
    public float m_HPMax = 100.0f;
    public float m_MPMax = 100.0f;
    /// <summary>
    /// Derived by UpdateAttribute and also overwritten directly by RPC_SyncAttribute.
    /// </summary>
    protected float m_ThewResume = 1.0f;
    /// <summary>
    /// Walk and run speeds derived from m_WSBase/m_RSBase and the move-speed buffs; SendSpeedChange
    /// subtracts the fight-state penalty before publishing them.
    /// </summary>
    protected float m_WS = 5.0f;
    public float m_RS = 5.0f;
    protected float m_AST = 0.25f;        //挥砍技能移动间距
    /// <summary>
    /// Attack speed; GetAttackCD returns its reciprocal as the attack interval.
    /// </summary>
    protected float m_ASC = 1.0f;     //技能攻速
    public float m_MPConsumption = 100.0f;

    public float m_Damage = 0.0f;
    public float m_DamagePer = 0.0f;
    public float m_Defence = 0.0f;
    public float m_DefencePer = 0.0f;

    public float m_DPS = 0.05f;
    public float m_Mass = 5.0f;


    protected string m_Nick = "Player";


    /////BUFF/////////////////////////////////////////////////////
    [HideInInspector]
    public float m_PowerBuff = 0.0f;
    [HideInInspector]
    public float m_AgilityBuff = 0.0f;
    [HideInInspector]
    public float m_EnduranceBuff = 0.0f;
    [HideInInspector]
    public float m_IntelligenceBuff = 0.0f;

    /// <summary>
    /// Percent buff fields are fractions: 0.25 means a 25 percent increase over base plus flat
    /// buff.
    /// </summary>
    [HideInInspector]
    public float m_PowerBuffPer = 0.0f;
    [HideInInspector]
    public float m_AgilityBuffPer = 0.0f;
    [HideInInspector]
    public float m_EnduranceBuffPer = 0.0f;
    [HideInInspector]
    public float m_IntelligenceBuffPer = 0.0f;

    ///HP
    [HideInInspector]
    public float m_HPBuff = 0.0f;
    [HideInInspector]
    public float m_HPBuffPer = 0.0f;
    [HideInInspector]
    public float m_HPResumeBuff = 0.0f;
    [HideInInspector]
    public float m_HPResumeBuffPer = 0.0f;
    [HideInInspector]
    public float m_HPResumePerBuff = 0.0f;
    ///MP
    [HideInInspector]
    public float m_MPBuff = 0.0f;
    [HideInInspector]
    public float m_MPBuffPer = 0.0f;
    [HideInInspector]
    public float m_MPResumeBuff = 0.0f;
    [HideInInspector]
    public float m_MPResumeBuffPer = 0.0f;
    [HideInInspector]
    public float m_MPResumePerBuff = 0.0f;

    ///Thew
    [HideInInspector]
    public float m_ThewBuff = 0.0f;
    [HideInInspector]
    public float m_ThewBuffPer = 0.0f;
    [HideInInspector]
    public float m_ThewResumeBuff = 0.0f;
    [HideInInspector]
    public float m_ThewResumeBuffPer = 0.0f;

    [HideInInspector]
    public float m_CrystalAddBuffPer = 0.0f;

    ///PD
    [HideInInspector]
    public float m_PDBuff = 0.0f;
    [HideInInspector]
    public float m_PDBuffPer = 0.0f;
    ///PR
    [HideInInspector]
    public float m_PRBuff = 0.0f;
    [HideInInspector]
    public float m_PRBuffPer = 0.0f;
    ///MD
    [HideInInspector]
    public float m_MDBuff = 0.0f;
    [HideInInspector]
    public float m_MDBuffPer = 0.0f;
    ///MR
    [HideInInspector]
    public float m_MRBuff = 0.0f;
    [HideInInspector]
    public float m_MRBuffPer = 0.0f;
    ///CriRate
    [HideInInspector]
    public float m_CriRateBuff = 0.0f;
    [HideInInspector]
    public float m_CriRateBuffPer = 0.0f;
    ///CriHurt
    [HideInInspector]
    public float m_CriHurtBuff = 0.0f;
    [HideInInspector]
    public float m_CriHurtBuffPer = 0.0f;

    ///CriPp
    [HideInInspector]
    public float m_CriPpBuff = 0.0f;
    ///ArmorPp
    [HideInInspector]
    public float m_ArmorPpBuff = 0.0f;
    [HideInInspector]
    public float m_ArmorPpPerBuff = 0.0f;
    ///ResPp
    [HideInInspector]
    public float m_ResPpBuff = 0.0f;
    [HideInInspector]
    public float m_ResPpPerBuff = 0.0f;

    ///MS
    [HideInInspector]
    public float m_MSBuff = 0.0f;
    /// <summary>
    /// Changed by AddMoveSpdPer and DecMoveSpdPer, which recompute m_WS and m_RS at once.
    /// </summary>
    [HideInInspector]
    public float m_MSBuffPer = 0.0f;
    ///ASC
    [HideInInspector]
    public float m_ASCBuff = 0.0f;
    [HideInInspector]
    public float m_ASCBuffPer = 0.0f;
	[HideInInspector]
	public float m_CDTimeBuff = 0.0f;
	[HideInInspector]
	public float m_CristalEnergyBuff = 0.0f;

    //Damage
    [HideInInspector]
	public float m_DamageBuff = 0.0f;
    [HideInInspector]
	public float m_DefenceBuff = 0.0f;
    [HideInInspector]
	public float m_DamagePerBuff = 0.0f;
    [HideInInspector]
	public float m_DefencePerBuff = 0.0f;
    /////////////////////////////////////////////////////////////

    [HideInInspector]
    public float m_Power = 0.0f;
    [HideInInspector]
    public float m_Agility = 0.0f;
    [HideInInspector]
    public float m_Endurance = 0.0f;
    [HideInInspector]
    public float m_Intelligence = 0.0f;
    protected float m_HPResume = 0.0f;
    protected float m_HPResumePer = 0.0f;
    protected float m_MPResume = 0.0f;
    protected float m_MPResumePer = 0.0f;
    public float m_PD = 0.0f;
    public float m_Armor = 0.0f;
    public float m_MD = 0.0f;
    public float m_Res = 0.0f;
    public float m_CriRate = 0.0f;
    public float m_CriHurt = 0.0f;
    public float m_CriPp = 0.0f;
    public float m_ArmorPp = 0.0f;
    public float m_ArmorPpPer = 0.0f;
    public float m_ResPp = 0.0f;
    public float m_ResPpPer = 0.0f;

    public float m_MPConsBase = 0.0f;

    public bool m_RoleSneak = false;

    /// <summary>
    /// Starts as LS_Init; Awake moves it to LS_Protected through OnInitProtected, OnInitLive sets
    /// LS_Live and OnDoDead sets LS_Dead.
    /// </summary>
    public LifeState m_LifeState = LifeState.LS_Init;
    /////////////////////State/////////////////////////////
    //计数
    protected int m_CanMove = 0;
    protected int m_CanUseSkill = 0;
    protected int m_CanDoAttack = 0;
    protected int m_CanTurn = 0;
    /// <summary>
    /// Any positive count makes IsInvincible return true.
    /// </summary>
    public int m_Hurt2HP = 0;
    protected int m_CanBeAttack = 0;
    protected int m_CanAttack = 0;
    /// <summary>
    /// IsChaosState returns true only while this counter is zero.
    /// </summary>
    protected int m_AttackWho = 0;
    public int m_Hurt2MP = 0;
    public int m_AbsorbHurt = 0;
    public int m_ThewInfinite = 0;

    public int m_TrapCDTime = 0;

    //安全状态
    public float m_WSBase = 4.5f;
    public float m_RSBase = 6.0f;
    public float m_ASCBase = 1.0f;
    /// <summary>
    /// A value of 1 or more is subtracted from each speed as a flat amount, a value below 1 as a
    /// fraction of the speed; see SendSpeedChange.
    /// </summary>
    public float fightStateDecMoveSpd = 0.4f;
    /// <summary>
    /// Seconds without a call to EnableFighting before CheckFightingState clears the fight state.
    /// </summary>
    public float disableFightingTick = 6.0f;
    protected float disableFightingTickCur = 6.0f;

    protected bool isFightingState = false;

	//PVP 
	[HideInInspector]
    public Drop m_PVPDrop = null;

    //击杀
    public ThreatList m_ThreatList = new ThreatList();
    public ThreatList m_BeThreatList = new ThreatList();

    //连杀
    protected int killTitle = 0;

    /// <summary>
    /// Guard so at most one ResumeAttribute loop runs; it is cleared when that loop ends on death.
    /// </summary>
    protected bool m_StartResume = false;

    /// <summary>
    /// SyncDropInfo appends every list it receives, keeping duplicates.
    /// </summary>
    protected List<DropItem>    m_DropItemList = new List<DropItem>();

    public bool fistAccount = false;

    //角色声音控制，用于播放命中、死亡、施法等声音
    protected CharacterSoundControl _characterSound = null;
    /// <summary>
    /// Colour restored on the enemy flag sprites between the white flashes of FlashEnemyFlag.
    /// </summary>
    private Color campColor = new Color(1f, 0.0f, 0.0f);
    /// <summary>
    /// Sprites of the enemy flag, gathered in ShowEnemyFlag and recoloured by FlashEnemyFlag.
    /// </summary>
    private UISprite[] ES = null;
    #region Event Function


    public event SpeedChangedEvent OnSpeedChangedEvent;


    /// <summary>
    /// True while at least one AddHurt2HP is not yet matched by DecHurt2HP.
    /// </summary>
    public bool IsInvincible()
    {
        if (m_Hurt2HP > 0){
            return true;
        }else{
            return false;
        }
    }

    /// <summary>
    /// 统计连杀
    /// </summary>
    public int updateKillTitle()
    {
        // Each kill raises the streak and restarts a 30 s timer; kills at 0 s, 10 s and 35 s
        // return 1, 2 and 3, and with no further kill the streak drops to 0 at 65 s.
        killTitle++;

        // Cancelling first leaves only the timer of the latest kill; otherwise an earlier kill's
        // timer would end the streak too early.
        CancelInvoke("resetKillNum");
        /// >30 自动轻置为未连杀状态
        Invoke("resetKillNum", 30f);

        return killTitle;
    }

    private void resetKillNum()
    {
        killTitle=0;
    }

    /// <summary>
    /// Uses exact equality, so it is true only when HP and MP both sit exactly at their maxima.
    /// </summary>
    public bool CanChangeRole()
    {
        if (m_HPCur == m_HPMax && m_MPCur == m_MPMax)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Unity calls this when the object is destroyed; subclasses that override it must call the
    /// base to keep OnRoleDestroyed firing.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (OnRoleDestroyed != null)
        {
            OnRoleDestroyed(this);
        }
    }
    #endregion

    #region  Base
    /// <summary>
    /// The DoBuffEvent methods raise the lists filled by AddBuffTigger, and do nothing when a list
    /// is empty.
    /// </summary>
    protected void DoBuffEventAttack(float t, BuffDriveKind driveKind, SkillHitAttribute sha)
    {
        if (null != BuffEventAttack)
        {
            BuffEventAttack(t, driveKind, sha);
        }
    }

    protected void DoBuffEventBeAttack(float t, BuffDriveKind driveKind, SkillHitAttribute sha)
    {
        if (null != BuffEventBeAttack)
        {
            BuffEventBeAttack(t, driveKind, sha);
        }
    }

    protected void DoBuffEventMove(float t, BuffDriveKind driveKind, SkillHitAttribute sha)
    {
        if (null != BuffEventMove)
        {
            BuffEventMove(t, driveKind, sha);
        }
    }

    protected void DoBuffEventOther(float t, BuffDriveKind driveKind, SkillHitAttribute sha)
    {
        if (null != BuffEventOther)
        {
            BuffEventOther(t, driveKind, sha);
        }
    }

    /// <summary>
    /// One list per BuffDriveKind; AddBuffTigger puts any kind other than attack, be-attack and
    /// move into BuffEventOther.
    /// </summary>
    protected event BuffEvent BuffEventAttack = null;
    protected event BuffEvent BuffEventBeAttack = null;
    protected event BuffEvent BuffEventMove = null;
    protected event BuffEvent BuffEventOther = null;
    #endregion

    #region Speed

    /// <summary>
    /// Subscribers receive the published walk and run speeds from SendSpeedChange and
    /// DoSpeedChangeEvent.
    /// </summary>
    public void AddSpeedChangedEvent(SpeedChangedEvent OnSpeedChanged)
    {
        OnSpeedChangedEvent += OnSpeedChanged;
    }

    /// <summary>
    /// Publishes the given speeds as they are, without the fight-state reduction that
    /// SendSpeedChange applies.
    /// </summary>
    protected void DoSpeedChangeEvent(float ws, float rs)
    {
        if(OnSpeedChangedEvent != null)
        {
            OnSpeedChangedEvent(ws, rs);
        }
    }
    #endregion Speed

    /// <summary>
    ///  玩家攻击CD
    /// </summary>
    /// <returns></returns>
    public float GetAttackCD()
    {
        // With m_ASC 2 the interval is 0.5 s; zero or negative attack speed yields 0 instead of
        // dividing by zero.
        if(m_ASC > 0.0f)
        {
            return 1.0f/m_ASC;
        }

        return 0.0f;
    }

    #region State
    public void BuffAddArmorPer(float armorPer)
    {

    }
    public void BuffDecArmorPer(float armorPer)
    {

    }
    public void AddNoMove()
    {
        m_CanMove++;
    }
    public void DecNoMove()
    {
        m_CanMove--;
    }
    public void AddNoTurn()
    {
        m_CanTurn++;
    }
    public void DecNoTurn()
    {
        m_CanTurn--;
    }
    protected virtual void DoCanTurn(int canTurn)
    {

    }
    public void AddNoSkill()
    {
        m_CanUseSkill++;
    }
    public void DecNoSkill()
    {
        m_CanUseSkill--;
    }
    public void AddNoAttack()
    {
        m_CanDoAttack++;
    }
    public void DecNoAttack()
    {
        m_CanDoAttack--;
    }
    public void AddHurt2HP()
    {
        m_Hurt2HP++;
    }
    public void DecHurt2HP()
    {
        m_Hurt2HP--;
    }
    public void AddHurt2MP()
    {
        m_Hurt2MP++;
    }
    public void DecHurt2MP()
    {
        m_Hurt2MP--;
    }

    public void FlashHPMP()
    {
        // Re-pushes the current HP and MP through RoleUpdateHPMP to refresh every display and
        // listener.
        RoleUpdateHPMP(HPCur, MPCur);

    }

    /// <summary>
    /// The local player's HUD bars and skill MP check are refreshed, other roles' overhead bar is
    /// refreshed, then OnRoleUpdateHP is raised and DoSyncAttribute is called; values are stored
    /// without clamping.
    /// </summary>
    public void RoleUpdateHPMP( float curHP, float curMP)
    {
        HPCur = curHP;
        MPCur = curMP;
        if (IsMine())
        {
            HpLow(HPCur, m_HPMax);
            // For the local player m_SkillControl is used directly, so it must have been found in
            // Awake.
            m_SkillControl.CheckSkillForMP();
            MpLow(m_MPCur, m_MPMax);
        }
        else 
        {
            if (m_StaticNickName != null)
            {
                m_StaticNickName.UpdateBlood(m_HPCur, m_HPMax);
                m_StaticNickName.UpdateMagic(m_MPCur, m_MPMax);
            }
        }

        if (OnRoleUpdateHP != null)
        {
            OnRoleUpdateHP(gameObject, m_HPCur, m_HPMax);
        }

        DoSyncAttribute();
    }

    /// <summary>
    /// Server-driven HP set; the gain is measured before the overwrite so the heal effect appears
    /// only for gains above 1, e.g. 50 to 80 spawns it but 50 to 50.5 does not.
    /// </summary>
    [RPC]
    void RPC_ResumeHP(float curHP)
    {
        // Despite its name this holds the gain, new minus old.
        float oldHP = curHP - HPCur;
        HPCur = curHP;

        if (IsMine())
        {
            HpLow(m_HPCur, m_HPMax);
        }
        else if (m_StaticNickName)
        {
            m_StaticNickName.UpdateBlood(m_HPCur, m_HPMax);
        }

        if (OnRoleUpdateHP != null)
        {
            OnRoleUpdateHP(gameObject, m_HPCur, m_HPMax);
        }

        if (oldHP > 1f && m_ResumeHPEffect)
        {
            GameObject effect = Instantiate(m_ResumeHPEffect, transform.position, transform.rotation) as GameObject;
            // Parented to the role so the effect follows it.
            effect.transform.parent = gameObject.transform;
        }
    }

    /// <summary>
    /// Same pattern as RPC_ResumeHP for MP, but it refreshes the blue HUD bar directly and does not
    /// raise OnRoleUpdateHP.
    /// </summary>
    [RPC]
    void RPC_ResumeMP(float curMP)
    {
        float oldMP = curMP - MPCur;
        m_MPCur = curMP;

        if (IsMine())
        {
            m_SkillControl.CheckSkillForMP();
            warGUIBlueenergyUpdate.Instance.energyRefresh(m_MPCur, m_MPMax);
        }
        else if (m_StaticNickName)
        {
            m_StaticNickName.UpdateMagic(m_MPCur, m_MPMax);
        }

        if (oldMP > 1f && m_ResumeMPEffect)
        {
            GameObject effect = Instantiate(m_ResumeMPEffect, transform.position, transform.rotation) as GameObject;
            effect.transform.parent = gameObject.transform;
        }
    }

    /// <summary>
    /// Overwrites the counter instead of stacking it: true sets 0 and false sets 1, discarding any
    /// count built up by AddCannotBeAttack.
    /// </summary>
    public void CannotBeAttack(bool isCanAttack)
    {
        if (isCanAttack)
        {
            m_CanBeAttack = 0;
        }
        else
        {
            m_CanBeAttack = 1;
        }    
    }

    public void AddCannotBeAttack()
    {
        m_CanBeAttack++;
    }
    public void DecCannotBeAttack()
    {
        m_CanBeAttack--;
    }
    public void AddCannotAttack()
    {
        m_CanAttack++;
    }
    public void DecCannotAttack()
    {
        m_CanAttack--;
    }
    public void AddThewInfinite()
    {
        m_ThewInfinite++;
    }
    public void DecThewInfinite()
    {
        m_ThewInfinite--;
    }
    public void AddAttackOne()
    {
        m_AttackWho++;
    }
    public void DecAttackOne()
    {
        m_AttackWho--;
    }

    /// <summary>
    /// Movement is allowed in LS_Protected, LS_Live and LS_WaitDead while no AddNoMove is pending;
    /// only LS_Init and LS_Dead block it outright.
    /// </summary>
    public bool CanMove()
    {
        if (m_LifeState == LifeState.LS_Init || m_LifeState == LifeState.LS_Dead)
            return false;

        if (m_CanMove == 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Unlike CanMove, waiting to die also blocks skills.
    /// </summary>
    public bool CanUseSkill()
    {
        if (m_LifeState == LifeState.LS_Init || m_LifeState == LifeState.LS_Dead || m_LifeState == LifeState.LS_WaitDead)
            return false;

        if (m_CanUseSkill == 0)
        {
            return true;
        }

        return false;
    }
    public bool CanDoAttack()
    {
        if (m_LifeState == LifeState.LS_Init || m_LifeState == LifeState.LS_Dead || m_LifeState == LifeState.LS_WaitDead)
            return false;

        if (m_CanDoAttack == 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Only death blocks turning by state; LS_Init does not.
    /// </summary>
    public bool CanTurn()
    {
        if (m_LifeState == LifeState.LS_Dead )
            return false;

        if (m_CanTurn == 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// LS_Protected blocks incoming attacks, so a role stays immune from Awake until OnInitLive
    /// sets it live.
    /// </summary>
    public bool CanBeAttack()
    {
        if (m_LifeState == LifeState.LS_Init || m_LifeState == LifeState.LS_Dead || m_LifeState == LifeState.LS_Protected || m_LifeState == LifeState.LS_WaitDead)
            return false;

        ///无敌
        if (m_CanBeAttack == 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// LS_Init and LS_Protected do not block attacking; only dead, waiting to die or a pending
    /// AddCannotAttack do.
    /// </summary>
    public bool CanAttack()
    {
        if (m_LifeState == LifeState.LS_Dead || m_LifeState == LifeState.LS_WaitDead)
            return false;

        ///无敌
        if (m_CanAttack == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when no AddAttackOne is outstanding.
    /// </summary>
    public bool IsChaosState()
    {
        if (m_AttackWho == 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// True when not dead or waiting to die and m_ThewInfinite is zero.
    /// </summary>
    public bool CanThewInfinite()
    {
        if (m_LifeState == LifeState.LS_Dead || m_LifeState == LifeState.LS_WaitDead)
            return false;

        ///无限体力
        if (m_ThewInfinite == 0)
        {
            return true;
        }

        return false;
    }

    #endregion State

    /// <summary>
    /// References left unassigned in the inspector are filled from components on this object; the
    /// state is then set to LS_Init and immediately moved on by OnInitProtected, which in this
    /// class leaves the role in LS_Protected.
    /// </summary>
    protected virtual void Awake()
    {
        if (m_LookAtXSystem == null)
        {
            m_LookAtXSystem = GetComponentInChildren<GetLookAtX>();
        }

        if (m_SkillControl == null)
        {
            m_SkillControl = GetComponent<RoleSkillControl>();
        }

        if (null == m_TrapControl)
        {
            m_TrapControl = GetComponent<TrapSkillControl>();
        }

        if (m_BuffControl == null)
        {
            m_BuffControl = GetComponent<BuffControl>();
        }

        if (m_Locomotion == null)
        {
            m_Locomotion = GetComponent<Locomotion_Base>();
        }

        if (null == m_CharacterAnimation)
        {
            m_CharacterAnimation = GetComponent<CharacterAnimation>();
        }

        // Fallback for rigs where the animation component sits on a child.
        if (null == m_CharacterAnimation)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }

		if (m_PVPDrop == null)
		{
			m_PVPDrop = GetComponent<Drop>();
		}

        if (null == m_CDTimer)
        {
            m_CDTimer = GetComponent<CDTimer>();
        }

        m_LifeState = LifeState.LS_Init;

        layerOld = gameObject.layer;

        OnInitProtected();
    }

    /// <summary>
    /// 当前是否为本地玩家
    /// </summary>
    /// <returns></returns>
    public virtual bool IsMine()
    {
        // Base roles never count as the local player, so the RPC handlers and RoleUpdateHPMP take
        // their non-local branches unless a subclass overrides this.
        return false;
    }

    /// <summary>
    /// 当前是否为本地玩家
    /// </summary>
    /// <returns></returns>
    public virtual bool RobotIsMine()
    {
        return false;
    }

    /// <summary>
    /// Also invoked by name 0.1 s after OnRelive, putting a revived role back into the protected
    /// state.
    /// </summary>
    protected virtual void OnInitProtected()
    {
        m_LifeState = LifeState.LS_Protected;
    }

    /// <summary>
    /// UpdateAttribute runs after the store so the new HP is clamped to the range 0 to m_HPMax
    /// before it is pushed to displays.
    /// </summary>
    public void SetCurHP(float hp)
    {
        m_HPCur = hp;
        UpdateAttribute();

        RoleUpdateHPMP(m_HPCur, m_MPCur);
    }

    private void InitMPConsumption()
    {
        
    }

    public virtual void InitRoleAttribute(int lev, int vocation)
    {   
        // ResetAttribute then recomputes maxima from the current bases and buffs and fills HP and
        // MP.
        m_Vocation = vocation;
        targetVocation = vocation;
        m_Level = lev;

        ResetAttribute();
    }

    public virtual void InitRoleSkillList(int vocation)
    {
        // Only vocations from 1 to 999 load a skill list; any other value leaves the skill control
        // untouched.
        if (vocation > 0 && vocation < 1000)
        {
            HeroAttrDefault haa = HeroAttrHelper.GetHeroAttr(vocation);

			m_SkillControl.Init(haa.GetRoleSkills());
       }
    }

    protected virtual void OnInitLive()
    {
        m_LifeState = LifeState.LS_Live;
    }


    /// <summary>
    /// Works only in stand-alone mode; the sum is passed to RPC_ResumeHPMP, which clamps it to
    /// m_HPMax, so 90 + 30 with a max of 100 ends at 100.
    /// </summary>
    public void ResumeHP(float num)
    {
        if (ConfigSingle.stand_alone)
        {
            RPC_ResumeHPMP(num + m_HPCur, m_MPCur);
        }
    }

    public void ResumeMP(float num)
    {
        if (ConfigSingle.stand_alone)
        {
            RPC_ResumeHPMP(m_HPCur, num + m_MPCur);
        }
    }

    /// <summary>
    /// Returns early when already full and clamps the sum, so thew never rises above m_ThewMax
    /// here.
    /// </summary>
    public void ResumeThew(float num)
    {
        if(ThewCur >= m_ThewMax)
        {
            return;
        }
        m_ThewCur += num;
        if(m_ThewCur > m_ThewMax)
        {
            m_ThewCur = m_ThewMax;
        }
    }

    public void ResumeHPMP(float hpNum, float mpNum)
    {
        if (ConfigSingle.stand_alone)
        {
            // Skips only when both pools are full; if one is full the other still rises and the
            // full one is clamped back to its max.
            if (m_HPCur >= m_HPMax && m_MPCur >= m_MPMax)
            {
                return;
            }
            m_HPCur += hpNum;
            m_MPCur += mpNum;
            if (m_HPCur > m_HPMax)
            {
                m_HPCur = m_HPMax;
            }
            if (m_MPCur > m_MPMax)
            {
                m_MPCur = m_MPMax;
            }
            RPC_ResumeHPMP(m_HPCur, m_MPCur);
        }
    }

    /// <summary>
    /// Every 0.2 s adds a fifth of each per-second rate until the role dies; displays are refreshed
    /// only when HP or MP changed, so thew regenerates silently.
    /// </summary>
    protected IEnumerator ResumeAttribute()
    {
        if (!m_StartResume)
        {
            m_StartResume = true;
            while (m_LifeState != LifeState.LS_Dead)
            {
                yield return new WaitForSeconds(0.2f);
                // Everything full: nothing to add this tick.
                if (HPCur == m_HPMax && MPCur == m_MPMax && ThewCur == m_ThewMax)
                {
                }
                else if (m_HPResume != 0 || m_MPResume != 0 || m_ThewResume != 0)
                {
                    float oldhp = HPCur;
                    float oldmp = MPCur;
                    float oldthew = ThewCur;
                    m_HPCur += m_HPResume / 5.0f;
                    m_MPCur += m_MPResume / 5.0f;
                    m_ThewCur += m_ThewResume / 5.0f;
                    if (m_HPCur > m_HPMax)
                    {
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
                    if (oldhp != m_HPCur || oldmp != m_MPCur)
                    {
                        RoleUpdateHPMP(m_HPCur, m_MPCur);
                    }
                }
            }
            // Cleared after death so a later ResetAttribute can start a fresh loop.
            m_StartResume = false;
        }
    }

    public bool IsDead()
    {
        return m_LifeState == LifeState.LS_Dead;
    }

    public bool IsAlive()
    {
        return m_LifeState == LifeState.LS_Live;
    }

    public bool IsWaitDead()
    {
        return m_LifeState == LifeState.LS_WaitDead;
    }

    /// <summary>
    /// False when no network player is attached.
    /// </summary>
    public bool IsRobot()
    {
        if (m_Player != null)
        {
            return m_Player.IsRobot;
        }
        return false;
    }

    public virtual void SetNetWorkPlayer(RoleInfo player)
    {
        m_Player = player;
    }

    /// <summary>
    /// 攻击过程
    /// </summary>
    public override float AccountSkillHit(RS_SkillBase skill, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        // Hits by the role's own skill bypass CanBeAttack; a target that cannot be attacked
        // returns pp unchanged.
        if (skill.m_RoleAttribute != this)
        {
            if (!CanBeAttack())
            {
                return pp;
            }
        }

        // rp is held to the range 0 to 1 before the skill sees it.
        if (rp > 1.0f)
            rp = 1.0f;
        if (rp < 0.0f)
            rp = 0.0f;

        // A non-positive ppo forces both pp and ppo to 1.
        if (ppo <= 0)
        {
            pp = 1.0f;
            ppo = 1.0f;
        }

        if (!skill.AccountSkillHit(this, pp, ppo, rp, skillParam, pieceId))
        {
            return pp;
        }

        // On a landed hit, the returned value is pp reduced by the inherited m_RPenetrationP.
        return pp - m_RPenetrationP;
    }

    public virtual bool IsAccountSkillHit()
    {
        return false;
    }

    public virtual void OnDoAccountSkillHit()
    { 
        OnHit();
    }

    /// <summary>
    /// The sound component is looked up lazily; if none is found no sound plays and the search is
    /// repeated on the next hit.
    /// </summary>
    protected void OnHit()
    {
        if (_characterSound == null)
        {
            _characterSound = GetComponentInChildren<CharacterSoundControl>();
            if (_characterSound != null)
            {
                _characterSound.OnHit();
            }
        }
        else
        {
            _characterSound.OnHit();
        }
    }

    public virtual void OnHurtMP(float hurt, RoleAttributeBase role, SkillHitAttribute skillHA, bool isTriggerDead, bool isCriticalHit)
    {
        // MP is floored at 0 only when isTriggerDead is false; otherwise it may go negative, and
        // nothing is synced or displayed here.
        MPCur -= hurt;
        if (MPCur <= 0)
        {
            if (!isTriggerDead)
            {
                MPCur = 0;
            }
        }
    }

    /// <summary>
    /// 当前获取到的随机头顶特效点
    /// </summary>
    public Transform GetARandomTopTrans()
    {
        if (m_TopTrans.Length > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so the index stays within the
            // array.
            int index = UnityEngine.Random.Range(0, m_TopTrans.Length);
            return m_TopTrans[index];
        }
        return null;
    }

    private void MpLow(float newValue,float maxValue)
    {

        // Refreshes the blue energy bar only when its UI instance exists.
        if (warGUIBlueenergyUpdate.Instance != null)
        {
			warGUIBlueenergyUpdate.Instance.energyRefresh(newValue, maxValue);
        }
    }

    private void HpLow(float newValue, float maxValue)
    {

        if (warGUIRedenergyUpdate.Instance != null)
        {
			warGUIRedenergyUpdate.Instance.energyRefresh(newValue , maxValue);
        }
    }

    [RPC]
    void RPC_SyncOnHurtMP(float mpCur, float hurt, int objId, bool isCriticalHit)
    {
        // Stores the server MP and refreshes the HUD or overhead bar; only the local player goes
        // on to see the floating number.
        m_MPCur = mpCur;
        if (IsMine())
        {
            m_SkillControl.CheckSkillForMP();
            warGUIBlueenergyUpdate.Instance.energyRefresh(m_MPCur, m_MPMax);
        }
        else if (m_StaticNickName)
        {
            m_StaticNickName.UpdateMagic(mpCur, m_MPMax);
        }

        if (!IsMine())
        {
            return;
        }

        CustomColor color = CustomColor.Blue;

        // 命中头顶特效
        Transform topTrans = GetARandomTopTrans();
        // Falls back to the role's own transform when no top points are set.
        if(topTrans == null)
        {
            topTrans = this.transform;
        }

        // The number shown is minus the hurt rounded, so hurt 12.6 shows as -13, in blue.
        if (hurt >= 0)
        {
            GameObject go = Spawner_c.Spawn(m_NummberPrefab, transform.position + Vector3.up * 3, transform.rotation, ChaHeadText.trans);

            NummberEffect ne = go.GetComponentInChildren<NummberEffect>();
            ne.SetNumberEffect((int)System.Math.Round(-hurt), isCriticalHit, color);
            
        }
        else if(IsMine())
        {
            GameObject go = Spawner_c.Spawn(m_NummberPrefab, transform.position + Vector3.up * 3, transform.rotation,ChaHeadText.trans);
            NummberEffect ne = go.GetComponentInChildren<NummberEffect>();
            ne.SetNumberEffect((int)System.Math.Round(-hurt), isCriticalHit, color);
        }

    }

    public virtual void OnHurtHP(float hurt, RoleAttributeBase role, SkillHitAttribute skillHA , bool isTriggerDead = true, bool isCriticalHit = false)
    {
        // Healing, a negative hurt, skips the reduction; damage becomes hurt * (1 - m_DefencePer)
        // - m_Defence, floored at 0, so 100 with 0.2 and 10 gives 70.
        if (hurt > 0)
        {
            //计算物理伤害减免
            hurt = hurt * (1.0f - m_DefencePer) - m_Defence;
            if (hurt < 0.0f)
            {
                hurt = 0.0f;
            } 
        }

        //计算BUFF对于role的影响
        if (m_BuffControl != null)
        {
            // Buffs may still change the reduced amount, using the attacker and hit data.
            hurt = m_BuffControl.CountHurtHP(hurt, role, skillHA);
        }

        HPCur -= hurt;
        // At or below zero HP, isTriggerDead hands over to OnHPEmpty; otherwise the role is left
        // on 1 HP and survives.
        if (HPCur <= 0.0f)
        {
            if (isTriggerDead)
            {
                OnHPEmpty(role);
            }
            else
            {
                HPCur = 1.0f;
            }
        }



        // Always runs, even after OnHPEmpty, so displays show the final HP and the number.
        SyncOnHurtHP(hurt, role, isCriticalHit);
    }

    private void SyncOnHurtHP(float hurt, RoleAttributeBase role, bool isCriticalHit)
    {
        // The attacker and its m_Player must be non-null, since its objid is read here.
        RPC_SyncOnHurtHP(HPCur, hurt, role.m_Player.objid, isCriticalHit);
    }

    [RPC]
    void RPC_SyncOnHurtHP(float hpCur, float hurt, int roleID, bool isCriticalHit)
    {
        RoleInfo role = RoleInfo.GetRoleInfo(roleID);
        // Only the upper bound is clamped; a negative server HP is stored as is.
        m_HPCur = hpCur;
        if (m_HPCur >= m_HPMax)
            m_HPCur = m_HPMax;

        if (IsMine())
        {
            HpLow(m_HPCur, m_HPMax);
        }
        else
        {
            if (m_StaticNickName != null)
            {
                m_StaticNickName.UpdateBlood(m_HPCur, m_HPMax);
            }
			
			// For an NPC the PVE defence UI shows its HP as a guard progress bar.
			if(m_ObjAttributeType == ObjAttributeType.OAT_NPC)
			{		
				if(warGUIPveTc.Instance)
				{
					warGUIPveTc.Instance.m_defendSchedule.SetGuardHPProgress((int)m_HPCur,0,(int)m_HPMax);							
				}				
			}
        }



        if (OnRoleUpdateHP != null)
        {
            OnRoleUpdateHP(gameObject, m_HPCur, m_HPMax);
        }

        // Floating numbers appear only when the victim or the attacker is the local player.
        if (!IsMine() && role != null && !role.m_RoleAttribute.IsMine())
        {
            return;
        }

        // White for zero, red for damage, orange for a critical hit and green for healing.
        CustomColor color = CustomColor.White;
        if (hurt > 0)
        {
            color = CustomColor.Red;
            //覆盖视角之前先闪屏
            if (IsMine() && warGUIStrikeMark.Instance)
            {
                warGUIStrikeMark.Instance.Strike();
            }
            if (isCriticalHit)
            {
                color = CustomColor.Orange;
            }
        }
        else if (hurt < 0)
        {
            color = CustomColor.Green;
        }

        GameObject go = Spawner_c.Spawn(m_NummberPrefab, transform.position + Vector3.up * 3 , transform.rotation , ChaHeadText.trans);
        NummberEffect ne = go.GetComponentInChildren<NummberEffect>();
        ne.SetNumberEffect((int)System.Math.Round(-hurt), isCriticalHit, color);

    }

    public LifeState GetLifeState()
    {
        return m_LifeState;
    }


    /// <summary>
    /// 被攻击时复活
    /// </summary>
    public virtual void AutoDead()
    {

    }

    /// <summary>
    /// * 1. 当玩家击杀怪物后的相关计算 * 
    /// </summary>
    void RPC_RA_KilledMonster( Int32 monsterID )
    {
        // Every player in this role's group is credited; when the group has exactly one player the
        // monster's crystal share is set to the full 1 first.
        PlayerInfo[] playerAry =  SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(GetRoleGroupID());
        MonsterAttribute monAttri = (MonsterAttribute)RoleInfo.GetRoleInfo(monsterID).m_RoleAttribute;

        if (playerAry.Length == 1)
        {
            monAttri.m_KillGetCrystalProportion = 1f;
        }

        foreach( PlayerInfo pl in playerAry )
        {

            //死亡怪物掉落的晶钻、生命药水数、魔法药水数
            pl.m_RoleAttribute.OnKilledMonster(monAttri.monsterDropCrystal, monAttri.m_KillGetCrystalProportion);
        }
    }

    public virtual void OnKilledMonster( float crystal, float proportion )
    {
    }

    public void MoveRelativePos(RoleAttributeBase role, RS_SkillBase skill)
    {
        // The skill movement runs locally in stand-alone mode, or when there is no network
        // singleton or it is in single mode; otherwise nothing happens here.
        if (ConfigSingle.Instance != null && ConfigSingle.Instance.m_stand_alone)
        {
            skill.DoMoveRelativePos(this);
        }
        else if (!Netbase.Singleton || Netbase.Singleton.m_IsSingleMode)
        {
            skill.DoMoveRelativePos(this);
        }
    }

    [RPC]
    private void RPC_MoveRelativePos(int roleID, int skillID)
    {
        // Finds the casting role by id and its skill by casting the id to RoleSkills, then moves
        // this role relative to it.
        RoleInfo role = RoleInfo.GetRoleInfo(roleID);
        RoleAttributeBase target = role.m_RoleAttribute;
        if (target)
        {
            RS_SkillBase skill = target.m_SkillControl.GetSkillComponent((RoleSkills)skillID);
            skill.DoMoveRelativePos(this);
        }
    }

    public virtual int DoMoveRelativePos(int skillID, SkillPieceKind spk, Vector3 dir, float pp, float dis, float spd, float height)
    {
        return 0;
    }

    public virtual void OnRelive(Vector3 pos, int lev)
    {
        // Moves the role, refills HP and MP via ResetAttribute, clears skill cooldowns for the
        // local player, and returns to the protected state 0.1 s later.
        m_Locomotion.SetPosition(pos);
        ResetAttribute();
        ResetSkillCD();
        Invoke("OnInitProtected", 0.1f);
    }

    public void ResetSkillCD()
    {
        if (IsMine())
        {
            m_SkillControl.ResetSkillCD();
        }
    }

    public virtual void OnDoGameOver(int result, int exp, int money, float expPer, int levUpExp, string cj)
    {
       // Hiding is delayed 0.1 s through an Invoke by method name.
       Invoke("HideRole", 0.1f);
    }

    private void HideRole()
    {
        // Clears the overhead text before deactivating the whole object.
        ChaHeadText.Clear();
        SetRoleActive(false);
    }

    private void SetRoleActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public virtual void DoProtectedEffect()
    { 

    }

    public virtual void DoNormalEffect()
    {

    }

    protected virtual void OnDoDead()
    {

		// Order matters: the dead event fires first, then HP and MP are zeroed and the state
		// becomes LS_Dead, which also ends the ResumeAttribute loop on its next tick and hides the
		// enemy flag.
		if (OnRoleDeadEvent!= null)
		{
			OnRoleDeadEvent(this);
		}

        m_HPCur = 0.0f;
        m_MPCur = 0.0f;
        m_LifeState = LifeState.LS_Dead;

        if (ConfigSingle.stand_alone && m_BuffControl)
        {
            // In stand-alone mode every buff is removed on death.
            m_BuffControl.DelAllBuff();
        }

        // Every component in the hierarchy with an OnDie method receives it; none is required.
        BroadcastMessage("OnDie", SendMessageOptions.DontRequireReceiver);

        layerOld = gameObject.layer;
        gameObject.layer = LayerMask.NameToLayer("PlayerIgnorePlayer");

        // Each role that is threatening this one is told of the death; any exception is logged as
        // a warning, so the death steps above stay in effect.
        try
        {
            foreach (ThreatInfo info in m_BeThreatList.m_ThreatInfoDic.Values)
            {
                if (null != info.m_RoleAttribute)
                {
                    info.m_RoleAttribute.OnSomeOneDead(this);
                }
            }
            m_BeThreatList.ResetThreatList();
        }
        catch (Exception e)
        {
            Debug.LogWarning("++++++++++++" + e);
        }
    }

    public virtual void OnSomeOneDead(RoleAttributeBase role)
    {
        // Only roles that are present in this role's be-threat list get DecThreat with -1.
        if (m_BeThreatList.m_ThreatInfoDic.ContainsKey(role))
        {
            m_BeThreatList.DecThreat(role, -1);
        }
    }


    public void AddBuffTigger(BuffDriveKind driveKind, BuffEvent e)
    {
    	// A null handler is ignored; DelBuffTigger must be given the same kind to remove it from
    	// the same list.
    	if (e == null)
    		return;

        switch (driveKind)
        {
            case BuffDriveKind.BDK_Attack:
                BuffEventAttack += e;
                break;
            case BuffDriveKind.BDK_BeAttack:
                BuffEventBeAttack += e;
                break;
            case BuffDriveKind.BDK_Move:
                BuffEventMove += e;
                break;
            default:
                BuffEventOther += e;
                break;
        }
    }

    public void DelBuffTigger(BuffDriveKind driveKind, BuffEvent e)
    {
        if (e == null)
            return;

        switch (driveKind)
        {
            case BuffDriveKind.BDK_Attack:
                BuffEventAttack -= e;
                break;
            case BuffDriveKind.BDK_BeAttack:
                BuffEventBeAttack -= e;
                break;
            case BuffDriveKind.BDK_Move:
                BuffEventMove -= e;
                break;
            default:
                BuffEventOther -= e;
                break;
        }
    }

    /// <summary>
    /// 增加移动速度百分比
    /// </summary>
    public void AddMoveSpdPer(float spdPer)
    {
        //变更BUFF百分比
        m_MSBuffPer += spdPer;
        // The percent accumulates: with m_WSBase 4.5, m_RSBase 6, no flat buff and 0.2 added, walk
        // becomes 5.4 and run 7.2; listeners are not told until SendSpeedChange runs.
        m_WS = (1 + m_MSBuffPer) * (m_WSBase + m_MSBuff);
        m_RS = (1 + m_MSBuffPer) * (m_RSBase + m_MSBuff);
        UpdateAttribute();
    }

    public void DecMoveSpdPer(float spdPer)
    {
        //变更BUFF百分比
        m_MSBuffPer -= spdPer;
        // Undoes AddMoveSpdPer; the same value must be passed to restore the previous speeds.
        m_WS = (1 + m_MSBuffPer) * (m_WSBase + m_MSBuff);
        m_RS = (1 + m_MSBuffPer) * (m_RSBase + m_MSBuff);
        UpdateAttribute();
    }



    /// <summary>
    /// 同步吸血状态
    /// </summary>
    private void AddAbsorbHurt()
    {
        // On the server the new count is sent to every player in the role's group by object id.
        m_AbsorbHurt++;
        if (Network.isServer) {
            SyncAbsorbHurt();
        }
    }

    private void SyncAbsorbHurt()
    {
        PlayerInfo[] playerAry = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(GetRoleGroupID());

        foreach (var player in playerAry)
        {
			ObjectExtend.RPC(this, "RPC_AbsorbHurt", player.objid,m_AbsorbHurt);
        }
    }

    [RPC]
    private void RPC_AbsorbHurt(int absorbHurt)
    {
        // Clients take the server's count as is.
        m_AbsorbHurt = absorbHurt;
    }
	
	public virtual void OnMPEmpty(RoleAttributeBase role)
	{
		
	}

    /// <summary>
    /// 最终的角色死亡
    /// </summary>
    public virtual void OnHPEmpty(RoleAttributeBase role)
    {
    }

    public virtual void GuideResetAttribute()
    {
        // Forces the live state and then runs the death hook with a null attacker, so OnHPEmpty
        // overrides must accept null.
        m_LifeState = LifeState.LS_Live;
        OnHPEmpty(null);
    }

    public virtual void ResetAttribute()
    {
        ///计算
        UpdateAttribute();

        // HP and MP are filled after the maxima are recomputed; thew is left as it was.
        m_HPCur = m_HPMax;
        m_MPCur = m_MPMax;

        // Syncing follows the fill so the server or the local displays receive the full values.
        SyncAttribute();

        SendSpeedChange();

        // The guard inside ResumeAttribute keeps repeated resets from starting a second loop.
        if (ConfigSingle.stand_alone)
        {
            StartCoroutine(ResumeAttribute());
        }
    }

    /// <summary>
    /// Update属性变量
    /// </summary>
    public virtual void UpdateAttribute()
    {


		// Everything is recomputed from bases and buffs on each call, so buff code must write its
		// buff fields before calling this.
		m_Power = m_PowerBase;	

		m_Intelligence = m_IntelligenceBase;
		m_Endurance = m_EnduranceBase;
		m_Agility = m_AgilityBase;

		m_HPMax = (1.0f + m_HPBuffPer) * (m_HPBase + m_HPBuff);
		m_MPMax = (1.0f + m_MPBuffPer) * (m_MPBase + m_MPBuff);
		m_ThewMax = (1.0f + m_ThewBuffPer) * (m_ThewBase + m_ThewBuff);

		m_HPResume = (1.0f + m_HPResumeBuffPer) * (m_HPResumeBase + m_HPResumeBuff);
		m_MPResume = (1.0f + m_MPResumeBuffPer) * (m_MPResumeBase + m_MPResumeBuff);
		m_ThewResume = (1.0f + m_ThewResumeBuffPer) * (m_ThewResumeBase + m_ThewResumeBuff);
		
		m_PD = (1.0f + m_PDBuffPer) * (m_PDBase + m_PDBuff);
		m_Armor = (1.0f + m_PRBuffPer) * (m_PRBase + m_PRBuff);
		m_MD = (1.0f + m_MDBuffPer) * (m_MDBase + m_MDBuff);
		m_Res = (1.0f + m_MRBuffPer) * (m_MRBase + m_MRBuff);
		m_CriRate = (1.0f + m_CriRateBuffPer) * (m_CriRateBase + m_CriRateBuff);
		m_CriHurt = (1.0f + m_CriHurtBuffPer) * (m_CriHurtBase + m_CriHurtBuff);

		// Penetration values take flat buffs only, with no percent multiplier.
		m_CriPp = m_CriPpBase + m_CriPpBuff;
		m_ArmorPp = m_ArmorPpBase + m_ArmorPpBuff;
		m_ResPp = m_ResPpBase + m_ResPpBuff;

		m_WS = (1 + m_MSBuffPer) * (m_WSBase + m_MSBuff);
		m_RS = (1 + m_MSBuffPer) * (m_RSBase + m_MSBuff);
		m_ASC = (1.0f + m_ASCBuffPer) * (m_ASCBase + m_ASCBuff);
        m_Damage = m_DamageBuff;
        m_DamagePer = m_DamagePerBuff;
        m_Defence = m_DefenceBuff;
        m_DefencePer = m_DefencePerBuff;

        // A buff removal that lowers a max pulls the current value down, e.g. HP 130 with a new
        // max of 110 becomes 110; negatives are raised to 0.
        if (m_HPCur > m_HPMax)
        {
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

        if (m_HPCur < 0.0f)
        {
            m_HPCur = 0.0f;
        }
        if (m_MPCur < 0.0f)
        {
            m_MPCur = 0.0f;
        }
        if (m_ThewCur < 0.0f)
        {
            m_ThewCur = 0.0f;
        }

    }

    public float GetResRelief(float pp)
    {
        // Returns 0 for every pp.
        return 0;
    }

    public float GetArmorRelief(float pp)
    {
        return 0;
    }

    /// <summary>
    /// 角色所属组ID
    /// </summary>
    public int GetRoleGroupID()
    {
        // A PlayerGroup's id wins over the network player's; with neither the result is -1.
        int groupID = -1;
        if (m_PlayerGroup != null)
        {
            groupID = m_PlayerGroup.m_GroupID;
        }
        else if (m_Player != null)
        {
            groupID = m_Player.m_GroupID;
        }
        return groupID;
    }

    public void SkillExpendThew(float thew)
    {
        // Takes the new thew value, not a cost; a drop uses fill 0.1 and a rise uses 1.0, so 80 to
        // 60 of 100 sends 0.1 and a ratio of 0.6 to the crosshair.
        float fillamount = 1.0f;
        if (thew < m_ThewCur)
        {
            fillamount = 0.1f;
        }
        m_ThewCur = thew;

        if (IsMine() && warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.CapacityFillCut(fillamount, m_ThewCur / m_ThewMax);
        }
    }

    public void SkillExpendMP(float mp)
    {
        // Sets MP to the given value, not a cost, then refreshes skills and the blue bar for the
        // local player.
        m_MPCur = mp;
        if (IsMine())
        {
            m_SkillControl.CheckSkillForMP();
            if(warGUIBlueenergyUpdate.Instance)
            {
                warGUIBlueenergyUpdate.Instance.energyRefresh(m_MPCur, m_MPMax);
            }
        }
    }

    [RPC]
    void RPC_ResumeHPMP(float hp, float mp)
    {
        // Gains are measured before the overwrite; both values are clamped to their maxima and
        // each gain above 1 spawns its own effect.
        float oldHP = hp - HPCur;
        float oldMP = mp - MPCur;
        HPCur = hp;
        MPCur = mp;
        if (HPCur > m_HPMax)
        {
            HPCur = m_HPMax;
        }
        if (MPCur > m_MPMax)
        {
            MPCur = m_MPMax;
        }

        if (IsMine())
        {
            HpLow(HPCur, m_HPMax);
            m_SkillControl.CheckSkillForMP();
            if (warGUIBlueenergyUpdate.Instance)
            {
                warGUIBlueenergyUpdate.Instance.energyRefresh(m_MPCur, m_MPMax);
            }
        }
        else if (m_StaticNickName)
        {
            m_StaticNickName.UpdateBlood(m_HPCur, m_HPMax);
            m_StaticNickName.UpdateMagic(m_MPCur, m_MPMax);
        }

        if (OnRoleUpdateHP != null)
        {
            OnRoleUpdateHP(gameObject, m_HPCur, m_HPMax);
        }

        if (oldHP > 1f && m_ResumeHPEffect)
        {
            GameObject effect = Instantiate(m_ResumeHPEffect, transform.position, transform.rotation) as GameObject;
            effect.transform.parent = gameObject.transform;
        }

        if (oldMP > 1f && m_ResumeMPEffect)
        {
            GameObject effect = Instantiate(m_ResumeMPEffect, transform.position, transform.rotation) as GameObject;
            effect.transform.parent = gameObject.transform;
        }
    }

    [RPC]
    void RPC_SyncMP(float mp)
    {
        // Stores the value and refreshes displays through UpdateMP.
        m_MPCur = mp;
        UpdateMP(mp);
    }

    /// <summary>
    /// Displays only; the value passed in is shown but not stored.
    /// </summary>
    public void UpdateMP(float mp)
    {
        if (IsMine())
        {
            m_SkillControl.CheckSkillForMP();
            if (warGUIBlueenergyUpdate.Instance)
            {
                warGUIBlueenergyUpdate.Instance.energyRefresh(mp, m_MPMax);
            }
        }
        else if (m_StaticNickName)
        {
            m_StaticNickName.UpdateMagic(mp, m_MPMax);
        }
    }

    public virtual void SyncAttribute()
    {
        // A networked role with a player asks the server for its attributes by object id;
        // stand-alone or player-less roles just push local HP and MP to the displays.
        if (m_Player != null && !ConfigSingle.stand_alone)
        {
            ObjectExtend.RPC(this, "RPC_GetSyncAttribute", RPCMode.Server, m_Player.objid);
        }
        else
        {
            RoleUpdateHPMP(m_HPCur, m_MPCur);
        }
    }

    public void SendSpeedChange()
    {
        // When fighting, walk 5 with fightStateDecMoveSpd 0.4 publishes 5 - 2 = 3; a setting of
        // 1.5 would publish 3.5; outside a fight speeds are sent unchanged.
        float ws = m_WS - (isFightingState ? (fightStateDecMoveSpd >= 1.0f ? fightStateDecMoveSpd : m_WS * fightStateDecMoveSpd) : 0f);
        float rs = m_RS - (isFightingState ? (fightStateDecMoveSpd >= 1.0f ? fightStateDecMoveSpd : m_RS * fightStateDecMoveSpd) : 0f);
        if (OnSpeedChangedEvent != null)
        {
            OnSpeedChangedEvent(ws, rs);
        }
    }

    [RPC]
    void RPC_SyncAttribute(float hp, float mp, float hpMax, float mpMax,
        float ws, float rs, float attackS, float resumeThew)
    {
        // Server values replace both the base and current speeds, so a later UpdateAttribute
        // recomputes speed from these bases plus local buffs.
        m_HPCur = hp;
        m_MPCur = mp;
        m_HPMax = hpMax;
        m_MPMax = mpMax;
        m_WSBase = ws;
        m_RSBase = rs;
        m_WS = ws;
        m_RS = rs;
        SendSpeedChange();
        m_ASC = attackS;
        m_ThewResume = resumeThew;
        RoleUpdateHPMP(m_HPCur, m_MPCur);
    }

    protected virtual void DoSyncAttribute()
    {

    }

    [RPC]
    void RPC_SyncServerWalkSpd(float ws, float rs)
    {
        // Only current speeds change here; bases are kept.
        m_WS = ws;
        m_RS = rs;
        SendSpeedChange();
    }

    public bool DecThew(float thew)
    {
        // All or nothing: thew 10 against a cost of 15 returns false and leaves thew unchanged,
        // while an exact cost leaves 0.
        if (m_ThewCur - thew >= 0.0f)
        {
            m_ThewCur = m_ThewCur - thew;
            return true;
        }

        return false;
    }

    public bool CheckThew(float thew)
    {
        // A cost of zero or less returns false.
        if (thew > 0.0f)
        {
            if (m_ThewCur >= thew)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// * 死亡者计算掉落 *
    /// </summary>
    public void SyncDropInfo(List<DropItem> itemList)
    {
        // A null list is ignored.
        if (null != itemList)
            m_DropItemList.AddRange(itemList);
    }

    /// <summary>
    /// * 杀人者拾取掉落 *
    /// </summary>
    public void SyncGetDropInfo(long UID)
    {
        // Only the local player sends the pickup; stand-alone calls the handler directly,
        // otherwise the server is asked.
        if (IsMine())
        {
            if (ConfigSingle.stand_alone)
            {
                RPC_SyncGetDropInfo(UID);
            }
            else
            {
                ObjectExtend.RPC(this, "RPC_SyncGetDropInfo", RPCMode.Server, UID);
            }
        }
    }

    public void EnableFighting()
    {
        // Each call refills the timeout; the checking coroutine is started only on the change into
        // fighting, so a single loop runs.
        disableFightingTickCur = disableFightingTick;

        if (!isFightingState)
        {
            SetFightState(true);
            StartCoroutine(CheckFightingState());
        }
    }

    IEnumerator CheckFightingState()
    {
        // Ticks once per second; with a timeout of 6 the state clears about 6 s after the last
        // EnableFighting, and the loop exits once the flag is false.
        while (isFightingState)
        {
            yield return new WaitForSeconds(1.0f);
            if ((disableFightingTickCur -= 1.0f) <= 0)
            {
                SetFightState(false);
            }
        }
    }

    protected virtual void SetFightState(bool isFighting)
    {
        // Speed listeners are told only when the state actually flips.
        if (isFightingState != isFighting)
        {
            isFightingState = isFighting;
            SendSpeedChange();
        }
    }

    [RPC]
    void RPC_SyncGetDropInfo(long uuid)
    {
        // Returns on an empty group; otherwise OnGetDropInfo is called on this role once for each
        // group member that has an attribute.
        PlayerInfo[] playerAry = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(GetRoleGroupID());
        if (playerAry == null || playerAry.Length == 0)
            return;
        foreach (var playerInfo in playerAry)
        {
            if (playerInfo.m_RoleAttribute != null)
            {
                OnGetDropInfo(uuid);
            }
        }
    }

    /// <summary>
    /// * 杀人者拾取掉落 *
    /// </summary>
    public virtual void OnGetDropInfo(long uuid)
    {
    }

    public virtual void OnTiggerCharacterDead()
    {
        // Runs only when IsAccountSkillHit allows it and the role is not already dead or waiting
        // to die; networked roles forward to the server, whose handler re-enters this method.
        if (IsAccountSkillHit() && !IsDead() && !IsWaitDead())
        {
			if (!ConfigSingle.stand_alone)
            {
                ObjectExtend.RPC(this, "RPC_OnTriggerCharacterDead", RPCMode.Server);
            }
			else
			{
				OnHPEmpty(null);	
			}
        }
    }

    [RPC]
    void RPC_OnTriggerCharacterDead()
    {
        OnTiggerCharacterDead();
    }

    public virtual float GetTrapSellRate()
    {
        // Default share returned when a trap is sold.
        return 0.75f;
    }

    public virtual void Relive()
    { }
    public virtual void Relive(float interval)
    { }

    public virtual void TeamRoundWin(int reliveTime)
    { }
    public virtual void TeamRoundLose(int reliveTime)
    {}
    public void PlayerSkillReset()
    {
        // Resets the cooldown of every skill of every player in this role's group; m_Player must
        // be set, and an unknown group returns quietly.
        PlayerGroup pg = PlayerGroup.GetPlayerGroup(m_Player.m_GroupID);
        if (pg == null)
            return;
        foreach (var playerInfo in pg.m_PlayerInfo)
        {
            foreach (var skill in playerInfo.m_RoleAttribute.m_SkillControl.GetSkills())
            {
                skill.ResetCDTime();
            }
        }
    }

    public virtual void AddHitCombol()
    {

    }
    public virtual void BreakHitCombol()
    {

    }
    public virtual void RoleSneak(int state)
    { }

    public void UseProp(int propId)
    {
        // Props work only while live; networked play applies effect type 9 locally at once, then
        // asks the server for every prop.
        if (GetLifeState() == LifeState.LS_Live)
        {
            if (ConfigSingle.stand_alone)
            {
                Svr_PropUse(propId);
            }
            else
            {
                BattleItemEffect bie = BattleItemEffectHelper.GetBattleItemEffect(propId);
                if (bie != null && bie.effectType == 9)
                {
                    bie.DoBattleItemEffect(this);
                }
                ObjectExtend.RPC(this, "RPC_SyncPropUse", RPCMode.Server, propId);
            }
        }
    }

    void Svr_PropUse(int propID)
    {
        // Missing props and cooldowns are reported through RPC_SyncUsePropRlt; with a zero count
        // nothing is reported.
        PropItem item = PropItemHelper.GetGamePropItem(propID);
        if (item == null)
        {
            RPC_SyncUsePropRlt((int)PropErrCode.PEC_noProp, propID, 0, 0f);
            return;
        }

        if (m_CDTimer.CheckCD(item.propCDId))
        {
            RPC_SyncUsePropRlt((int)PropErrCode.PEC_cooling, propID, 0, 0f);
            return;
        }

        int num = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().GetPropItemNum(propID);
        if (num > 0)
        {
            ObjectExtend.RPC(this, "RPC_SyncPropUse", RPCMode.Server, propID);

            BattleItemEffect bie = BattleItemEffectHelper.GetBattleItemEffect(propID);
            // The cooldown starts only when the effect reports that it was applied.
            if (bie != null && bie.DoBattleItemEffect(this))
            {
                m_CDTimer.SetCDTimer(item.propCDId, bie.cooldown, 0.1f);
            }
        }
    }

    [RPC]
    void RPC_SyncUsePropRlt(int status, int itemId, int itemNum, float cdTime)
    {
        // Success updates the stored count and icon; cooling shows a hint; other codes show
        // nothing.
        if (status == (int)PropErrCode.PEC_ok)
        {
            SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().PropNumChange(itemId, itemNum);
            if (warGUIPropIcon.Instance)
            {
                warGUIPropIcon.Instance.UpdatePropItemNum(itemId, itemNum, cdTime);
            }
            else
            {
                Debug.LogWarning("There is no warGUIPropIcon.Instance !");
            }
        }
        else if (status == (int)PropErrCode.PEC_cooling)
        {
            if (warGUIcentre.Instance)
                warGUIcentre.Instance.WarGUIUserHint(GUIhintType.CombatItems_notCD);
        }
    }

    public void OnKilledRole(RoleAttributeBase role)
    {
        if (ConfigSingle.stand_alone)
        {
            // Stand-alone only; the check on role uses Unity's object test, which is false for
            // destroyed objects.
            if (role && role.m_Player != null)
            {
                RPC_OnKilledRole(role.m_Player.objid);
            }
        }
    }

    [RPC]
    void RPC_OnKilledRole(int id)
    {
        // The victim is resolved by id before the event is raised.
        RoleInfo roleInfo = RoleInfo.GetRoleInfo(id);
        if (OnKilledRoleEvent != null)
        {
            OnKilledRoleEvent(roleInfo.m_RoleAttribute);
        }
    }

    public void OnKickRole(RoleAttributeBase role)
    {
        // Stand-alone only, and only for a role that has a network player.
        if (ConfigSingle.stand_alone && role && role.m_Player != null)
        {
            RPC_OnKickRole(role.m_Player.objid);
        }
    }

    [RPC]
    void RPC_OnKickRole(int id)
    {
        RoleInfo role = RoleInfo.GetRoleInfo(id);
        if (OnKickRoleEvent != null)
        {
            OnKickRoleEvent(role.m_RoleAttribute);
        }
    }


    public void AddSaveEvent()
    {

        if (OnRoleSaveEvent != null)
        {
            // Raises the event with m_Player's attribute rather than this, so m_Player must be
            // set.
            OnRoleSaveEvent(m_Player.m_RoleAttribute);
        }
    }

    public void ShowEnemyFlag(PlayerCamp.playerCamp camp)
    {
        // The overhead text system is tried first; if it does not take the flag, one is
        // instantiated as a child of the role.
        if (!enemyFlag && m_EnemyFlagPrefab)
        {
            if (!ChaHeadText.AddEnemyFlag(transform, m_EnemyFlagPrefab,
                                                3.2f, ref enemyFlag))
            {
                enemyFlag = Instantiate(m_EnemyFlagPrefab, transform.position, transform.rotation) as GameObject;
                enemyFlag.transform.parent = transform;
            }
        }
        if (enemyFlag)
        {
            enemyFlag.SetActive(true);
            ES = enemyFlag.GetComponentsInChildren<UISprite>();
            // The flag sprites are coloured red, and campColor is set to the same red for the
            // flashing loop.
            campColor = new Color(1f, 0f , 0f);
            Color nativeColor = new Color(1f, 0f, 0f);

            campColor = new Color(1f, 0f , 0f);
            if (ES != null)
            {
                foreach(UISprite E in ES)
                {
                    E.color = nativeColor;
                }
            }
        }
        // Unity cannot start a coroutine on an inactive object, hence the activeSelf check.
        if (gameObject.activeSelf)
        StartCoroutine(FlashEnemyFlag());
    }

    IEnumerator FlashEnemyFlag()
    {
        // Runs until the flag is destroyed: while dead the flag is hidden and checked every 0.2 s;
        // while alive it shows white for 0.2 s then campColor for 0.4 s, a 0.6 s cycle.
        while (enemyFlag)
        {
            if (m_LifeState == LifeState.LS_Dead)
            {
                if (enemyFlag.activeSelf)
                {
                    enemyFlag.SetActive(false);
                }
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                if (!enemyFlag.activeSelf)
                {
                    enemyFlag.SetActive(true);
                }
                if (ES != null)
                {
                    for (int i = 0; i < ES.Length;i++ )
                    {
                        ES[i].color = new Color(1f, 1f, 1f);
                    }
                }
                yield return new WaitForSeconds(0.2f);
                if (ES != null)
                {
                    for (int i = 0; i < ES.Length; i++)
                    {
                        ES[i].color = campColor;
                    }
                }
                yield return new WaitForSeconds(0.4f);
            }
        }
    }

    public void ShowSelfFlag(PlayerCamp.playerCamp camp)
    {
        // The flag is created once and reused; red camp is red, blue camp is blue and any other
        // camp keeps the default red.
        if (!selfFlag && m_SelfFlagPrefab)
        {
            selfFlag = Instantiate(m_SelfFlagPrefab, transform.position, transform.rotation) as GameObject;
            selfFlag.transform.parent = transform;
        }
        if (selfFlag)
        {
            selfFlag.SetActive(true);
            UISprite[] sprites = selfFlag.GetComponentsInChildren<UISprite>();
            Color color = new Color(1f, 0f, 0f);
            switch (camp)
            {
                case PlayerCamp.playerCamp.PC_Red:
                    color = new Color(1f, 0f, 0f);
                    break;
                case PlayerCamp.playerCamp.PC_Blue:
                    color = new Color(0f, 0f, 1f);
                    break;
                default:
                    break;
            }
            if (sprites != null)
            {
                foreach (UISprite s in sprites)
                {
                    s.color = color;
                }
            }
        }
    }

    public Transform GetAssistTransform(StaticData.TransPart transPart)
    {
        // The enum value is the array index; a value at or beyond the array length returns null.
        if (assistTrans.Length > (int)transPart)
        {
            return assistTrans[(int)transPart];
        }
        return null;
    }

}
