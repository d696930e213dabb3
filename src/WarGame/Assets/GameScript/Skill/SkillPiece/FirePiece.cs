/*
 * Moves and resolves a skill projectile. Awake snapshots the inspector values into the o_ fields,
 * and every OnEnable runs Reset to copy them back and clear the state of the last flight. Init
 * binds the piece to its owner role and skill. If m_TimeMax is positive, the piece parents itself
 * to a release point and gathers charge time until OnFireUp or OnStoreUpShootPiece calls
 * ShootPiece; otherwise it shoots at once. ShootPiece schedules the lifetime and damage timers
 * with Invoke and then sets m_InitOk, which lets trigger contacts land hits through
 * AccountSkillHit. Running out of penetration, or the lifetime timer firing, leads to Explorsion,
 * which deals area damage in CheckTirggerPlayer and destroys the piece.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FirePiece : MonoBehaviour
{
    // 炮弹轨迹脚本
    ////----外部变脸

    public float m_PieceSpd = 5;
    /// <summary>
    /// Maximum travel distance. Init replaces it with the skill's m_Distance when that is positive.
    /// It sets the lifetime in StartPieceTimeCheck: with the defaults, 50 / speed 5 gives 10
    /// seconds. EplorsionHurt also clamps the blast position to this distance from m_StartPos.
    /// </summary>
    public float m_PieceMaxLong = 50;
    /// <summary>
    /// When positive, this is the lifetime in seconds and takes priority over the distance / speed
    /// lifetime in StartPieceTimeCheck.
    /// </summary>
    protected float m_PieceAliveTime = 0;

    /// <summary>
    /// When positive, ExplorsionHurt fires every this many seconds. Such timed pieces also skip
    /// direct trigger hits and the final hurt inside Explorsion.
    /// </summary>
    public float m_PieceEffectTime = 0;
    /// <summary>
    /// Used only when m_PieceEffectTime is not positive: each entry schedules one ExplorsionHurt
    /// after that many seconds. A non-empty array also marks the piece as timed, in the same way as
    /// m_PieceEffectTime.
    /// </summary>
    public float[] m_PieceEffectTimeArr;
    /// <summary>
    /// Radius of the area damage. Init adds the skill's m_Range to it. Zero or less turns off area
    /// damage: the Vector3 overload of CheckTirggerPlayer then does nothing, and the Transform
    /// overload hits only the object at the blast transform.
    /// </summary>
    public float m_EffectRange = 5;
    /// <summary>
    /// Subtracted from the target distance in the falloff factor passed to AccountSkillHit, except
    /// in the penetration branch of the Transform overload.
    /// </summary>
    public float m_EffectRangeAttenuationMin = 2;
    /// <summary>
    /// Passed unchanged to every AccountSkillHit call this piece makes.
    /// </summary>
    public float m_UpgradeForSkillParam = 1;
    public float m_RangeAttenuation = 1;
    /// <summary>
    /// Remaining penetration. Each landed hit replaces it with the value AccountSkillHit returns,
    /// and once it is zero or below, the piece explodes at the contact point.
    /// </summary>
    public float m_PenetrationP = 100;
    /// <summary>
    /// Penetration at the start of the flight, copied in Reset and Init. While it is positive, hits
    /// are allowed to lower m_PenetrationP; while it is zero or more, running out of penetration
    /// makes the piece explode.
    /// </summary>
    protected float m_PenetrationPOld = 100;

    /// <summary>
    /// When true, direct hits skip objects whose ObjAttribute type is OAT_Terrain.
    /// </summary>
    public bool m_IsIgnoreTerrain = false;
    /// <summary>
    /// Allows this piece to add to its owner's hit combo. A target must also have its own
    /// m_EnableHitCombol set for the hit to count.
    /// </summary>
    public bool m_EnableHitCombol = true;

    /// <summary>
    /// Set after Explorsion has applied its final hurt. From then on, trigger handling and
    /// EplorsionHurt return early.
    /// </summary>
    protected bool m_Exploded = false;
    /// <summary>
    /// Hits landed by this piece. The first hit calls AddHitCombol on the skill's role. If the
    /// count is still zero when the piece explodes, BreakHitCombol is called instead.
    /// </summary>
    protected int m_HitCombol = 0;

    /// <summary>
    /// Position recorded in Init; the origin for the distance clamp in EplorsionHurt.
    /// </summary>
    protected Vector3 m_StartPos = Vector3.zero;
    protected Quaternion m_StartRot = Quaternion.identity;
    protected Transform m_TargetTransform = null;
    /// <summary>
    /// Passed to AccountSkillHit with every hit.
    /// </summary>
    public int m_PieceID = 0;

    /// <summary>
    /// Animation played on the skill's character while the piece charges; ShootPiece stops it.
    /// </summary>
    public Actions m_StoreUpAni = Actions.nul;
    /// <summary>
    /// When false, EplorsionHurt returns at once, so timers and explosions deal no area damage.
    /// </summary>
    public bool m_IsExplosionHurt = true;
    public GameObject m_SourceEffect;
    public GameObject m_StoreUpEffect;
    public GameObject[] m_FollowEffect;
    /// <summary>
    /// Optional anchor for each entry of m_FollowEffect at the same index; a missing anchor makes
    /// that effect follow the piece itself.
    /// </summary>
    public Transform[] m_FollowEffectTransform;
    public GameObject m_CollisionEffect;
    public GameObject m_ExplosionEffect;
    public GameObject m_ExplosionCollisionEffect;

    protected GameObject m_SourceEffectIns;
    protected GameObject m_StoreUpEffectIns;
    /// <summary>
    /// Follow effect instances spawned in OnInitOk; Explorsion destroys them and empties the list.
    /// </summary>
    protected ArrayList m_FollowEffectIns = new ArrayList();
    protected GameObject m_CollisionEffectIns;
    protected GameObject m_ExplosionEffectIns;
    protected GameObject m_ExplosionCollisionEffectIns;

    /// <summary>
    /// Positive values give the piece a charge phase, and zero shoots it straight from Init. A
    /// negative value makes OnFireUp and OnFireUpDestroyPiece explode the piece at once when its
    /// range or speed is not positive.
    /// </summary>
    public float m_TimeMax = 0; // 蓄力最大时间
    /// <summary>
    /// Accumulated by StoreUpTime and clamped to m_TimeMax.
    /// </summary>
    public float m_Time = 0; // 蓄力时间

    /// <summary>
    /// Owning role, set in Init. While it is null, OnTriggerEnter, DoTriggerHit and
    /// CheckTirggerPlayer destroy the piece instead of doing their work.
    /// </summary>
    protected RoleAttributeBase m_Player = null;
    public RS_SkillBase m_Skill = null;//引发技能计算 神装暴击率 数值等等;

    protected Vector3 m_LatePosition = Vector3.zero;

    /// <summary>
    /// Colliders currently overlapping the piece that are CharacterControllers, plus any colliders
    /// added by IsAcount or IsAcountAround. DoTriggerHit walks this list once the piece is shot.
    /// </summary>
    protected ArrayList m_ColliderList = new ArrayList();
    protected ArrayList m_ColliderListNow = new ArrayList();

    protected bool m_UseSkillEnd = false;//技能释放完毕;
    /// <summary>
    /// Stays false until ShootPiece reaches OnInitOk. Until then, OnTriggerEnter only records
    /// colliders and applies no hits.
    /// </summary>
    protected bool m_InitOk = false;

    /// <summary>
    /// The o_ fields hold the values captured in Awake. Reset copies the ones it lists back onto
    /// the m_ fields each time the component is enabled.
    /// </summary>
    private float o_PieceSpd = 5;
    private float o_PieceMaxLong = 50;
    private float o_PieceAliveTime = 0;
    private float o_PieceEffectTime = 0;
    private float[] o_PieceEffectTimeArr;
    private float o_EffectRange = 5;
    private float o_UpgradeForSkillParam = 1;
    private float o_RangeAttenuation = 1;
    private float o_PenetrationP = 100;
    private float o_PenetrationPOld = 100;
    private bool o_IsIgnoreTerrain = false;
    private bool o_EnableHitCombol = true;
    private bool o_Exploded = false;
    private int o_HitCombol = 0;
    private Vector3 o_StartPos = Vector3.zero;
    private Quaternion o_StartRot;
    private Transform o_TargetTransform = null;
    private Actions o_StoreUpAni = Actions.nul;
    private GameObject o_SourceEffect;
    private GameObject o_StoreUpEffect;
    private GameObject o_CollisionEffect;
    private GameObject o_ExplosionEffect;
    private GameObject o_ExplosionCollisionEffect;
    private GameObject o_SourceEffectIns;
    private GameObject o_StoreUpEffectIns;
    private GameObject o_CollisionEffectIns;
    private GameObject o_ExplosionEffectIns;
    private GameObject o_ExplosionCollisionEffectIns;
    private float o_TimeMax = 0; // 蓄力最大时间
    private float o_Time = 0; // 蓄力时间
    /// <summary>
    /// Layer at Awake; Reset puts the GameObject back on it.
    /// </summary>
    private LayerMask o_PieceLayer;
    private RoleAttributeBase o_Player = null;
    private RS_SkillBase o_Skill = null;//引发技能计算 神装暴击率 数值等等;
    private ArrayList o_FollowEffectIns = new ArrayList();
    private Vector3 o_LatePosition = Vector3.zero;
    private ArrayList o_ColliderList = new ArrayList();
    private ArrayList o_ColliderListNow = new ArrayList();
    /// <summary>
    /// Found on the first sound call through GetComponentInChildren. If no child has one, the
    /// lookup repeats on every later call.
    /// </summary>
    private PieceSoundControl _pieceSound;

    /// <summary>
    /// One counter shared by every piece, advanced by GetPieceID.
    /// </summary>
    public static int m_PieceIDStatic = 0;

    /// <summary>
    /// Like the other OnPiece* sound helpers, this forwards the event to the cached
    /// PieceSoundControl and does nothing when no child has one.
    /// </summary>
    protected void OnPieceHit()
    {
        if (_pieceSound == null)
        {
            _pieceSound = GetComponentInChildren<PieceSoundControl>();
            if (_pieceSound != null)
            {
                _pieceSound.OnPieceHit();
            }
        }
        else
        {
            _pieceSound.OnPieceHit();
        }
    }

    protected void OnPieceFollow()
    {
        if (_pieceSound == null)
        {
            _pieceSound = GetComponentInChildren<PieceSoundControl>();
            if (_pieceSound != null)
            {
                _pieceSound.OnPieceFollow();
            }
        }
        else
        {
            _pieceSound.OnPieceFollow();
        }
    }

    protected void OnPieceExplosion()
    {
        if (_pieceSound == null)
        {
            _pieceSound = GetComponentInChildren<PieceSoundControl>();
            if (_pieceSound != null)
            {
                _pieceSound.OnPieceExplosion();
            }
        }
        else
        {
            _pieceSound.OnPieceExplosion();
        }
    }

    protected void OnPieceExplosionHit()
    {
        if (_pieceSound == null)
        {
            _pieceSound = GetComponentInChildren<PieceSoundControl>();
            if (_pieceSound != null)
            {
                _pieceSound.OnPieceExplosionHit();
            }
        }
        else
        {
            _pieceSound.OnPieceExplosionHit();
        }
    }


    protected void OnPieceStoreUp()
    {
        if (_pieceSound == null)
        {
            _pieceSound = GetComponentInChildren<PieceSoundControl>();
            if (_pieceSound != null)
            {
                _pieceSound.OnPieceStoreUp();
            }
        }
        else
        {
            _pieceSound.OnPieceStoreUp();
        }
    }

    protected void OnPieceStart()
    {
        if (_pieceSound == null)
        {
            _pieceSound = GetComponentInChildren<PieceSoundControl>();
            if (_pieceSound != null)
            {
                _pieceSound.OnPieceStart();
            }
        }
        else
        {
            if (_pieceSound != null)
            {
                _pieceSound.OnPieceStart();
            }
        }
    }

    /// <summary>
    /// Unity runs Awake before the first OnEnable, so the snapshot exists before Reset copies it
    /// back. Without this order, Reset would overwrite the inspector values with the o_ defaults.
    /// </summary>
    protected virtual void Awake()
    {
        o_PieceSpd = m_PieceSpd;
        o_PieceMaxLong = m_PieceMaxLong;
        o_PieceAliveTime = m_PieceAliveTime;
        o_PieceEffectTime = m_PieceEffectTime;
        o_PieceEffectTimeArr = m_PieceEffectTimeArr;
        o_EffectRange = m_EffectRange;
        o_UpgradeForSkillParam = m_UpgradeForSkillParam;
        o_RangeAttenuation = m_RangeAttenuation;
        o_PenetrationP = m_PenetrationP;
        o_IsIgnoreTerrain = m_IsIgnoreTerrain;
        o_EnableHitCombol = m_EnableHitCombol;
        o_SourceEffect = m_SourceEffect;
        o_StoreUpAni = m_StoreUpAni;
        o_StoreUpEffect = m_StoreUpEffect;
        o_CollisionEffect = m_CollisionEffect;
        o_ExplosionEffect = m_ExplosionEffect;
        o_ExplosionCollisionEffect = m_ExplosionCollisionEffect;
        o_TimeMax = m_TimeMax;
        o_Time = m_Time;
        o_PieceLayer = gameObject.layer;
    }

    /// <summary>
    /// Runs on every enable, so a piece that is enabled again starts from its configured values and
    /// not from its last flight.
    /// </summary>
    void OnEnable()
    {
        //初始化
        Reset();
    }

    /// <summary>
    /// Destroys the effect instances held in the single-instance fields. Follow effects are removed
    /// in Explorsion instead.
    /// </summary>
    void OnDisable()
    {
        ClearSpawns();
    }

    protected virtual void ClearSpawns()
    {
        Spawner_c.Destroy(ref m_SourceEffectIns);
        Spawner_c.Destroy(ref m_StoreUpEffectIns);
        Spawner_c.Destroy(ref m_CollisionEffectIns);
        Spawner_c.Destroy(ref m_ExplosionEffectIns);
        Spawner_c.Destroy(ref m_ExplosionCollisionEffectIns);
    }

    /// <summary>
    /// Restores the configuration from the o_ snapshot, clears all per-flight state, re-enables the
    /// component and restores the layer.
    /// </summary>
    protected virtual void Reset()
    {
        //初始化
        m_PieceSpd = o_PieceSpd;
        m_PieceMaxLong = o_PieceMaxLong;
        m_PieceAliveTime = o_PieceAliveTime;
        m_PieceEffectTime = o_PieceEffectTime;
        m_EffectRange = o_EffectRange;
        m_UpgradeForSkillParam = o_UpgradeForSkillParam;
        m_RangeAttenuation = o_RangeAttenuation;
        m_PenetrationP = o_PenetrationP;
        m_IsIgnoreTerrain = o_IsIgnoreTerrain;
        m_EnableHitCombol = o_EnableHitCombol;

        m_SourceEffect = o_SourceEffect;
        m_StoreUpAni = o_StoreUpAni;
        m_StoreUpEffect = o_StoreUpEffect;
        m_CollisionEffect = o_CollisionEffect;
        m_ExplosionEffect = o_ExplosionEffect;
        m_ExplosionCollisionEffect = o_ExplosionCollisionEffect;
        m_TimeMax = o_TimeMax;
        m_Time = o_Time;

        // Taken after m_PenetrationP is restored, so both start from the same configured value.
        m_PenetrationPOld = m_PenetrationP;
        m_Exploded = false;
        m_InitOk = false;
        m_HitCombol = 0;
        m_StartPos = Vector3.zero;
        m_StartRot = Quaternion.identity;
        m_TargetTransform = null;
        m_SourceEffectIns = null;
        m_StoreUpEffectIns = null;
        m_CollisionEffectIns = null;
        m_ExplosionEffectIns = null;
        m_ExplosionCollisionEffectIns = null;
        m_LatePosition = Vector3.zero;
        m_ColliderList.Clear();
        m_ColliderListNow.Clear();

        m_Player = null;

        enabled = true;
        gameObject.layer = (int)o_PieceLayer;
    }

    /// <summary>
    /// Returns the current value and then increments it: the first call returns 0, the next 1, and
    /// so on.
    /// </summary>
    public static int GetPieceID()
    {

        return m_PieceIDStatic++;
    }

    /// <summary>
    /// Requires a non-null skill, because its fields are read straight away. Calls made after the
    /// charge setup rely on the state set here.
    /// </summary>
    public void Init(RoleAttributeBase ra, RS_SkillBase skill, Transform target, int pieceID)
    {
        enabled = true;

        m_Player = ra;
        m_Skill = skill;
        // A skill distance of 30 turns the default 50 into 30; a zero or negative distance keeps
        // the configured value.
        if (skill.m_Distance > 0) m_PieceMaxLong = skill.m_Distance;
        // Adds onto the value Reset restored: a configured 5 plus a skill range of 3 gives 8 for
        // this flight.
        m_EffectRange += m_Skill.m_Range;
        m_PenetrationPOld = m_PenetrationP;
        m_StartPos = this.transform.position;
        m_StartRot = this.transform.rotation;
        m_TargetTransform = target;
        m_PieceID = pieceID;

        // Charge phase: play the charge animation and effect, move to the release point, and wait
        // for OnFireUp or OnStoreUpShootPiece to shoot.
        if (m_TimeMax > 0)
        {
            m_Time = 0;

            if (m_StoreUpAni != Actions.nul)
            {
                m_Skill.m_CharacterAnimation.AnimationPlay(m_StoreUpAni);
                m_Skill.m_SkillAniPlayed = m_StoreUpAni;
            }

            if (m_StoreUpEffect)
            {
                m_StoreUpEffectIns = Spawner_c.Spawn(m_StoreUpEffect, transform.position, transform.rotation);
                // Parented to the piece, so the charge effect moves with it while charging.
                m_StoreUpEffectIns.transform.parent = transform;
            }

            OnPieceStoreUp();

            Transform releasePoint;
            switch (m_Skill.m_RealsePoint)
            {
                case StaticData.RealsePoint.ShootingPoint:
                    // Looks up the bone transform through CharacterEquipment once and caches it on
                    // the skill for later shots.
                    if (m_Skill.m_realsePointTransform == null && !string.IsNullOrEmpty(m_Skill.m_RealessPosBoneName))
                    {
                        CharacterEquipment ce = m_Skill.GetComponent<CharacterEquipment>();
                        if (ce)
                            m_Skill.m_realsePointTransform = ce.GetTransformByBoneName(m_Skill.m_RealessPosBoneName);
                    }

                    if (m_Skill.m_realsePointTransform)
                    {
                        releasePoint = m_Skill.m_realsePointTransform;
                    }
                    else if (m_Skill.GetComponent<GameObjectQuote>().LookAt)
                    {
                        // Second fallback: the m_ShootPosition of the GetLookAtX component on the
                        // skill's LookAt object. The last fallback is the skill's own transform.
                        Debug.LogWarning("Do not set the m_realsePointTransform with skill [" + m_Skill 
                            + "],try to set the GetLookAtX component m_ShootPosition position.");
                        releasePoint = m_Skill.GetComponent<GameObjectQuote>().LookAt.GetComponent<GetLookAtX>().m_ShootPosition.transform;
                    }
                    else
                    {
                        Debug.LogWarning("Do not have the GetLookAtX component m_ShootPosition position with skill [" + m_Skill + "],set the role position.");
                        releasePoint = m_Skill.transform;
                    }
                    break;
                case StaticData.RealsePoint.LocalZero:
                    releasePoint = this.transform;
                    break;
                default:
                    releasePoint = this.transform;
                    break;
            }
            // Parenting to the release point keeps the piece at the firing point while the
            // character moves. OnFireUp removes the parent when the piece is released.
            transform.position = releasePoint.position;
            transform.rotation = releasePoint.rotation;
            transform.parent = releasePoint;
            StoreUpPiece();
        }
        else
        {
            ShootPiece();
        }
    }

    protected virtual void StoreUpPiece()
    {
        StartCoroutine(StoreUpTime());
    }

    /// <summary>
    /// Adds the measured elapsed time about every 0.1 seconds until m_Time passes m_TimeMax, then
    /// clamps it. With m_TimeMax 1, it ends after roughly ten waits with m_Time at exactly 1. It
    /// only tracks charge; it never shoots the piece.
    /// </summary>
    private IEnumerator StoreUpTime()
    {
        var storeUp = true;
        while (storeUp)
        {
            var nowtime = Time.time;
            yield return new WaitForSeconds(0.1f);
            // Adds the real Time.time difference rather than a flat 0.1, because a wait can end a
            // frame later than asked.
            m_Time = m_Time + (Time.time - nowtime);
            if (m_Time > m_TimeMax)
            {
                m_Time = m_TimeMax;
                storeUp = false;
            }
        }
    }

    /// <summary>
    /// Called from OnInitOk to apply hits to colliders that were already overlapping before the
    /// shot, since OnTriggerEnter ignored them then. It stops at the first collider that uses up
    /// the penetration.
    /// </summary>
    protected void DoTriggerHit()
    {
        if (m_Player == null)
        {
            Debug.Log("DestroyDestroyDestroyDestroyDestroyDestroy");
            Spawner_c.Destroy(gameObject);
            return;
        }
        if (m_Exploded) return;
        if (!m_InitOk) return;

        foreach (Collider col in m_ColliderList)
        {
            // A destroyed collider that is still in the list compares as false here and is
            // skipped.
            if (!col) continue;

            if (!col.gameObject)
                continue;

            ObjAttribute oa = col.gameObject.GetComponent<ObjAttribute>();

            if (oa != null)
            {
                if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                    continue;

                float penetration = m_PenetrationP;
                penetration = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);
                // A hit counts as landed only when AccountSkillHit returns a value different from
                // the current penetration; an unchanged value means the target was not affected.
                if (penetration != m_PenetrationP)
                {

                    if (m_EnableHitCombol && oa.m_EnableHitCombol)
                    {
                        if (m_HitCombol <= 0)
                            m_Skill.m_RoleAttribute.AddHitCombol();

                        m_HitCombol++;
                    }

                    // With a starting penetration of zero or below, m_PenetrationP never drops, so
                    // contacts never use it up.
                    if (m_PenetrationPOld > 0)
                        m_PenetrationP = penetration;

                    if (m_CollisionEffect != null)
                    {
                        m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, col.ClosestPointOnBounds(this.transform.position), transform.rotation);
                    }
                    OnPieceHit();

                }
            }

            // Runs for every collider, even one without an ObjAttribute. For example, with
            // penetration 100, a hit that returns 0 moves the piece to the contact point and
            // explodes it.
            if (m_PenetrationPOld >= 0 && m_PenetrationP <= 0 && m_PieceMaxLong > 0)
            {
                transform.position = col.ClosestPointOnBounds(this.transform.position);
                Explorsion(transform);
                break;
            }

        }
    }

    protected virtual void OnTriggerStay(Collider other)
    {
    }

    public void OnCollisionEnter(Collision cinfo)
    {
    }

    /// <summary>
    /// Records CharacterController colliders even before the shot, so DoTriggerHit can hit them
    /// later. After the shot, it applies the hit here directly.
    /// </summary>
    protected virtual void OnTriggerEnter(Collider other)
    {
        if (m_Player == null)
        {
            Spawner_c.Destroy(gameObject);
            return;
        }

        if (m_Exploded) return;

        // Only CharacterController colliders enter the list. Other colliders are hit only through
        // their enter event after the shot.
        if (!m_ColliderList.Contains(other) && other is CharacterController)
        {
            m_ColliderList.Add(other);
        }

        if (!m_InitOk) return;

        // Timed-damage pieces deal their damage only through ExplorsionHurt, so direct contact
        // does nothing here.
        if (m_PieceEffectTime > 0 || m_PieceEffectTimeArr.Length > 0)
        {
            return;
        }

        ObjAttribute oa = other.gameObject.GetComponent<ObjAttribute>();

        if (oa != null)
        {
            if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                return;

            float penetration = m_PenetrationP;
            penetration = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);
            if (penetration != m_PenetrationP)
            {

                if (m_EnableHitCombol && oa.m_EnableHitCombol)
                {
                    if (m_HitCombol <= 0)
                        m_Skill.m_RoleAttribute.AddHitCombol();

                    m_HitCombol++;
                }

                if (m_PenetrationPOld > 0)
                    m_PenetrationP = penetration;

                if (m_CollisionEffect != null)
                {
                    m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, other.ClosestPointOnBounds(this.transform.position), transform.rotation);
                }
                OnPieceHit();
            }

        }

        // Checked after every contact, so the piece explodes as soon as its penetration reaches
        // zero.
        if (m_PenetrationPOld >= 0 && m_PenetrationP <= 0 && m_PieceMaxLong > 0)
        {
            transform.position = other.ClosestPointOnBounds(this.transform.position);
            Explorsion(transform);
        }
    }

    /// <summary>
    /// Keeps m_ColliderList limited to colliders that are still overlapping.
    /// </summary>
    public virtual void OnTriggerExit(Collider other)
    {
        m_ColliderList.Remove(other);
    }

    /// <summary>
    /// Explodes a piece with a negative m_TimeMax at once when it has no positive range or speed.
    /// Other pieces are left alone.
    /// </summary>
    public void OnFireUpDestroyPiece()
    {
        if (m_TimeMax < 0)
        {
            if (m_PieceMaxLong <= 0 || m_PieceSpd <= 0)
            {
                ExplorsionMaxLong();
            }
        }
    }

    /// <summary>
    /// Releases a charged piece at the given pose. Since ShootPiece sets m_InitOk, later calls only
    /// move the piece and neither re-shoot nor restart the skill's cooldown.
    /// </summary>
    public virtual void OnFireUp(Vector3 pos, Quaternion rot)
    {
        if (m_TimeMax > 0)
        {
            transform.parent = null;
            transform.position = pos;
            transform.rotation = rot;

            if (!m_InitOk)
            {
                ShootPiece();
                m_Skill.SetTheCDTimer();
            }

        }

        if (m_TimeMax < 0)
        {
            if (m_PieceMaxLong <= 0 || m_PieceSpd <= 0)
            {
                ExplorsionMaxLong();
            }
        }
    }

    /// <summary>
    /// Shoots a charged piece where it stands, without unparenting it or starting the cooldown. It
    /// does not check m_InitOk, so each call runs ShootPiece again.
    /// </summary>
    public void OnStoreUpShootPiece()
    {
        if (m_TimeMax > 0)
        {
            ShootPiece();
        }
    }
    protected void AddTiggerPlayer(NetworkPlayer player)
    {
    }

    protected void DelTiggerPlayer(NetworkPlayer player)
    {
    }

    /// <summary>
    /// Order matters: stop the charge animation and effect, spawn the source effect, schedule the
    /// timers and run the subclass hook. OnInitOk comes last, so DoTriggerHit runs with everything
    /// else already set up.
    /// </summary>
    void ShootPiece()
    {
        if (m_StoreUpAni != Actions.nul && m_Skill.m_CharacterAnimation != null)
        {
            m_Skill.m_CharacterAnimation.Stop(m_StoreUpAni);
        }

        if (m_StoreUpEffectIns)
        {
            Debug.Log("DestroyDestroyDestroyDestroyDestroyDestroy");
            Spawner_c.Destroy(m_StoreUpEffectIns);
        }

        if (m_SourceEffect != null)
        {
            m_SourceEffectIns = Spawner_c.Spawn(m_SourceEffect, transform.position, transform.rotation);
        }
        OnPieceStart();
        StartPieceTimeCheck();
        OnShootPiece();

        OnInitOk();
    }

    /// <summary>
    /// An alive time of 2 explodes the piece after 2 seconds. With no alive time, range 50 and
    /// speed 5 give 10 seconds. Zero range or speed schedules no timed explosion.
    /// </summary>
    public void StartPieceTimeCheck()
    {
        if (m_PieceAliveTime > 0)
        {
            // Cancelling first keeps a repeated call from leaving two explosion timers running.
            CancelInvoke("ExplorsionMaxLong");
            Invoke("ExplorsionMaxLong", m_PieceAliveTime);
        }
        else if (m_PieceMaxLong > 0 && m_PieceSpd > 0)
        {
            CancelInvoke("ExplorsionMaxLong");
            Invoke("ExplorsionMaxLong", m_PieceMaxLong / m_PieceSpd);
        }

        if (m_PieceEffectTime > 0)
        {
            CancelInvoke("ExplorsionHurt");
            Invoke("ExplorsionHurt", m_PieceEffectTime);
        }
        else
        {
            // Each entry is scheduled separately without cancelling the others, so [0.5, 1.0]
            // gives damage ticks at 0.5 and 1.0 seconds.
            for (int i = 0; i < m_PieceEffectTimeArr.Length; i++)
            {
                Invoke("ExplorsionHurt", m_PieceEffectTimeArr[i]);
            }
        }
    }

    protected virtual void OnShootPiece()
    {

    }

    //当前方需要同步位置的地方
    public void IsAcount(float radius)
    {
        // Adds the colliders of players in the local player's group within the radius of the
        // owner's TargetPos. It does not check for duplicates. The added colliders are used only
        // by later DoTriggerHit passes, and nothing happens when the owner has no TargetPos.
        TargetPos targetPos = m_Skill.m_RoleAttribute.GetComponentInChildren<TargetPos>();
        if (targetPos != null)
        {
            Transform pos = targetPos.transform;

            PlayerInfo pi = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            PlayerInfo[] pis = PlayerGroup.GetPlayerGroup(pi.m_GroupID).GetPlayerInfosInCamp();
            foreach (PlayerInfo o in pis)
            {
                float dist = Vector3.Distance(pos.position, o.m_RoleAttribute.transform.position);
                if (dist < radius)
                {
                    m_ColliderList.Add(o.m_RoleAttribute.collider);
                }
            }
        }
    }

    //当前方Canera需要同步位置的地方
    public void IsAcountAround(float radius)
    {
        // Same as IsAcount, but distances are measured from the local player's role instead of the
        // skill owner.
        PlayerInfo pi = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        PlayerInfo[] pis = PlayerGroup.GetPlayerGroup(pi.m_GroupID).GetPlayerInfosInCamp();
        foreach (PlayerInfo o in pis)
        {
            float dist = Vector3.Distance(pi.m_RoleAttribute.transform.position, o.m_RoleAttribute.transform.position);
            if (dist < radius)
            {
                m_ColliderList.Add(o.m_RoleAttribute.collider);
            }
        }
    }

    /// <summary>
    /// The flag must be set before DoTriggerHit, which returns early while it is false.
    /// </summary>
    protected virtual void OnInitOk()
    {
        m_InitOk = true;
        DoTriggerHit();

        for (int i = 0; i < m_FollowEffect.Length; i++)
        {
            if (m_FollowEffect[i] != null)
            {
                // Effect i uses anchor i when it exists; otherwise it is spawned at the piece and
                // parented to it.
                if (m_FollowEffectTransform.Length > i && m_FollowEffectTransform[i] != null)
                {
                    GameObject obj = Spawner_c.Spawn(m_FollowEffect[i], m_FollowEffectTransform[i].position, m_FollowEffectTransform[i].rotation, m_FollowEffectTransform[i]);
                    m_FollowEffectIns.Add(obj);
                }
                else
                {
                    GameObject obj = null;

                    // In the same direct with Role
                    obj = Spawner_c.Spawn(m_FollowEffect[i], transform.position, transform.rotation, transform);

                    m_FollowEffectIns.Add(obj);
                }
            }
            // Called once per m_FollowEffect slot, including empty ones.
            OnPieceFollow();
        }
    }

    /// <summary>
    /// Explodes charged pieces and pieces without a positive range or speed. A normal moving piece
    /// keeps flying.
    /// </summary>
    public void OnCreateNextPiece()
    {
        if (m_TimeMax > 0 || m_PieceMaxLong <= 0 || m_PieceSpd <= 0)
        {
            ExplorsionMaxLong();
        }

    }

    public void ExplosionPiece()
    {
        ExplorsionMaxLong();
    }

    public virtual void OnUseSkillEnd()
    {
    }

    /// <summary>
    /// Target of the lifetime timer; the piece explodes where it currently is.
    /// </summary>
    protected virtual void ExplorsionMaxLong()
    {
        CancelInvoke("ExplorsionMaxLong");
        Explorsion(null);
    }


    /// <summary>
    /// One damage tick at the piece's position. When m_PieceEffectTime is positive, it schedules
    /// itself again, so ticks repeat until Explorsion cancels them.
    /// </summary>
    protected virtual void ExplorsionHurt()
    {
        EplorsionHurt(null);
        if (m_PieceEffectTime > 0)
        {
            CancelInvoke("ExplorsionHurt");
            Invoke("ExplorsionHurt", m_PieceEffectTime);
        }
    }



    /// <summary>
    /// Deals area damage at expos, or at the piece when expos is null. With a positive
    /// m_PieceMaxLong, the position is first clamped to that distance from the start.
    /// </summary>
    public virtual void EplorsionHurt(Transform expos)
    {
        if (!m_IsExplosionHurt) return;
        if (m_Exploded) return;

        if (expos == null)
        {
            expos = this.transform;
        }

        if (m_PieceMaxLong > 0)
        {
            Vector3 pos = expos.position;
            Quaternion rot = expos.rotation;

            // Starting at the origin with range 50, a blast at (0,0,60) is moved to (0,0,50).
            if (Vector3.Distance(expos.position, m_StartPos) > m_PieceMaxLong)
            {
                pos = m_StartPos + Vector3.Normalize(expos.position - m_StartPos) * m_PieceMaxLong;
            }

            transform.position = pos;
            transform.rotation = rot;
            CheckTirggerPlayer(pos, rot);
        }
        else
        {
            // Without a range limit, the Transform overload is used. It takes its candidates from
            // group lists and, when m_EffectRange is not positive, hits the object at the blast
            // transform directly.
            transform.position = expos.position;
            transform.rotation = expos.rotation;
            CheckTirggerPlayer(expos);
        }
    }

    /// <summary>
    /// Final detonation: cancel both timers, notify components on this GameObject through the
    /// OnFirePieceExplorsion message, remove the follow effects and deal the last hurt for
    /// non-timed pieces. It then breaks the combo if nothing was hit and asks Spawner_c to destroy
    /// the piece.
    /// </summary>
    protected virtual void Explorsion(Transform expos)
    {
        CancelInvoke("ExplorsionMaxLong");
        CancelInvoke("ExplorsionHurt");

        SendMessage("OnFirePieceExplorsion", SendMessageOptions.DontRequireReceiver);
        if (expos == null)
        {
            expos = this.transform;
        }

        if (m_FollowEffectIns.Count > 0)
        {
            for (int i = 0; i < m_FollowEffectIns.Count; i++)
            {
                if ((GameObject)m_FollowEffectIns[i] != null && m_FollowEffectIns[i] != null)
                {
                    Spawner_c.Destroy((GameObject)m_FollowEffectIns[i]);
                }
            }
            m_FollowEffectIns.Clear();
        }
        // Timed pieces have already dealt their damage in ticks, so no final blast is added here
        // and m_Exploded stays unchanged.
        if (m_PieceEffectTime == 0 && m_PieceEffectTimeArr.Length == 0)
        {
            EplorsionHurt(expos);
            m_Exploded = true;
        }

        // A piece that ends with no landed hits breaks the owner's hit combo.
        if (m_EnableHitCombol && m_HitCombol <= 0)
            m_Skill.m_RoleAttribute.BreakHitCombol();

        if (gameObject != null)
        {
            Spawner_c.Destroy(gameObject, 1);
        }
    }

    /// <summary>
    /// Area damage at a point, checked against every role returned by RoleInfo.GetRoleInfos. A
    /// skill with the SHK_Self hit kind hits only its owner, once.
    /// </summary>
    protected void CheckTirggerPlayer(Vector3 pos, Quaternion rot)
    {
        if (m_Player == null)
        {
            if (gameObject)
                Spawner_c.Destroy(gameObject);
            return;
        }

        // Needs the skill, the owner and the owner's player record; if any is missing, no damage
        // is dealt.
        if (!m_Skill || !m_Player || m_Player.m_Player == null)
            return;

        if (m_Skill.m_SkillHitKind == StaticData.SkillHitKind.SHK_Self)
        {
            m_Player.AccountSkillHit(m_Skill, 1, 1, 1, m_UpgradeForSkillParam, m_PieceID);
            if (m_EnableHitCombol && m_Player.m_EnableHitCombol)
            {
                if (m_HitCombol <= 0)
                    m_Skill.m_RoleAttribute.AddHitCombol();

                m_HitCombol++;
            }
            return;
        }

        // Without a positive radius, this overload deals no area damage and spawns no explosion
        // effect.
        if (m_EffectRange <= 0)
            return;

        //爆炸效果

        if (m_ExplosionEffect != null)
        {
            m_ExplosionEffectIns = Spawner_c.Spawn(m_ExplosionEffect, pos, rot);
        }
        OnPieceExplosion();
        RoleInfo[] ris = RoleInfo.GetRoleInfos();

        foreach (RoleInfo ri in ris)
        {
            RoleAttributeBase o = ri.m_RoleAttribute;
            if (o == null)
            {
                continue;
            }
            float dist = 0;

            Transform objTransform = o.transform;
            // A role's m_HitCheckPoint, when set, is the position used for both the distance and
            // the raycast.
            if (o.m_HitCheckPoint != null)
            {
                objTransform = o.m_HitCheckPoint;
            }

            dist = Vector3.Distance(objTransform.position, pos);

            if (dist < m_EffectRange)
            {
                // Casts rays from the blast to the target. Each collider in between that has an
                // ObjAttribute lowers the penetration, the owner's own collider is ignored, and
                // the point where the ray meets the target becomes the hit effect position.
                if (m_Skill.m_PenetrationP > 0)
                {
                    float penetration = m_Skill.m_PenetrationP;
                    float penetrationOld = penetration;
                    RaycastHit[] raycastHits = Physics.RaycastAll(pos, objTransform.position - pos, dist);
                    //计算强制瞄准的点的位置
                    Vector3 point = objTransform.position;
                    foreach (RaycastHit hit in raycastHits)
                    {
                        if (hit.collider.gameObject == m_Player.gameObject)
                        {
                            continue;
                        }
                        else if (hit.collider.gameObject == o.gameObject)
                        {
                            point = hit.point;
                        }
                        else
                        {

                            ObjAttribute oa = hit.collider.gameObject.GetComponent<ObjAttribute>();
                            if (oa != null)
                            {
                                penetration = oa.OnAccountPenetration(penetration);
                            }
                            oa = null;
                        }
                    }


                    // A target hidden behind enough cover takes no damage.
                    if (penetration > 0)
                    {
                        // With distance 4, minimum 2, attenuation 1 and range 5, the factor is (4
                        // - 2) * 1 / 5 = 0.4. At distance 1 it is -0.2.
                        float effectRange = (dist - m_EffectRangeAttenuationMin) * m_RangeAttenuation / m_EffectRange;
                        // As with direct hits, a hit counts only when the returned value differs
                        // from the penetration passed in.
                        if (penetration != o.AccountSkillHit(m_Skill, penetration, penetrationOld, effectRange, m_UpgradeForSkillParam, m_PieceID))
                        {
                            if (m_EnableHitCombol && o.m_EnableHitCombol)
                            {
                                if (m_HitCombol <= 0)

                                    m_Skill.m_RoleAttribute.AddHitCombol();

                                m_HitCombol++;
                            }
                            if (m_ExplosionCollisionEffect != null)
                            {
                                m_ExplosionCollisionEffectIns = Spawner_c.Spawn(m_ExplosionCollisionEffect, point, objTransform.rotation);
                            }
                            OnPieceExplosionHit();

                        }
                    }
                }
                else
                {
                    // Without skill penetration, the call passes 1 and 1, and a result other than
                    // 1 counts as a hit.
                    float effectRange = (dist - m_EffectRangeAttenuationMin) * m_RangeAttenuation / m_EffectRange;
                    if (o.AccountSkillHit(m_Skill, 1, 1, effectRange, m_UpgradeForSkillParam, m_PieceID) != 1)
                    {
                        if (m_EnableHitCombol && o.m_EnableHitCombol)
                        {
                            if (m_HitCombol <= 0)
                                m_Skill.m_RoleAttribute.AddHitCombol();

                            m_HitCombol++;
                        }
                        if (m_ExplosionCollisionEffect != null)
                        {
                            m_ExplosionCollisionEffectIns = Spawner_c.Spawn(m_ExplosionCollisionEffect, o.transform.position, o.transform.rotation);
                        }
                        OnPieceExplosionHit();

                    }
                }
            }
        }
    }

    /// <summary>
    /// Area damage centred on a transform. Candidates are the player roles and monsters of the
    /// owner's group, not every role. With a non-positive radius, it becomes a single direct hit on
    /// the object that owns ctpos.
    /// </summary>
    protected virtual void CheckTirggerPlayer(Transform ctpos)
    {
        if (m_Player == null)
        {
            Spawner_c.Destroy(gameObject);
            return;
        }

        if (m_Skill.m_SkillHitKind == StaticData.SkillHitKind.SHK_Self)
        {
            m_Player.AccountSkillHit(m_Skill, 1, 1, 1, m_UpgradeForSkillParam, m_PieceID);
            if (m_EnableHitCombol && m_Player.m_EnableHitCombol)
            {
                if (m_HitCombol <= 0)
                    m_Skill.m_RoleAttribute.AddHitCombol();

                m_HitCombol++;
            }
            return;
        }

        if (m_EffectRange <= 0)
        {
            if (ctpos.gameObject)
            {
                ObjAttribute oa = ctpos.gameObject.GetComponent<ObjAttribute>();
                if (oa != null)
                {
                    if (m_PenetrationP != oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID))
                    {
                        if (m_EnableHitCombol && oa.m_EnableHitCombol)
                        {
                            if (m_HitCombol <= 0)
                                m_Skill.m_RoleAttribute.AddHitCombol();

                            m_HitCombol++;
                        }

                        if (m_CollisionEffect != null)
                        {
                            m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, ctpos.position, ctpos.rotation);
                        }
                        OnPieceHit();
                    }
                }
            }
            return;
        }


        if (m_ExplosionEffect != null)
        {
            m_ExplosionEffectIns = Spawner_c.Spawn(m_ExplosionEffect, ctpos.position, ctpos.rotation);
            // Unlike the Vector3 overload, this explosion effect is parented to the piece.
            m_ExplosionEffectIns.transform.parent = this.transform;
        }
        OnPieceExplosion();

        // Roles come from the player group, and monsters from the spawner at index 0, both keyed
        // by the owner's m_GroupID.
        List<RoleAttributeBase> roles = new List<RoleAttributeBase>();
        roles.AddRange(SpawnPlayerInGroup.Instance.GetRoleAttributesInGroup(m_Player.m_Player.m_GroupID));
        // Monsters are included only when spawner 0 exists and returns a list for the group.
        if (MonsterSpawn.GetInstance(0) && MonsterSpawn.GetInstance(0).GetMonsterAttributeListWithMonsterGroup(m_Player.m_Player.m_GroupID) != null)
        {
            RoleAttributeBase[] ms = (RoleAttributeBase[])MonsterSpawn.GetInstance(0).GetMonsterAttributeListWithMonsterGroup(m_Player.m_Player.m_GroupID).ToArray(typeof(RoleAttributeBase));

            roles.AddRange(ms);
        }

        foreach (RoleAttributeBase o in roles)
        {
            if (!o) continue;
            float dist = 0;

            Transform objTransform = o.transform;
            if (o.m_HitCheckPoint != null)
            {
                objTransform = o.m_HitCheckPoint;
            }

            dist = Vector3.Distance(objTransform.position, ctpos.position);

            if (dist < m_EffectRange)
            {
                if (m_Skill.m_PenetrationP > 0)
                {
                    float penetration = m_Skill.m_PenetrationP;
                    RaycastHit[] raycastHits = Physics.RaycastAll(ctpos.position, objTransform.position - ctpos.position, dist);
                    Vector3 point = objTransform.position;
                    foreach (RaycastHit hit in raycastHits)
                    {
                        if (hit.collider.gameObject == m_Player.gameObject)
                        {
                            continue;
                        }
                        else if (hit.collider.gameObject == o.gameObject)
                        {
                            point = hit.point;
                        }
                        else
                        {
                            ObjAttribute oa = hit.collider.gameObject.GetComponent<ObjAttribute>();
                            if (oa != null)
                            {
                                penetration = oa.OnAccountPenetration(penetration);
                            }
                            oa = null;
                        }
                    }


                    if (penetration > 0)
                    {
                        // This falloff does not subtract m_EffectRangeAttenuationMin: distance 4,
                        // attenuation 1 and range 5 give 0.8. The old value passed on is
                        // m_PenetrationPOld, not the skill's.
                        float effectRange = dist * m_RangeAttenuation / m_EffectRange;

                        if (penetration != o.AccountSkillHit(m_Skill, penetration, m_PenetrationPOld, effectRange, m_UpgradeForSkillParam, m_PieceID))
                        {
                            if (m_EnableHitCombol && o.m_EnableHitCombol)
                            {
                                if (m_HitCombol <= 0)
                                    m_Skill.m_RoleAttribute.AddHitCombol();

                                m_HitCombol++;
                            }
                            if (m_ExplosionCollisionEffect != null)
                            {
                                m_ExplosionCollisionEffectIns = Spawner_c.Spawn(m_ExplosionCollisionEffect, point, objTransform.rotation);
                            }
                            OnPieceExplosionHit();
                        }
                    }
                }
                else
                {
                    // Without skill penetration, this falloff subtracts the minimum as the Vector3
                    // overload does: distance 4 with minimum 2 gives 0.4 for range 5.
                    float effectRange = (dist - m_EffectRangeAttenuationMin) * m_RangeAttenuation / m_EffectRange;
                    if (o.AccountSkillHit(m_Skill, 1, 1, effectRange, m_UpgradeForSkillParam, m_PieceID) != 1)
                    {
                        if (m_EnableHitCombol && o.m_EnableHitCombol)
                        {
                            if (m_HitCombol <= 0)
                                m_Skill.m_RoleAttribute.AddHitCombol();

                            m_HitCombol++;
                        }
                        if (m_ExplosionCollisionEffect != null)
                        {
                            m_ExplosionCollisionEffectIns = Spawner_c.Spawn(m_ExplosionCollisionEffect, o.transform.position, o.transform.rotation);
                        }
                        OnPieceExplosionHit();
                    }
                }
            }
        }

    }

    /// <summary>
    /// Empty virtual method; it does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void PieceHitEffect(int pieceId, int objId)
    {

    }
    public virtual void GetRoleAttribute(RoleAttributeBase role, Vector3 point)
    {

    }
}
