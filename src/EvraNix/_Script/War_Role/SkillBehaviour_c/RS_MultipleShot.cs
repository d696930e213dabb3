/*
 * Fan shot skill that replaces the base firing with m_PieceCnt pieces per cast, spread across
 * m_FanShapeDegree around the aim yaw. Before spawning, it runs the discharge-start logic and
 * tells the previous cast's pieces to create their next piece, then reuses the instance array.
 * Without a piece prefab it applies the skill effect directly to the caster or to the target role.
 * Its hurt step applies damage to target HP.
 */
#pragma warning disable 114
using UnityEngine;
 /// <summary>
/// RS_MultipleShot
/// </summary>
public class RS_MultipleShot : RS_SkillBase
{
    /// <summary>
    /// Degrees between neighbouring pieces, recomputed on each fire.
    /// </summary>
    protected float m_Rotation;
    /// <summary>
    /// Pieces from the latest cast. The array is allocated once, at the first fire, with the
    /// m_PieceCnt of that moment, and its slots are overwritten on later casts.
    /// </summary>
    protected FirePiece[] m_FirePieceInsArray;
    public int m_FanShapeDegree = 60;	//扇形的角度
	public RS_MultipleShot()
	{

	}
	// Use this for initialization
	void Awake()
    {

	}


    public override void OnCreateFirePiece(UnityEngine.Vector3 pos, UnityEngine.Quaternion rot, int pieceID, int targetRoleID)
    {
        // This is integer division. For example, 60 / 4 = 15, but 60 / 7 = 8 after truncation. A
        // piece count of 0 throws DivideByZeroException.
        m_Rotation = m_FanShapeDegree / m_PieceCnt;
        
        CreateFirePieceAni(targetRoleID);

        OnUseSkillStart();
        // With no discharge time, the discharge completes at once only if pieces are created on
        // key-down and not destroyed on key-up. With a discharge time and no per-time step,
        // discharge starts and its completion is scheduled.
        if (m_DischargeTime == 0)
        {
            if (m_DownCreatePiece && (!m_UpDestroyPiece))
            {
                OnDischargeOk();
            }
        }
        else
        {
            if (m_DischargePerTime <= 0.0f)
            {
                OnDischargeStart(m_DischargeTime);
                InvokeDischargeOK();
            }
        }
        if (m_FirePiece != null)
        {
            if (m_FirePieceInsArray != null)
            {
                // The previous cast's pieces are notified before their slots are overwritten
                // below.
                foreach (FirePiece piece in m_FirePieceInsArray) piece.OnCreateNextPiece();
            }
            else
            {
                m_FirePieceInsArray = new FirePiece[m_PieceCnt];
            }
            
            // This is the offset that centres the fan. For 3 pieces it is (3 + 1) / 4 = 1, giving
            // yaw steps of -1, 0 and +1 times m_Rotation. For 5 pieces it is 1.5, giving steps
            // from -1.5 to +2.5.
            float roatindn = (m_PieceCnt + 1) / 4.0f;
           for (int i = 0; i < m_PieceCnt; i++ )
            {
                Quaternion rq = Quaternion.Euler(rot.eulerAngles.x, rot.eulerAngles.y + (i - roatindn) *  m_Rotation, rot.eulerAngles.z);
                // Each piece keeps the aim's pitch and roll and differs only in yaw.
                m_FirePieceInsArray[i] = Instantiate(m_FirePiece, pos,rq) as FirePiece;
                m_FirePieceInsArray[i].m_FollowEffectTransform = m_FirePieceTransform;
            }
            // Falls back to the RoleAttributeBase on this object. If there is none, an error is
            // logged and the transform read below throws.
            if (m_RoleAttribute == null)
            {
                m_RoleAttribute = gameObject.GetComponent("RoleAttributeBase") as RoleAttributeBase;
                if (m_RoleAttribute == null)
                {
                    Debug.LogError("There is no RoleAttribute component!");
                }
            }
            Transform rTransform = m_RoleAttribute.transform;

            // When a look-at system exists, its target position replaces the role transform as the
            // pieces' reference.
            if (m_RoleAttribute.m_LookAtXSystem)
            {
                rTransform = m_RoleAttribute.m_LookAtXSystem.m_TargetPosition.transform;
            }

            switch (m_SkillTargetKind)
            {
                // With STK_Null, each piece is given its own transform. Any other target kind
                // gives every piece the role or look-at target transform.
                case StaticData.SkillTargetKind.STK_Null:
                    foreach (FirePiece firePiece in m_FirePieceInsArray)
                    {
                        firePiece.Init(m_RoleAttribute, this, firePiece.transform, pieceID);
                    }
                    break;
                default:
                    foreach (FirePiece firePiece in m_FirePieceInsArray)
                    {
                        firePiece.Init(m_RoleAttribute, this, rTransform, pieceID);
                    }
                    break;
            }
        }
        else
        {
            switch (m_SkillHitKind)
            {
                // Self-hit skills affect the caster. Otherwise the target role is looked up by ID
                // and skipped if it is missing or has no attributes.
                case StaticData.SkillHitKind.SHK_Self:
                    DoSkillEffect(m_RoleAttribute);
                    break;
            default:
                RoleInfo info = RoleInfo.GetRoleInfo(targetRoleID);
                if (info != null && info.m_RoleAttribute)
                {
                    DoSkillEffect(info.m_RoleAttribute);
                }
                break;
            }
        }
	}

    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
    }

    public override void PrintMe()
    {
        print("this is RS_MultipleShot");
    }
}
