/*
 * Drives one role skill through its cast cycle: resource and cooldown checks, an optional incant
 * (wind-up), a discharge that may be split into several timed pieces, spawning of FirePiece
 * projectiles or direct effects, damage calculation and cleanup. Start fills in missing components
 * and overwrites the Inspector tuning with the static SkillItem data, scaled by the skill level of
 * the local user or of a remote player. A cast runs FireDown or OnFireDown, then CheckCanUseSkill,
 * IncantSkill, DischargeSkill, OnCreateFirePiece, and later OnDischargeOk or a break-out, ending
 * in OnUseSkillEnd. In stand-alone mode these steps call each other directly or through
 * SkillIncant and SkillDischarge callbacks; otherwise they are routed through RoleSkillControl,
 * which calls back into the public handlers. The live FirePiece instance, the current target, the
 * follow list and the piece counter are shared across these calls and are reset by OnUseSkillEnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity adds these components when the script is attached, so GetComponent in Start finds them;
/// CharacterAnimation, AudioSource and SoundControl are not required and may stay null.
/// </summary>
[RequireComponent(typeof(SkillIncant))]
[RequireComponent(typeof(CDTimer))]
[RequireComponent(typeof(RoleSkillControl))]
[RequireComponent(typeof(SkillDischarge))]
[RequireComponent(typeof(RoleAttributeBase))]
public class RS_SkillBase : MonoBehaviour {
	/// <summary>
	/// Skill firePiece element
	/// </summary>
	public FirePiece m_FirePiece;
	/// <summary>
	/// Resource name under assetbundles/TrapPrefabs/_Final/ used to load m_FirePiece when no prefab
	/// is assigned; a non-empty name also registers GetEffectPointTransform with
	/// CharacterEquipments in Start.
	/// </summary>
	public string m_FirePieceName = string.Empty;

	/// <summary>
	/// Filled by GetEffectPointTransform at the same index as m_FirePieceTransformName, so it must
	/// be at least as long as that name array; copied to each spawned piece as its follow-effect
	/// transforms when non-empty.
	/// </summary>
	public Transform[] m_FirePieceTransform;
	public string[] m_FirePieceTransformName;

	public StaticData.SkillPieceKind m_SkillPieceKind = StaticData.SkillPieceKind.SpawnedByCasters;

	/// <summary>
	/// Skill bar slot index; ShowCDTime skips the cooldown display when this is 0 or less.
	/// </summary>
	public int m_ShortCutNum = 0;
	/// <summary>
	/// Set by InitSkillMP from the configured MP and the role level; compared to MPCur in
	/// CheckSkill, CheckCanUseSkill and DoSkillExpend.
	/// </summary>
	public float m_ExpendMP = 0;
	public float m_ExpendThew = 0;
	public float m_BestDischargeRangeMin = 0;

    /// <summary>
    /// Magic damage multiplier used by DefaultSkillHurt; a value of 0 skips the magic part.
    /// </summary>
    public float m_SkillHurtM = 1f;
	public float m_IncantTime = 0f;
	public float m_DischargeTime = 0f;
	/// <summary>
	/// Seconds between pieces during discharge; 0 means the discharge is not split into timed
	/// pieces, so the finish is scheduled once by InvokeDischargeOK.
	/// </summary>
	public float m_DischargePerTime = 0f;
	protected float m_StoreUpTime = 0;
	public float m_StoreUpTimeMax = 0f;
	public bool m_IncantCanMove = false;
	public bool m_DischargeCanMove = false;
	/// <summary>
	/// When true the skill ends on button release: FireUp or OnFireUp finishes it and OnUseSkillEnd
	/// explodes the live piece.
	/// </summary>
	public bool m_UpDestroyPiece = false;

	[HideInInspector]
	public bool m_IsUseStuff = false;
	/// <summary>
	/// Extra damage fraction applied when m_IsUseStuff is set; 0.5 turns 100 damage into 150.
	/// </summary>
	public float m_StuffUp = 0f;

	/// <summary>
	/// EnableSkill fires the skill at once only for the passive and immediate-initiative states.
	/// </summary>
	public StaticData.SkillState m_SkillState = StaticData.SkillState.SS_Initiative;
	public bool m_DefaultSkill = false;

	/// <summary>
	/// Held instances of spawned effects; they are destroyed through Spawner_c.Destroy when the
	/// incant or discharge ends or is broken off.
	/// </summary>
	public bool m_SwitchSkill = false;
	public StaticData.SkillCondition m_ActivateSkillCondition;

    /// <summary>
    /// skill effect
    /// </summary>
    public GameObject m_IncantEffect = null;
    /// <summary>
    /// Optional anchor; when set the effect spawns at its pose and is parented to it, otherwise it
    /// spawns at this transform and is parented to the role.
    /// </summary>
    public GameObject m_IncantEffectPoint = null;
	/// <summary>
	/// Bone name looked up under the character root by GetEffectPointTransform to fill the matching
	/// point field.
	/// </summary>
	public string m_IncantEffectPointName;
    protected GameObject m_IncantEffectIns;

    public GameObject m_IncantLastEffect = null;
    public GameObject m_IncantLastEffectPoint = null;
	public string m_IncantLastEffectPointName;
    protected GameObject m_IncantLastEffectIns;

    public GameObject m_DischargeEffect = null;
    public GameObject m_DischargeEffectPoint = null;
	public string m_DischargeEffectPointName;
    protected GameObject m_DischargeEffectIns;

    public GameObject m_DischargeLoopEffect = null;
    public GameObject m_DischargeLoopEffectPoint = null;
	public string m_DischargeLoopEffectPointName;
    protected GameObject m_DischargeLoopEffectIns;

    /// <summary>
    /// skill sound
    /// </summary>
    public SoundControl m_SoundControl;
    /// <summary>
    /// When an explicit clip is missing, the sound falls back to SoundControl.PlaySound with this
    /// component's ToString plus a stage suffix.
    /// </summary>
    public AudioClip m_IncantAudio = null;
    public AudioClip[] m_DischargeAudio = null;
    public AudioClip m_DischargeStartAudio = null;
    public AudioClip m_DischargeLoopAudio = null;

	//Target
	protected RoleAttributeBase m_Target;

	[HideInInspector]
	public int m_CDID {
		get {
			return 1000000 + (int)m_RSID;
		}
	}
	/// <summary>
	/// Both cooldown fields are overwritten in Start with the level-adjusted configured cooldown.
	/// </summary>
	public float m_CDTimeBase = 10f;
	[HideInInspector]
	public float m_CDTime = 10f;
	public CDTimer m_CDTimer;
 
	/// <summary>
	/// Passed as both penetration values by DoSkillEffect.
	/// </summary>
	public float m_PenetrationP = 100f;

	public RoleAttributeBase m_RoleAttribute;

	public RoleSkillControl m_SkillControl;

	public SkillIncant m_SkillIncant;
	/// <summary>
	/// Upper bound of the inclusive range tested by IsInBestDistance.
	/// </summary>
	public float m_BestDischargeRangeMax = 10f;

	public float m_SkillHurtP = 1f;
	public SkillDischarge m_SkillDischarge;
	/// <summary>
	/// When true, OnIncantOk discharges right after the incant or when there is no incant; when
	/// false, the discharge waits for FireUp.
	/// </summary>
	public bool m_CanBreakOut = true;
	public bool m_DownCreatePiece = true;

	public Actions m_IncantAni = Actions.nul;
	public Actions m_IncantLastAni = Actions.nul;
	public Actions m_DischargeAni = Actions.nul;
	public Actions m_DischargeLoopAni = Actions.nul;
	public CharacterAnimation m_CharacterAnimation;
	public AudioSource m_AudioSource;
	/// <summary>
	/// Marks a tracking skill; OnCreateFirePiece then does not finish a zero-duration discharge
	/// immediately.
	/// </summary>
	public bool m_FollowPieceSkill = false;		//skill traceable
	/// <summary>
	/// Holds RoleAttributeBase entries; CheckDischargeSkill and DischargeSkillTarget read element
	/// 0, and OnUseSkillEnd clears it.
	/// </summary>
	public ArrayList m_FollowRole = new ArrayList();    //Tracking objectives of a collection of

    /// <summary>
    /// skill hitted
    /// </summary>
	[HideInInspector]
    public float m_Distance=-1f;
	/// <summary>
	/// Range and area bonuses are written here by Start from the skill data plus the level extras;
	/// m_Range comes only from the area extras.
	/// </summary>
	[HideInInspector]
	public float buffcdTime=5;
	[HideInInspector]
	public int m_PieceCnt=0;
	[HideInInspector]
	public float m_Range=0;
	/// <summary>
	/// Buff adjustments taken from the level extra attributes in Start; the time bonus is stored
	/// negated.
	/// </summary>
	[HideInInspector]
	public float buffTimeAdd=0;
	[HideInInspector]
	public float buffHurtHP=0;
	[HideInInspector]
	public float buffRegain=0f;
	public StaticData.SkillTargetKind m_SkillTargetKind = StaticData.SkillTargetKind.STK_Rotation;
	public StaticData.SkillHitKind m_SkillHitKind = StaticData.SkillHitKind.SHK_OtherEnemy;

	/// <summary>
	/// Resolved lazily from m_RealessPosBoneName in CreateFirePiece and cached for later casts.
	/// </summary>
	public Transform m_realsePointTransform;
	public string m_RealessPosBoneName;
	private Vector3 m_RealesePos;

	public StaticData.RealsePoint m_RealsePoint = StaticData.RealsePoint.ShootingPoint;

    /// <summary>
    /// use skill
    /// </summary>
	public Actions m_SkillAniPlayed = Actions.nul;
    //Skill items
	public StaticData.RoleSkills m_RSID=StaticData.RoleSkills.RS_ArrowShoot;
    /// <summary>
    /// Set to true whenever a discharge starts in OnDischargeSkill or DischargeSkillTarget.
    /// </summary>
    public bool StartSkillMark = true;

	/// <summary>
	/// The most recently spawned piece; later pieces notify it through OnCreateNextPiece, and
	/// OnUseSkillEnd releases it.
	/// </summary>
	protected FirePiece m_FirePieceIns;

	/// <summary>
	/// Piece counter incremented per DischargeSkillTarget call and reset to 0 in OnUseSkillEnd.
	/// </summary>
	private int pieceId;

	/// <summary>
	/// Scratch list reused by GetRoleAttribute for follow candidates; cleared at the start of each
	/// call.
	/// </summary>
	private ArrayList playerList = new ArrayList();

	// Use this for initialization
	private void Start() {
		if (null == m_CDTimer) {
            m_CDTimer = GetComponent<CDTimer>();
		}
		if (null == m_RoleAttribute) {
			m_RoleAttribute = GetComponent<RoleAttributeBase> ();
		}
		if (null == m_SoundControl) {
			m_SoundControl = GetComponent<SoundControl> ();
		}
		if (null == m_SkillControl) {
			m_SkillControl = GetComponent<RoleSkillControl> ();
		}
		if (null == m_SkillIncant) {
			m_SkillIncant = GetComponent<SkillIncant> ();
		}
		if (null == m_SkillDischarge) {
			m_SkillDischarge = GetComponent<SkillDischarge> ();
		}
		if (null == m_CharacterAnimation) {
			m_CharacterAnimation = GetComponent<CharacterAnimation> ();
		}
        // CharacterAnimation and AudioSource may sit on a child model, so the search falls back to
        // the children.
        if (null == m_CharacterAnimation)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
		if (null == m_AudioSource) {
			m_AudioSource = GetComponent<AudioSource>();
		}
        if (null == m_AudioSource)
        {
            m_AudioSource = GetComponentInChildren<AudioSource>();
        }


		// Loads the prefab by name only when none is assigned in the Inspector; a missing resource
		// leaves m_FirePiece null.
		if (null == m_FirePiece && m_FirePieceName != string.Empty) {
			m_FirePiece = LoadFirePiecePrefab(m_FirePieceName);
		}

        // Registers GetEffectPointTransform so the effect anchors are found by bone name once the
        // equipment root is built.
        if (m_FirePieceName.Length>0 && gameObject.GetComponent<CharacterEquipments>()){
            gameObject.GetComponent<CharacterEquipments>().rootcallback.RegRootins(this.GetEffectPointTransform );
        }

		// Without static skill data or user data the whole block is skipped and the Inspector
		// values stay in use.
		SkillItem skillItem = SkillItemHelper.GetGameSkill((int)RSID);
        LobbyUserInfo userinfo = UserDataHelper.GetPrivateUserData();
		int u_effectadd=0;
		float u_cdadd=0;
		float u_hurtadd=0;
		float u_mpremove=0;

		float u_rangeadd=0;
		float u_areaadd=0;

		// The level bonuses default to zero, so a level of 0 or an unknown skill applies the base
		// data unchanged.
		if (skillItem != null && userinfo != null) {
			// For the local role, the level comes from the user's own skill list for the current
			// vocation, matched by skill id.
			if(m_RoleAttribute.IsMine()){
                SkillItem uskillItem=userinfo.userSkill[(StaticData.RoleAct)m_RoleAttribute.m_Player.m_NewVocation].Find(delegate(SkillItem r) { 
					return r.id == (int)RSID; 
				} );
				if(uskillItem!=null){
					int level=uskillItem.lvl;
					if(level>0){
						u_cdadd=skillItem.GetUpLvlSubCD(level);
						u_hurtadd=skillItem.GetUpLvlAddHurt(level);
						u_mpremove=skillItem.GetUpLvlSubMp(level);
						List<SkillExtAttribute>listExt=skillItem.GetAllLvlExtAttribute(level);
						if(listExt!=null && listExt.Count>0){
							// Each extra attribute overwrites the previous values, so the bonuses
							// come from the last entry of the list.
							foreach(SkillExtAttribute skill in listExt)
							{
								u_effectadd=(int)skill.BulletAdd+(int)skill.EffectAdd;
								buffTimeAdd=-(skill.TimeAdd+skill.TimeAddOtherSide);
								buffRegain=skill.Regain;
								buffHurtHP=skill.HurtAdd;
								u_rangeadd=skill.Range+skill.RangeOtherSide;
								u_areaadd=skill.Area+skill.AreaOtherSide;
							}
						}
					}
				}
			}else{
				List<SkillItem>gameSkillList=SkillItemHelper.GetGameSkillList((StaticData.RoleAct)m_RoleAttribute.m_Player.m_NewVocation);
				if(gameSkillList.Count>0){
					PlayerInfo playerInfo=m_RoleAttribute.m_Player as PlayerInfo;
					if(playerInfo.selectSkill.Length>0){
						string[] allSelectSkillLvls=StringUtil.Split(playerInfo.selectSkill,',',true);
						for(int i=0;i<gameSkillList.Count;i++)
						{
							SkillItem gameSkill=gameSkillList[i];
							if(gameSkill.id != (int)RSID) continue;
							// int.Parse throws if the entry is not a number or if the string has
							// fewer entries than the list.
							int level=int.Parse(allSelectSkillLvls[i]);
							if(level>0){
								u_cdadd=skillItem.GetUpLvlSubCD(level);
								u_hurtadd=skillItem.GetUpLvlAddHurt(level);
								u_mpremove=skillItem.GetUpLvlSubMp(level);
								List<SkillExtAttribute>sListExt=gameSkill.GetAllLvlExtAttribute(level);
								if(sListExt!=null && sListExt.Count>0){
									foreach(SkillExtAttribute skill in sListExt)
									{
										u_effectadd=(int)skill.BulletAdd+(int)skill.EffectAdd;
										buffTimeAdd=-(skill.TimeAdd+skill.TimeAddOtherSide);
										buffRegain=skill.Regain;
										buffHurtHP=skill.HurtAdd;
										u_rangeadd=skill.Range+skill.RangeOtherSide;
										u_areaadd=skill.Area+skill.AreaOtherSide;
									}
								}
							}
						}
					}
				}
			}
			// InitSkillMP scales the configured MP by the role level.
			InitSkillMP (skillItem.skillMP);
			m_ShortCutNum=int.Parse(skillItem.key);
			// Cooldown minus the level reduction; a 10 s cooldown with a 2 s reduction gives 8 s
			// for both the base and current value.
			m_CDTimeBase = m_CDTime = skillItem.cdTime-u_cdadd;
			// Percentage bonus: hurtP 1.2 with a 25 bonus gives 1.2 × 1.25 = 1.5; the magic
			// multiplier is scaled down by the same percent rule using the level MP reduction
			// value.
			m_SkillHurtP = skillItem.hurtP*(1+u_hurtadd/100);
			m_SkillHurtM = skillItem.hurtM*(1-u_mpremove/100);
			m_SkillHitKind = skillItem.hitKind;
			m_PenetrationP = skillItem.penetrationForce;
			m_IncantTime = skillItem.incantTime;
			m_DischargeTime = skillItem.dischargeTime;
			// Piece count plus the bullet and effect bonuses; the distance gets the range bonuses.
			m_PieceCnt=(int)skillItem.pieceCount+u_effectadd;
			m_Distance=skillItem.distance+u_rangeadd;
			m_Range=u_areaadd;
			// With several pieces the discharge time is split evenly: 3 s over 6 pieces gives one
			// piece every 0.5 s; with one piece the configured interval is used.
			if(m_PieceCnt>1)
			{
				m_DischargePerTime=m_DischargeTime/m_PieceCnt;
			}
			else
			{
				m_DischargePerTime= skillItem.dischargePerTime;
			}
			
			m_CanBreakOut=skillItem.canBreakOut;
			m_IncantCanMove=skillItem.incantCanMove;
			m_DischargeCanMove=skillItem.dischargeCanMove;
			m_StuffUp=skillItem.stuffUp;
		}
	}

	/// <summary>
	/// Replaces the prefab by resource name; a missing resource sets it to null, which makes the
	/// skill take the piece-less path.
	/// </summary>
	public void SetFirePiece(string firePieceName)
	{
		m_FirePiece = LoadFirePiecePrefab(firePieceName);
	}

	public void SetFirePiece(FirePiece firePiece)
	{
		m_FirePiece =firePiece;
	}

    /// <summary>
    ///  Skill press-related, auxiliary
    /// </summary>
	public void CheckSkill()
	{
		// If MP, display skill icons gray Otherwise turn light
		if(null != m_RoleAttribute
		&& m_RoleAttribute.IsMine())
		{
			if (m_RoleAttribute.MPCur < m_ExpendMP)
			{
				if (warGUISkillIcon.Instance)
				{
					warGUISkillIcon.Instance.SetSkillShader(m_ShortCutNum, true);
				}
			}
			else
			{
				if (warGUISkillIcon.Instance)
				{
					warGUISkillIcon.Instance.SetSkillShader(m_ShortCutNum, false);
				}
			}
		}
	}

    /// <summary>
    /// Skills to get MP
    /// </summary>
    /// <param name="mp"></param>
	public virtual void InitSkillMP(int mp)
	{
		if (null == m_RoleAttribute)
		{
			m_RoleAttribute = GetComponent<RoleAttributeBase> ();
		}
		LobbyUserInfo userinfo = UserDataHelper.GetPrivateUserData();
		int lvl=1;
		if(userinfo!=null)
		{
			lvl=userinfo.roleLevel;
		}
		//If this is a skill attack, MP is to see MP remains. If the supplementary, MP is the number that Medicine
		m_ExpendMP = (mp*(0.5f+lvl/20f));//Is the form to increase the MP cost
	}

    /// <summary>
    /// Loads the fire piece prefab by name
    /// </summary>
    /// <param name="name"> </param>
    /// <returns></returns>
	public static FirePiece LoadFirePiecePrefab(string name)
	{
		var weapon = Resources.Load(@"assetbundles/TrapPrefabs/_Final/" + name) as GameObject;
		if (weapon)
			return weapon.GetComponent<FirePiece>();
		return null;
	}

    /// <summary>
    /// Loads the fire piece prefab, retrying a few times
    /// </summary>
    /// <returns></returns>
	IEnumerator GetFirePieceObj(){
		if (null == m_FirePiece && m_FirePieceName != string.Empty) {
			int count = 0;
			while (null ==m_FirePiece && count < 5) {
				try {
					GameObject fireItem = Resources.Load("assetbundles/TrapPrefabs/_Final/"+m_FirePieceName) as GameObject;
					m_FirePiece=fireItem.GetComponent<FirePiece>();
				} catch {
					Debug.LogWarning("There is no FirePiece witch name is " + m_FirePieceName + " value is not in the ResourceMap. Please Check it.");
				}
                yield return new WaitForSeconds(0.1f);
				count++;
			}
		}
	}
    /// <summary>
    /// Preparation Start
    /// </summary>
	public void OnStartIncant()
	{
		OnStartIncant (m_IncantTime, -1);
	}

    /// <summary>
    /// Preparation of complete
    /// </summary>
	public void IncantTheSkill()
	{
		if (!m_SkillIncant.StartIncant(
			GetIncantTime(),m_IncantCanMove?false:true,
			new StartIncantEvent(OnStartIncant),
			new ChangeIncantTimeEvent(OnAddIncantTime),
			new IncantBreakOutEvent(OnIncantBreakOut),
			new IncantCompleteEvent(OnIncantOk)))
		{
			OnFireDownErr(GameEnum.SkillReturn.SR_ErrIncanting);
		}
	}

    /// <summary>
    /// Use it
    /// </summary>
	public void DischargeTheSkill()
	{
		if (m_DischargeTime > 0)
		{
			if (!m_SkillDischarge.StartDischarge(m_DischargeTime,
			         m_DischargePerTime,m_DischargeCanMove?false:true,
				new StartDischargeEvent(OnDischargeStart),
				new ChangeDischargeTimeEvent(OnChangeDischargeTime),
				new DischargeBreakOutEvent(OnDischargeBreakOut),
	                new DischargeEvent(OnDischargeSkill),
				new DischargeCompleteEvent(OnDischargeOk)))
			{
				OnFireDownErr(GameEnum.SkillReturn.SR_ErrIncanting);
			}
		}
		else
		{
			OnDischargeSkill(0);
		}
	}


	#region Skill Event

	/// <summary>
	/// Plays the incant animation for nTime, spawns the incant effect and plays the incant sound.
	/// targetRoleID is unused here and exists so the method matches the StartIncantEvent signature.
	/// </summary>
	public virtual void OnStartIncant(float nTime, int targetRoleID)
	{
        if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
		if(m_CharacterAnimation)
			m_CharacterAnimation.PlaySkillAniStart(m_IncantAni, nTime);
		m_SkillAniPlayed=m_IncantAni;
        if (m_IncantEffect)
        {
			if(m_IncantEffectPoint){
				m_IncantEffectIns = Spawner_c.Spawn(m_IncantEffect, m_IncantEffectPoint.transform.position, m_IncantEffectPoint.transform.rotation);
				m_IncantEffectIns.transform.parent = m_IncantEffectPoint.transform;
			}else{
            	m_IncantEffectIns = Spawner_c.Spawn(m_IncantEffect, transform.position, transform.rotation);
            	m_IncantEffectIns.transform.parent = m_RoleAttribute.transform;
			}
        }
        if (m_IncantAudio)
        {
            m_AudioSource.PlayOneShot(m_IncantAudio);
        }
		else if(m_SoundControl)
			m_SoundControl.PlaySound(this.ToString()+"_incant");
	}

	private void IncantSkillOK()
	{
		OnIncantOk();
	}

	public virtual void OnAddIncantTime(float nTime)
	{
	}

	/// <summary>
	/// Incant interrupted: re-enables incanting, plays the end animation, removes the incant effect
	/// and closes the cast.
	/// </summary>
	public virtual void OnIncantBreakOut(float nTime)
	{
		m_SkillIncant.SetState(true);
        if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
		if(m_CharacterAnimation)
			m_CharacterAnimation.PlaySkillAniStart(Actions.end, 1f);
		Spawner_c.Destroy(ref m_IncantEffectIns);
		OnUseSkillEnd();
	}

    /// <summary>
    /// Preparation of the skill is complete
    /// </summary>
	public virtual void OnIncantOk()
	{
		m_SkillIncant.SetState(true);
        if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
		if (m_IncantLastAni != Actions.nul)
		{
			if (m_CharacterAnimation)
            {
                // Flags the animation as a follow-up skill pose before it is played.
                m_CharacterAnimation.m_LastSkillTag = true;
				m_CharacterAnimation.PlaySkillAniStart(m_IncantLastAni, 1f);
            }
			m_SkillAniPlayed = m_IncantLastAni;

			if(m_IncantLastEffect)
			{
				if(m_IncantLastEffectPoint){
					m_IncantLastEffectIns = Spawner_c.Spawn(m_IncantLastEffect, m_IncantLastEffectPoint.transform.position, m_IncantLastEffectPoint.transform.rotation);
					m_IncantLastEffectIns.transform.parent = m_IncantLastEffectPoint.transform;
				}else{
					m_IncantLastEffectIns = Spawner_c.Spawn(m_IncantLastEffect, transform.position, transform.rotation);
					m_IncantLastEffectIns.transform.parent = m_RoleAttribute.transform;
				}
			}
		}
		else
		{
			if(m_CharacterAnimation)
				m_CharacterAnimation.PlaySkillAniStart(Actions.end, 1f);
		}

		Spawner_c.Destroy(ref m_IncantEffectIns);
		if(m_DownCreatePiece)	//Even without discharging, but once the preparations,
		{
			DischargeSkill();
		}
	}

    /// <summary>
    /// Use the skills of the activities of
    /// </summary>
	public void DischargeSkillAni()
	{
		if (null == m_FirePiece)
		{
            if (m_CharacterAnimation == null)
            {
                m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
            }
			if (m_CharacterAnimation)
			{
				m_CharacterAnimation.PlaySkillAniStart(m_DischargeAni, 1f);
			}
			m_SkillAniPlayed=m_DischargeAni;

			if (m_DischargeEffect)
			{
				if(m_DischargeEffectPoint){
					GameObject ef = Spawner_c.Spawn(m_DischargeEffect, m_DischargeEffectPoint.transform.position, m_DischargeEffectPoint.transform.rotation);
					ef.transform.parent=m_DischargeEffectPoint.transform;
				}else{
					Spawner_c.Spawn(m_DischargeEffect, transform.position, transform.rotation);
				}
			}

			// Skill Sound
			if (null!=m_DischargeAudio && m_DischargeAudio.Length>0)
			{
				foreach(AudioClip dis in m_DischargeAudio){
					m_AudioSource.PlayOneShot(dis);
				}
			}
			else if(m_SoundControl)
				m_SoundControl.PlaySound(this.ToString()+"_discharge");

			// In networked mode the finish is scheduled after the discharge time; in stand-alone
			// mode SkillDischarge completes it.
			if (!ConfigSingle.stand_alone)
			{
				Invoke("UseSkillDischargeOK", m_DischargeTime);
			}
		}
		else
		{
			Spawner_c.Destroy(ref m_IncantLastEffectIns);
			if (m_DischargeTime>0f)
			{
				if (m_DischargePerTime == 0f)
				{
					DoCreateFirePieceAni(-1);
				}
				else
				{
					
					if (null!=m_DischargeAudio && m_DischargeAudio.Length>0)
					{
						foreach(AudioClip dis in m_DischargeAudio){
							m_AudioSource.PlayOneShot(dis);
						}
					}
					else if(m_SoundControl)
						m_SoundControl.PlaySound(this.ToString()+"_discharge");
				}
			}
		}
	}

	/// <summary>
	/// Restarts the pending finish so at most one UseSkillDischargeOK is queued, counted from now.
	/// </summary>
	public void InvokeDischargeOK()
	{
		if (m_DischargeTime > 0)
		{
			CancelInvoke("UseSkillDischargeOK");
			Invoke("UseSkillDischargeOK", m_DischargeTime);
		}
	}

	private void UseSkillDischargeOK()
	{
		OnDischargeOk();
	}

	/// <summary>
	/// Starts the discharge loop animation, effect and sound; the loop effect is only spawned when
	/// no instance is live, so repeated calls do not stack it.
	/// </summary>
	public virtual void OnDischargeStart(float nTime)
	{
        if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
		if (m_DischargeLoopAni != Actions.nul)
		{
			if(m_CharacterAnimation)
				m_CharacterAnimation.PlaySkillAniStart(m_DischargeLoopAni, 1f);
			m_SkillAniPlayed=m_DischargeLoopAni;
		}
		if (m_DischargeLoopEffect && null==m_DischargeLoopEffectIns)
		{
			if(m_DischargeLoopEffectPoint){
				m_DischargeLoopEffectIns = Spawner_c.Spawn(m_DischargeLoopEffect, m_DischargeLoopEffectPoint.transform.position, m_DischargeLoopEffectPoint.transform.rotation);
				m_DischargeLoopEffectIns.transform.parent=m_DischargeLoopEffectPoint.transform;
			}else{
				m_DischargeLoopEffectIns = Spawner_c.Spawn(m_DischargeLoopEffect, transform.position, transform.rotation);
				m_DischargeLoopEffectIns.transform.parent = m_RoleAttribute.transform;
			}
		}
		if (m_DischargeLoopAudio)
		{
			m_AudioSource.PlayOneShot(m_DischargeLoopAudio);
		}else if(m_SoundControl)
			m_SoundControl.PlaySound(this.ToString()+"_dischargeloop");
	}

	public virtual void OnChangeDischargeTime(float nTime)
	{
	}

	/// <summary>
	/// Discharge interrupted: plays the end animation with -1 as the time argument, removes the
	/// loop effect and ends the cast.
	/// </summary>
	public virtual void OnDischargeBreakOut(float nTime)
	{
		m_SkillDischarge.SetState(true);
		if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
		if (m_CharacterAnimation)
		{
			m_CharacterAnimation.PlaySkillAniStart(Actions.end, -1f);
		}
		Spawner_c.Destroy(ref m_DischargeLoopEffectIns);
		OnUseSkillEnd();
	}

	public virtual void OnCreatePiece(float nTime, int targetRoleID)
	{
	}

	/// <summary>
	/// Target id is -1 when the skill control has no current target; stand-alone creates the piece
	/// locally, networked mode asks the skill control to discharge.
	/// </summary>
	public virtual void OnDischargeSkill(float nTime)
	{
		int objid = -1;
		RoleAttributeBase roleAttribute = m_SkillControl.GetCurTarget();
		if (null != roleAttribute)
		{
			objid = roleAttribute.m_Player.objid;
		}

		StartSkillMark=true;
		if (ConfigSingle.stand_alone)
		{
			CreateFirePiece(objid);
		}
		else
		{
			m_SkillControl.DischargeSkill(this, roleAttribute);
		}
	}

	/// <summary>
	/// Normal end of the discharge: for piece-less skills OnUseSkillStart applies cost and cooldown
	/// here, then the loop and held animations stop, the effects are removed and the cast is
	/// closed.
	/// </summary>
	public virtual void OnDischargeOk()
	{
		m_SkillDischarge.SetState(true);
		if (null == m_FirePiece)
		{
			OnUseSkillStart();
		}

        if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
		if (m_CharacterAnimation)
		{
			//if has skill creat next ,over time
			if (m_DischargeTime > 0 && m_DischargeLoopAni != Actions.nul)
			{
				m_CharacterAnimation.AnimationStop(m_DischargeLoopAni);
			}
			m_CharacterAnimation.PlaySkillAniEnd(Actions.end);
			if(m_UpDestroyPiece){
				m_CharacterAnimation.AnimationStop(m_DischargeAni);
				m_CharacterAnimation.PlaySkillAniEnd(Actions.end);
			}
		}
		Spawner_c.Destroy(ref m_IncantLastEffectIns);
        Spawner_c.Destroy(ref m_DischargeLoopEffectIns);
        Spawner_c.Destroy(ref m_DischargeEffectIns);
        Spawner_c.Destroy(ref m_IncantLastEffectIns);
		Spawner_c.Destroy(ref m_IncantEffectIns);

		OnUseSkillEnd();
	}

	/// <summary>
	/// Generic interrupt: ends the animation and removes the incant and discharge effects before
	/// closing the cast.
	/// </summary>
	public virtual void OnBreakOut()
	{
        if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }
		if (m_CharacterAnimation)
		{
			m_CharacterAnimation.PlaySkillAniStart(Actions.end, -1f);
		}
		Spawner_c.Destroy(ref m_IncantEffectIns);
        Spawner_c.Destroy(ref m_DischargeEffectIns);
		OnUseSkillEnd();
	}
	#endregion

    /// <summary>
    /// Skill Settings
    /// </summary>
	public StaticData.RoleSkills RSID
	{
		get { return m_RSID; }
		set { m_RSID = value; }
	}

	/// <summary>
	/// Skill CD value
	/// </summary>
	/// <returns></returns>
    public virtual float GetCDTime()
    {
        return m_CDTime;
    }

    /// <summary>
    /// CD-free skills
    /// </summary>
    public virtual void ResetCDTime()
    {
        if (m_CDTimer)
        {
            m_CDTimer.DelCDTimer(m_CDID);
            ShowCDTime(0);
        }
    }

    /// <summary>
    /// Use a skill
    /// </summary>
	public virtual void EnableSkill()
	{
		switch (m_SkillState)
		{
			case StaticData.SkillState.SS_Passive:
			case StaticData.SkillState.SS_PassiveEnable:
			case StaticData.SkillState.SS_InitiativePromptly:
				FireDown();
				break;
			default:
				break;
		}
	}

    /// <summary>
    /// Is the skill show
    /// </summary>
    /// <param name="dis"></param>
    /// <returns></returns>
	public bool IsInBestDistance(float dis)
	{
		return (dis <= m_BestDischargeRangeMax && dis >= m_BestDischargeRangeMin);
	}

    /// <summary>
    /// Can not use the skill
    /// </summary>
	public virtual void DisableSkill()
	{
	}

    /// <summary>
    /// Release
    /// </summary>
    /// <param name="target"></param>
	public virtual void FireDown(RoleAttributeBase target)
	{
		if (null == m_SkillControl)
		{
			m_SkillControl = GetComponent<RoleSkillControl>();
			if (null == m_SkillControl)
			{
				Debug.LogError("There is no SkillControl component!");
				return;
			}
		}
		m_SkillControl.FireDown(this, target);
	}

    /// <summary>
    /// Anyway, it is the task of skill controlling a role
    /// FireDown last content has been to time we deal with skills
    /// </summary>
    /// <returns></returns>
	public virtual GameEnum.SkillReturn FireDown()
	{
		if (null == m_SkillControl)
		{
			m_SkillControl = GetComponent<RoleSkillControl>();
			if (null == m_SkillControl)
			{
				Debug.LogError("There is no SkillControl component!");
				return GameEnum.SkillReturn.SR_Err;
			}
		}
		GameEnum.SkillReturn ret = CheckCanUseSkill();
		if (ret == GameEnum.SkillReturn.SR_OK)
		{
			IncantSkill();
		}
		return ret;
	}

    /// <summary>
    /// Skills to attack method judgment ---skill classification
    /// Whether the target can harmed
    /// </summary>
    /// <param name="role"> target</param>
    /// <returns></returns>
	public bool CheckSkillHitKind(RoleAttributeBase role)
	{
        if (!role || !m_RoleAttribute)
        {
            return false;
        }
        if (role.m_Player == null || m_RoleAttribute.m_Player == null)
        {
            return false;
        }

        try
        {
            switch (m_SkillHitKind)
            {
                case StaticData.SkillHitKind.SHK_Other:		//Other
                    if (role.m_Player == m_RoleAttribute.m_Player)
                    {
                        return false;
                    }
                    break;
                // Hits any role whose camp differs from the caster's, so the caster itself is
                // excluded too.
                case StaticData.SkillHitKind.SHK_OtherEnemy:	//Enemy in addition to
                    if (role.m_Player.m_Camp == m_RoleAttribute.m_Player.m_Camp)
                    {
                        return false;
                    }
                    break;
                case StaticData.SkillHitKind.SHK_OtherFriend:	//Other Allied Forces
                    if (role.m_Player == m_RoleAttribute.m_Player
                    || role.m_Player.m_Camp != m_RoleAttribute.m_Player.m_Camp)
                    {
                        return false;
                    }
                    break;
                case StaticData.SkillHitKind.SHK_Self:		//Self
                    if (role.m_Player != m_RoleAttribute.m_Player)
                    {
                        return false;
                    }
                    break;
                case StaticData.SkillHitKind.SHK_SelfOrOtherEnemy:	//Oneself or in addition to the enemy
                    // Passes the caster itself or anyone from another camp; allies of the caster
                    // are rejected.
                    if (role.m_Player != m_RoleAttribute.m_Player
                    && role.m_Player.m_Camp == m_RoleAttribute.m_Player.m_Camp)
                    {
                        return false;
                    }
                    break;
                case StaticData.SkillHitKind.SHK_SelfOrOtherFriend:	//Oneself or other Allied Forces
                    if (role.m_Player.m_Camp != m_RoleAttribute.m_Player.m_Camp)
                    {
                        return false;
                    }
                    break;
                // The self-or-other kind and any unknown kind accept every role.
                case StaticData.SkillHitKind.SHK_SelfOrOther:	//Oneself or anyone else
                default:   //Default That will not distinguish between players with the enemy
                    break;
            }
        }
        catch
        {
            return false;
        }

		return true;
	}

    /// <summary>
    /// The start recall.(Or release can be considered.)
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
	public GameEnum.SkillReturn OnFireDown(RoleAttributeBase target)
	{
		GameEnum.SkillReturn result = GameEnum.SkillReturn.SR_OK;
		m_Target = target;

		result = CheckCanUseSkill();
		if (result == GameEnum.SkillReturn.SR_OK)
		{
			IncantSkill();
		}
        
		return result;
	}

    /// <summary>
    /// FireDown
    /// </summary>
    /// <param name="pos"> drop point</param>
    /// <param name="rot"> in the direction of rotation</param>
    /// <returns></returns>
	public GameEnum.SkillReturn OnFireDown(Vector3 pos, Quaternion rot)
	{
		GameEnum.SkillReturn result = GameEnum.SkillReturn.SR_OK;
		switch (m_SkillTargetKind)
		{
			case StaticData.SkillTargetKind.STK_Target:
				break;
			case StaticData.SkillTargetKind.STK_Place:
				break;
			case StaticData.SkillTargetKind.STK_Rotation:
				break;
			default:
				break;

		}

		result = CheckCanUseSkill();
		if (result == GameEnum.SkillReturn.SR_OK)
		{
			IncantSkill();
		}
		return result;
	}

    /// <summary>
    /// Prompts the wrong can not use the skill
    /// </summary>
    /// <param name="ret"></param>
	public virtual void OnFireDownErr(GameEnum.SkillReturn ret)
	{
		//Display "error"
        try
        {
            switch (ret)
            {
                case GameEnum.SkillReturn.SR_Err:
                    break;
                case GameEnum.SkillReturn.SR_ErrCD:	
                    if (m_DefaultSkill)
                    {
						return;
                    }
					warGUIcentre.Instance.WarGUIUserHint(GUIhintType.Skill_notCD);
                    break;
                case GameEnum.SkillReturn.SR_ErrHP:
                    break;
                case GameEnum.SkillReturn.SR_ErrMP:
					warGUIcentre.Instance.WarGUIUserHint(GUIhintType.Skill_notEnergy);
                    break;
                case GameEnum.SkillReturn.SR_ErrThew:
					warGUIcentre.Instance.WarGUIUserHint(GUIhintType.Skill_NoThew);
                    break;
                case GameEnum.SkillReturn.SR_ErrIncanting:		
                    warGUIcentre.Instance.WarGUIUserHint(GUIhintType.Skill_Incanting);
                    break;
                case GameEnum.SkillReturn.SR_ErrDead:	// the dead or cannot move
                    break;
                case GameEnum.SkillReturn.SR_ErrIncantFailed:	// Prepare to start failure
                    break;
                default:
                    break;
            }
        }
        catch
        {
            Debug.Log("warGUIcentre is null!");
        }
	}

    /// <summary>
    /// Check Skills
    /// </summary>
    /// <returns></returns>
	public virtual GameEnum.SkillReturn CheckCanUseSkill()
	{
		if (!m_SkillIncant || !m_SkillDischarge)
		{
			return GameEnum.SkillReturn.SR_Err;
		}

		if (!m_SkillIncant.CanIncant() || !m_SkillDischarge.CanDischarge())
		{
			return GameEnum.SkillReturn.SR_ErrIncanting;
		}
		if (m_CDTimer.CheckCD(m_CDID))
		{
			return GameEnum.SkillReturn.SR_ErrCD;
		}
		// && binds before ||: a normal skill needs CanUseSkill, while the default skill needs
		// CanDoAttack instead.
		if (!m_DefaultSkill && !m_RoleAttribute.CanUseSkill()  
			|| m_DefaultSkill && !m_RoleAttribute.CanDoAttack())
		{
			return GameEnum.SkillReturn.SR_ErrDead;
		}
		if (m_RoleAttribute.MPCur < m_ExpendMP)
		{
			return GameEnum.SkillReturn.SR_ErrMP;
		}
		if (m_RoleAttribute.ThewCur < m_ExpendThew)
		{
			return GameEnum.SkillReturn.SR_ErrThew;
		}
		return GameEnum.SkillReturn.SR_OK;
	}

    /// <summary>
    /// Preparation acquisition time
    /// </summary>
    /// <returns></returns>
	public virtual float GetIncantTime()
	{
		return m_IncantTime;
	}

    /// <summary>
    /// Preparation launch
    /// </summary>
	protected virtual void IncantSkill()
	{
		if (m_IncantTime > 0)
		{
			if (ConfigSingle.stand_alone)
			{
				IncantTheSkill();
			}
			else
			{
				m_SkillControl.IncantSkill(this);
				//Plus gray
				m_SkillIncant.SetState(false);
			}
		}
		else
		{
			if (m_DownCreatePiece)
			{
				DischargeSkill();
			}				
		}
	}

    /// <summary>
    /// Skill consumption calculations
    /// </summary>
    /// <returns></returns>
	public virtual bool DoSkillExpend()
	{
		if(m_RoleAttribute.ThewCur<m_ExpendThew)
			return false;
		if(m_RoleAttribute.MPCur<m_ExpendMP)
			return false;
		m_RoleAttribute.MPCur -=m_ExpendMP;
		m_RoleAttribute.SkillExpendMP(m_RoleAttribute.MPCur);

		return true;
	}

	public void CheckUsePropReagent()
	{
	}

    /// <summary>
    /// consumes
    /// </summary>
    /// <returns></returns>
	public virtual bool OnUseSkillStart()
	{
		//Check CD
		if (!m_CDTimer.CheckCD(m_CDID))
		{
			if (ConfigSingle.stand_alone)
			{
                if (!DoSkillExpend())
                {
                    return false;
                }
			}
			//If the PVP mode Anger is to set rage what skill CD
            if (SpawnPlayerInGroup.Instance.GetGameMode() != GameValueDefine.PVP_MODE.ANGER)
            {
                SetTheCDTimer();
            }
			return true;
		}
		return false;
	}

    /// <summary>
    /// Using Skills
    /// </summary>
	public virtual void DischargeSkill()
	{
		if (ConfigSingle.stand_alone)
		{
			DischargeTheSkill();
		}
		else
		{
			if (m_DischargeTime > 0)
			{
				if (m_RoleAttribute.IsAccountSkillHit())
				{
					m_SkillDischarge.SetState(false);
					if (m_DischargePerTime > 0)
					{
						m_SkillControl.OnDischargeSkill(this);
					}
					else
					{
						m_SkillControl.DischargeSkill(this);
					}
				}
			}
			else
			{
				if (m_RoleAttribute.IsAccountSkillHit())
				{
					m_SkillControl.DischargeSkill(this);
				}
			}
		}
	}

    /// <summary>
    /// Create bursts of skills
    /// </summary>
	public virtual void CreateFirePiece(int objId)
	{
		Transform realsePoint;
		RoleInfo roleInfo = RoleInfo.GetRoleInfo(objId);
		Transform lookatTargetTransform = null;
		if (null != roleInfo)
		{
			RoleAttributeBase roleAttributeTarget = roleInfo.m_RoleAttribute;
			if (null != roleAttributeTarget)
			{
				if (null != roleAttributeTarget.m_LookAtXSystem)
				{
					lookatTargetTransform = roleAttributeTarget.m_LookAtXSystem.m_HitPosition.transform;
				}
				if (null != m_RoleAttribute
				    && null != m_RoleAttribute.m_LookAtXSystem)
				{
					m_RoleAttribute.m_LookAtXSystem.SetTarget(lookatTargetTransform);						
				}
			}
		} 

		switch (m_RealsePoint)
		{
			case StaticData.RealsePoint.ShootingPoint:
				// The bone is looked up once through CharacterEquipments; afterwards the cached
				// transform is reused.
				if(null == m_realsePointTransform && !string.IsNullOrEmpty(m_RealessPosBoneName)){
					CharacterEquipments ce = GetComponent<CharacterEquipments>();
					if(ce){
						m_realsePointTransform = ce.GetTransformByBoneName(m_RealessPosBoneName);
					}
				}
				if(m_realsePointTransform){
					realsePoint = m_realsePointTransform;
				}else{
					// Fallback chain: the shoot position of the GameObjectQuote look-at object,
					// else the role's own transform.
					if (GetComponent<GameObjectQuote>().LookAt)
					{
						realsePoint = GetComponent<GameObjectQuote>().LookAt.GetComponent<GetLookAtX>().m_ShootPosition.transform;
					}
					else
					{
						realsePoint = transform;
					}
				}
				break;
			case StaticData.RealsePoint.LocalZero:
				realsePoint = transform;
				break;
			default:
				realsePoint = transform;
				break;
        }
        OnCreateFirePiece(realsePoint.position, realsePoint.rotation, 0, objId);
	}

	/// <summary>
	/// Returns false when the hit kind or the caster forbids the hit. A low penetration roll with a
	/// positive second value counts as a hit without accounting. Robots are accounted only by their
	/// owning client; other roles only where IsAccountSkillHit is true, adding the caster to enemy
	/// monsters' threat lists.
	/// </summary>
	public virtual bool AccountSkillHit(RoleAttributeBase target,float pp, float ppo, float rp, float skillParam,int pieceId)
	{
		if(!CheckSkillHitKind(target))
		{
			return false;
		}

		if( !m_RoleAttribute.CanAttack() )
		{
			return false;
		}

        if (pp < 1 && ppo > 0)
        {
            return true;
        }
		if(m_RoleAttribute.m_ObjAttributeType==ObjAttributeType.OAT_Player && m_RoleAttribute.IsRobot())
		{
			if(m_RoleAttribute.RobotIsMine())
			{
				m_SkillControl.AccountSkillHit(this, target, pp, ppo, rp, skillParam, pieceId);
			}
		}
		else if(m_RoleAttribute.IsAccountSkillHit())
		{
			m_SkillControl.AccountSkillHit(this, target, pp, ppo, rp, skillParam, pieceId);
			if(m_RoleAttribute.m_ObjAttributeType != ObjAttributeType.OAT_Trap)
			{
				try
				{
					// Only enemies of another camp get the threat entry; traps never add one.
					if(target.m_Player.m_Camp != m_RoleAttribute.m_Player.m_Camp)
					{
						MonsterBrain[] arrAttr = target.GetComponents<MonsterBrain>();
						if(arrAttr!=null)
						{
							foreach(MonsterBrain mb in arrAttr)
							{
								if(mb != null && mb.enabled)
								{
									mb.SetTheThreatList(m_RoleAttribute);
								}
							}
						}
					}
				}
				catch(Exception e)
				{
					Debug.LogWarning("+++++++++++++"+e);
				}
				
			}
		}
		target.OnDoAccountSkillHit();

		return true;
	}

    /// <summary>
    /// Rejects a target that cannot be attacked (the caster itself is always allowed) or fails the
    /// hit kind. When ppo is 0 or less, pp is taken as 1 and the check passes; otherwise pp below 1
    /// fails. rp is clamped to 0..1 only in this local copy.
    /// </summary>
    protected bool IsCanAccountSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam)
    {

        if (target != m_RoleAttribute && !target.CanBeAttack())
        {
            return false;
        }
        if (!CheckSkillHitKind(target))
        {
            return false;
        }
        if (rp > 1f)
        {
            rp = 1f;
        }
        if (rp < 0)
        {
            rp = 0;
        }

        if (ppo <= 0)
        {
            pp = 1;
            ppo = 1;
        }

        if (pp < 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Skills hit, can not be cheered up rage bar is added after the skill to enhance melee attacks or skill, there was no hit, why add value?
    /// </summary>
    /// <param name="target"> subject</param>
    /// <param name="rp"> std Resistance coefficient (percentage reduction)</param>
    public virtual bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam,int pieceId)
	{
        if (!IsCanAccountSkillHit(target, pp, ppo, rp, skillParam))
        {
            return false;
        }

        DefaultSkillHurt(target, rp, skillParam);

		target.OnAccontSkillHit(this, pp, ppo, rp, skillParam);

		return true;
	}

	public virtual void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
	{
		target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
	}

	/// <summary>
	/// Skills to attack the body
	/// Will make special skill
	/// Mana injury was also a
	/// </summary>
	/// <param name="target"></param>
	protected void DefaultSkillHurt(RoleAttributeBase target, float rp, float skillParam)
	{
		float hurtP = 0;
		float hurtM = 0;

		float ArmorPenetration=m_RoleAttribute.m_ArmorPp;
		float ResistancePenetration=m_RoleAttribute.m_ResPp;

		if (m_SkillHurtP != 0)
		{
			hurtP = m_SkillHurtP * m_RoleAttribute.m_PD * (1 - target.m_Armor*(1-ArmorPenetration));
		}
		if (m_SkillHurtM != 0)
		{
			hurtM = m_SkillHurtM * m_RoleAttribute.m_MD * (1 - target.m_Res*(1-ResistancePenetration));
		}

		hurtP += hurtM;

        if (hurtP != 0)
        {
			// hurtM is reused for the critical result; any difference from the input marks the hit
			// as critical.
			hurtM=SkillCriticalHitHurt(hurtP,target.m_CriPp);
			bool isCrit = hurtP!=hurtM;
			if(m_IsUseStuff){
				hurtM=hurtM*(1+m_StuffUp);
			}

            hurtM = (hurtM) * (1 - rp) * skillParam;

			float finalhurt=hurtM*(1+m_RoleAttribute.m_DamagePer)+m_RoleAttribute.m_Damage;

			OnSkillHurt(target, finalhurt, m_RoleAttribute, StaticData.SkillHitAttribute.SHA_Nature, 
			            true, isCrit);
        }
	}

	/// <summary>
	/// Same as DefaultSkillHurt but without the skill multipliers, rp and skillParam.
	/// </summary>
	private void MonsterSkillHurt(RoleAttributeBase target)
	{
		float hurtP = 0;
		float hurtM = 0;
		
		hurtP = m_RoleAttribute.m_PD * (1 - target.m_Armor *(1- m_RoleAttribute.m_ArmorPp));
		hurtM = m_RoleAttribute.m_MD * (1 - target.m_Res * (1- m_RoleAttribute.m_ResPp));
		
		hurtP += hurtM;
		
		if (hurtP != 0)
		{
			hurtM=SkillCriticalHitHurt(hurtP,target.m_CriPp);
			bool isCrit = hurtP!=hurtM;

			if(m_IsUseStuff){
				hurtM=hurtM*(1+m_StuffUp);
			}
			
			float finalhurt = (hurtM)*(1+m_RoleAttribute.m_DamagePer)+m_RoleAttribute.m_Damage;
			OnSkillHurt(target, finalhurt, m_RoleAttribute, StaticData.SkillHitAttribute.SHA_Nature, 
			            true, isCrit);
		}
	}

	public virtual void DoMoveRelativePos(RoleAttributeBase rolet){
	}
	
	/// <summary>
	/// Applies the hit through AccountSkillHit with m_PenetrationP as both penetration values, rp
	/// 1, param 1 and piece id 0.
	/// </summary>
	public virtual void DoSkillEffect(RoleAttributeBase role)
	{
        if (role)
        {
            AccountSkillHit(role, m_PenetrationP, m_PenetrationP, 1f, 1f, 0);
        }
	}

	/// <summary>
	/// Spawns the sub-piece that the live piece's SpawnSubFirePiece provides and initializes it
	/// with this skill and the given piece id; nothing happens without a live piece.
	/// </summary>
	public virtual void OnCreateSubFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
	{
		if(m_FirePieceIns)
		{
			SpawnSubFirePiece spawn = m_FirePieceIns.GetComponent<SpawnSubFirePiece>();
			if(spawn)
			{
				FirePiece fPiece = spawn.GetFirePieceEgg();
				if(fPiece)
				{
					GameObject objFirepiece = Spawner_c.Spawn(fPiece.gameObject , pos, rot);
					FirePiece fp = objFirepiece.GetComponent<FirePiece>();
					fp.m_FollowEffectTransform = m_FirePieceTransform;
					fp.Init(m_RoleAttribute, this, fp.transform, pieceID);
				}
			}
		}
	}

	/// <summary>
	/// Animation and sound skills to amass
	/// </summary>
	/// <param name="targetRoleID"> target</param>
	public void DoCreateFirePieceAni(int targetRoleID)
	{
        if (targetRoleID>=0 && RoleInfo.GetRoleInfo(targetRoleID) != null)
		{
			RoleAttributeBase roleAttribute = RoleInfo.GetRoleInfo(targetRoleID).m_RoleAttribute;
			m_Target = roleAttribute;
        }

        if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }


		if (m_DischargeTime > 0)
		{
			if(m_CharacterAnimation)
				m_CharacterAnimation.PlaySkillAniStart(m_DischargeAni, 1f);
			m_SkillAniPlayed=m_DischargeAni;
		}

		if (m_DischargeEffect)
		{
			if(m_DischargeEffectPoint){
				GameObject ef = Spawner_c.Spawn(m_DischargeEffect, m_DischargeEffectPoint.transform.position, m_DischargeEffectPoint.transform.rotation);
				ef.transform.parent=m_DischargeEffectPoint.transform;
			}else{
				Spawner_c.Spawn(m_DischargeEffect, transform.position, transform.rotation);
			}
		}

		// Skill Sound
		if (null!=m_DischargeAudio && m_DischargeAudio.Length>0)
		{
			foreach(AudioClip dis in m_DischargeAudio){
				m_AudioSource.PlayOneShot(dis);
			}
		}
		else if(m_SoundControl)
			m_SoundControl.PlaySound(this.ToString()+"_discharge");

	}

    /// <summary>
    /// Create bursts of skill
    /// </summary>
    /// <param name="pos"> Release bursts of skill points</param>
    /// <param name="rot"> Release bursts of skill direction</param>
    /// <param name="targetRoleID"> goal</param>
	public virtual void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
	{
        m_SkillIncant.SetState(true);
        OnUseSkillStart();
		
		CreateFirePieceAni(targetRoleID);
		m_RoleAttribute.EnableFighting();

		// Zero-duration discharges finish at once unless the skill is held or tracking; timed ones
		// start the loop, and without a piece interval schedule their finish.
		if (m_DischargeTime <= 0)
		{
			if (m_DownCreatePiece && !m_UpDestroyPiece && !m_FollowPieceSkill)
            {
				OnDischargeOk();
            }
		}
		else
		{
			OnDischargeStart(m_DischargeTime);
			if (m_DischargePerTime <= 0)
			{
				InvokeDischargeOK();
			}
		}

        if (null != m_FirePiece)
        {
        	GameObject objFirepiece = Spawner_c.Spawn(m_FirePiece.gameObject , pos, rot);
            // A new piece tells the previous instance that a follow-up was spawned before it
            // replaces it.
            if (m_FirePieceIns && m_FirePieceIns != objFirepiece.GetComponent<FirePiece>())
			{
            	m_FirePieceIns.OnCreateNextPiece();
            }

			m_FirePieceIns = objFirepiece.GetComponent<FirePiece>();

			if(m_FirePieceTransform.Length > 0)
				m_FirePieceIns.m_FollowEffectTransform = m_FirePieceTransform;

			if (!m_RoleAttribute)
			{
				m_RoleAttribute = GetComponent<RoleAttributeBase>();
				if (!m_RoleAttribute)
				{
					Debug.LogError("There is no RoleAttribute component!");
				}
			}
			// Default aim is the caster's look-at target position, falling back to the caster's
			// transform.
			Transform targetTransform = m_RoleAttribute.transform;
			if (m_RoleAttribute.m_LookAtXSystem)
			{
				targetTransform = m_RoleAttribute.m_LookAtXSystem.m_TargetPosition.transform;
			}

            switch (m_SkillTargetKind)
            {
				case StaticData.SkillTargetKind.STK_Null:
					m_FirePieceIns.Init(m_RoleAttribute, this, m_FirePieceIns.transform, pieceID);
					break;
				case StaticData.SkillTargetKind.STK_Target:
                    if (targetRoleID >= 0)
                    {
                        // Aims at the target's hit position; requires the id to resolve to a role
                        // with a look-at system.
                        targetTransform = RoleInfo.GetRoleInfo(targetRoleID).m_RoleAttribute.m_LookAtXSystem.m_HitPosition.transform;
                    }
                    m_FirePieceIns.Init(m_RoleAttribute, this, targetTransform, pieceID);
                    break;
                case StaticData.SkillTargetKind.STK_Rotation:
				case StaticData.SkillTargetKind.STK_Place:
                default:
                    m_FirePieceIns.Init(m_RoleAttribute, this, targetTransform, pieceID);
                    break;
            }
        }else if( ( (int)m_SkillHitKind & 1 ) >0) {
			DoSkillEffect(m_RoleAttribute);
		}
		else
        {
            RoleInfo roleInfo = RoleInfo.GetRoleInfo(targetRoleID);
            if (roleInfo!=null && roleInfo.m_RoleAttribute)
            {
                DoSkillEffect(roleInfo.m_RoleAttribute);
            }
        }
	}
	
    /// <summary>
    /// Animation and sound control
    /// </summary>
    /// <param name="targetRoleID">target ID</param>
	public void CreateFirePieceAni(int targetRoleID)
	{
      if (targetRoleID >= 0 && RoleInfo.GetRoleInfo(targetRoleID) != null)
		{
			RoleAttributeBase roleAttribute = RoleInfo.GetRoleInfo(targetRoleID).m_RoleAttribute;
			m_Target = roleAttribute;
        }
		Spawner_c.Destroy(ref m_IncantEffectIns);
        
        if (m_CharacterAnimation == null)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }

		if (m_DischargeTime == 0)
		{
		    if (m_DischargeAni != Actions.nul)
			{
				if (m_CharacterAnimation)
                {
					m_CharacterAnimation.SkillAnimationPlay(m_DischargeAni);
                }
				m_SkillAniPlayed=m_DischargeAni;
			}
			else
			{
				if (m_CharacterAnimation)
                {
                    m_CharacterAnimation.PlaySkillAniStart(Actions.end, 1f);
                }

				m_SkillAniPlayed=Actions.end;
			}
			if(m_DischargeEffect)
			{
				if(m_DischargeEffectPoint){
					GameObject ef = Spawner_c.Spawn(m_DischargeEffect, m_DischargeEffectPoint.transform.position, m_DischargeEffectPoint.transform.rotation);
					ef.transform.parent=m_DischargeEffectPoint.transform;
				}else{
					Spawner_c.Spawn(m_DischargeEffect, transform.position, transform.rotation);
				}
			}
			// skill sound
			if (null!=m_DischargeAudio && m_DischargeAudio.Length>0)
			{
				foreach(AudioClip dis in m_DischargeAudio){
					m_AudioSource.PlayOneShot(dis);
				}
			}
			else if(m_SoundControl)
				m_SoundControl.PlaySound(this.ToString()+"_discharge");
		}
		else
		{
			if (m_DischargeAni != Actions.nul)
			{
				if (m_CharacterAnimation)
                {
                    m_CharacterAnimation.PlaySkillAniStart(m_DischargeAni, m_DischargePerTime);
                }
				m_SkillAniPlayed=m_DischargeAni;
			}
			else
			{
				if (m_CharacterAnimation)
                {
                    m_CharacterAnimation.PlaySkillAniStart(Actions.end, 1f);
                }

				m_SkillAniPlayed=Actions.end;
			}
			
			if (m_DischargeEffect)
			{
				if(m_DischargeEffectPoint){
					GameObject ef = Spawner_c.Spawn(m_DischargeEffect, m_DischargeEffectPoint.transform.position, m_DischargeEffectPoint.transform.rotation);
					ef.transform.parent=m_DischargeEffectPoint.transform;
				}else{
					Spawner_c.Spawn(m_DischargeEffect, transform.position, transform.rotation);
				}
			}
			// skill sound
			if (null!=m_DischargeAudio && m_DischargeAudio.Length>0)
			{
				foreach(AudioClip dis in m_DischargeAudio){
					m_AudioSource.PlayOneShot(dis);
				}
			}
			else if(m_SoundControl)
				m_SoundControl.PlaySound(this.ToString()+"_discharge");
		}

	}
	
	/// <summary>
	/// Starts the cooldown only when there is a positive cooldown, none is running yet, and the
	/// role accounts hits and is active; ShowCDTime is called every 0.1 s.
	/// </summary>
	public virtual void SetTheCDTimer()
	{
		if (!m_CDTimer)
		{
			m_CDTimer = GetComponent<CDTimer>();
		}
		if (!m_CDTimer || GetCDTime() <= 0)
		{
			return;
		}
		if (m_CDTimer.CheckCD(m_CDID))
		{
			// Already cooling down, keep the running CD.
			return;
		}
		if (m_RoleAttribute && m_RoleAttribute.IsAccountSkillHit() && m_RoleAttribute.gameObject.activeSelf)
		{
			m_CDTimer.SetCDTimer(m_CDID, GetCDTime(), 0.1f, new CDClockEvent(ShowCDTime));
		}
	}

    /// <summary>
    /// Cold display set CD
    /// </summary>
    /// <param name="time"></param>
	protected virtual void ShowCDTime(float time)
	{
		if (m_ShortCutNum > 0 && GetCDTime() > 0 && m_RoleAttribute.IsMine() && warGUISkillIcon.Instance)
		{
            warGUISkillIcon.Instance.SkillCool(m_ShortCutNum, time / GetCDTime(), time);
		}
	}

	/// <summary>
	/// Closes a cast: frees incanting and discharging, resets the piece counter, follow list and
	/// target, notifies and drops the live piece (exploding it for held skills) and reports to the
	/// skill control.
	/// </summary>
	public virtual void OnUseSkillEnd()
	{
		m_SkillIncant.SetState(true);
        m_SkillDischarge.SetState(true);
		pieceId=0; 
		m_FollowRole.Clear();

		m_Target = null;
		if (m_FirePieceIns)
		{
			m_FirePieceIns.OnUseSkillEnd();
		}
		if (m_UpDestroyPiece && m_FirePieceIns)
		{
			m_FirePieceIns.ExplosionPiece();
		}
        if (m_FirePieceIns)
        {
            m_FirePieceIns = null;
        }
		if (m_SkillControl)
		{
			m_SkillControl.OnRoleUseSkillEnd(this);
		}
	}

    /// <summary>
    /// Skill lifting Press
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="rot"></param>
	public void OnFireUp(Vector3 pos, Quaternion rot)
	{
		if (m_UpDestroyPiece)
		{
			if (m_FirePieceIns)
			{
				m_FirePieceIns.OnFireUp(pos, rot);
			}
			OnUseSkillEnd();
		}
	}

    /// <summary>
    /// And for network games
    /// </summary>
	public virtual void FireUp()
	{
        if(!m_DownCreatePiece)
        {
            DischargeSkill();
        }
		if (m_UpDestroyPiece)
		{
			if (ConfigSingle.stand_alone)
			{
				OnDischargeOk();
			}
			else
			{
				m_SkillControl.FireUp(this);
			}
		}
	}

    /// <summary>
    /// Test output
    /// </summary>
	public virtual void PrintMe()
	{
	}

    /// <summary>
    /// Callback method to obtain optical pen point
    /// </summary>
    /// <param name="root"> Character object root object</param>
	public void GetEffectPointTransform(Transform root){
		int index=0;
		foreach(string name in m_FirePieceTransformName){
			foreach(Transform tran in root.GetComponentsInChildren<Transform>()){
				if(tran.name == name){
					m_FirePieceTransform[index] = tran;
					break;
				}
			}
			index++;
		}
		if(m_IncantEffectPointName!=null)
		foreach(Transform tran in root.GetComponentsInChildren<Transform>()){
			if(tran.name == m_IncantEffectPointName){
				m_IncantEffectPoint = tran.gameObject;
				break;
			}
		}
		if(m_DischargeEffectPointName!=null)
		foreach(Transform tran in root.GetComponentsInChildren<Transform>()){
			if(tran.name == m_DischargeEffectPointName){
				m_DischargeEffectPoint = tran.gameObject;
				break;
			}
		}
		if(m_DischargeLoopEffectPointName!=null)
		foreach(Transform tran in root.GetComponentsInChildren<Transform>()){
			if(tran.name == m_DischargeLoopEffectPointName){
				m_DischargeLoopEffectPoint = tran.gameObject;
				break;
			}
		}
	}

    /// <summary>
    /// Skill Strike round
    /// </summary>
    /// <param name="hurt"></param>
    /// <param name="ten"></param>
    /// <returns></returns>
	public float SkillCriticalHitHurt(float hurt ,float ten)
	{
		float j = UnityEngine.Random.Range(1f, 100f);
        if (m_RoleAttribute.m_CriRate > 0)
        {
			if (j <= m_RoleAttribute.m_CriRate*(1-ten))
				{
					return  hurt*(1f+ m_RoleAttribute.m_CriHurt);
				}
				else
				{
					return hurt;
				}
        }
        else
        {
            return hurt;
        }
	}

	/// <summary>
	/// Rolls 0..1 directly against CriRate, so CriRate is on a 0..1 scale in this overload.
	/// </summary>
	public float SkillCriticalHitHurt(float hurt )
	{
		float j = UnityEngine.Random.Range(0f, 1f);
		if (m_RoleAttribute.m_CriRate > 0)
		{
			if (j <= m_RoleAttribute.m_CriRate)
			{
				return  hurt*(1f+ m_RoleAttribute.m_CriHurt);
			}
			else
			{
				return hurt;
			}
		}
		else
		{
			return hurt;
		}
	}

	public void ExplosionPiece()
	{
		if (m_FirePieceIns)
		{
			m_FirePieceIns.ExplosionPiece();
		}
	}

	/// <summary>
	/// Forwards the hit effect to the live piece; without one, spawns a fresh instance of the
	/// prefab at the origin and keeps it as the live piece.
	/// </summary>
	public void PieceHitEffect(int pieceId, int objIid)
	{
		if (m_FirePieceIns)
		{
			m_FirePieceIns.PieceHitEffect(pieceId, objIid);
		}else if( m_FirePiece != null){
			GameObject firePieceGameObject = Spawner_c.Spawn(m_FirePiece.gameObject, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            if (m_FirePieceIns && m_FirePieceIns != firePieceGameObject.GetComponent<FirePiece>())
			{
            	m_FirePieceIns.OnCreateNextPiece();
            }
			
			m_FirePieceIns = firePieceGameObject.GetComponent<FirePiece>();
			if(m_FirePieceTransform.Length > 0)
				m_FirePieceIns.m_FollowEffectTransform = m_FirePieceTransform;
		}
	}

	/// <summary>
	/// Falls back to the skill control's current target and uses -1 as the id when there is none.
	/// Each call advances the piece counter; stand-alone ends the cast when the counter reaches
	/// m_PieceCnt + 5 and otherwise creates the next piece locally.
	/// </summary>
	public void DischargeSkillTarget(RoleAttributeBase role, Vector3 point)
	{
		int targetRoleID = -1;
		if (null == role)
		{
			role = m_SkillControl.GetCurTarget();
		}
		if (null != role)
		{
			targetRoleID = role.m_Player.objid;
		}
		
		StartSkillMark=true;
		pieceId++;
		if (ConfigSingle.stand_alone)
		{
			if (pieceId == m_PieceCnt+5)
			{
				OnUseSkillEnd();
			}
			else
			{
				OnCreateFirePiece(point, transform.rotation, pieceId, targetRoleID);
			}
			
		}
		else if(m_FollowRole.Count>0)
		{
			RoleAttributeBase roleAttribut =m_FollowRole[0] as RoleAttributeBase;
			if(m_FirePieceIns)
				m_FirePieceIns.GetRoleAttribute(roleAttribut,roleAttribut.m_LookAtXSystem.m_HitPosition.transform.position);
			else
				OnCreateFirePiece(point, transform.rotation, pieceId, roleAttribut.m_Player.objid);
		}
		else
		{
			m_SkillControl.DischargeSkill2(this, role, point,pieceId);
		}
		
	}
	
	/// <summary>
	/// Requires at least one follow role; element 0 is used as the source for the next follow
	/// target.
	/// </summary>
	public void CheckDischargeSkill()
	{
		RoleAttributeBase role=m_FollowRole[0] as RoleAttributeBase;
		GetRoleAttribute(role);
	}
	
	/// <summary>
	/// Traceable skills
	/// </summary>
	/// <param name="role"></param>
	public void GetRoleAttribute(RoleAttributeBase role)
	{
		playerList.Clear();
		foreach(PlayerInfo playerInfo in SpawnPlayerInGroup.Instance.m_PlayerInfo.Values)
		{
			if(Vector3.Distance(role.transform.localPosition,playerInfo.m_RoleAttribute.transform.localPosition)<=30f
			   && playerInfo.m_RoleAttribute.CanBeAttack() && playerInfo!=role.m_Player
				&& CheckSkillHitKind(playerInfo.m_RoleAttribute)
			   	&& m_FollowRole.Count>0 && !playerList.Contains(playerInfo))
			{
				playerList.Add(playerInfo);
			}
		} 
		if(playerList.Count>0)
		{
			int index=UnityEngine.Random.Range(0,playerList.Count);
			PlayerInfo player=playerList[index]as PlayerInfo;
			DischargeFollowSkill(player.m_RoleAttribute,role.m_LookAtXSystem.m_HitPosition.transform.position, 1);
		}
		else
		{
			m_SkillControl.SendFollowSkillEnd((int)RSID);
			OnDischargeOk();
		}
		
	}
	
	/// <summary>
	/// Sends the follow discharge through the skill control with the given piece id.
	/// </summary>
	public void DischargeFollowSkill(RoleAttributeBase role, Vector3 point,int pieceId)
	{
		m_SkillControl.DischargeSkill2(this, role, point,pieceId);
	}
}
