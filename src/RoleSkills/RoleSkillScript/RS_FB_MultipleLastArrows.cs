/*
 * Releases a fan of arrow pieces spread evenly around the firing rotation, or applies the skill
 * effect straight away when no piece prefab exists. Awake sets the per-arrow yaw once.
 * OnCreateFirePiece then marks skill use, handles the discharge, notifies the previous batch,
 * spawns fresh pieces at alternating offsets and initialises each with owner, skill and target.
 */
using UnityEngine;
using System;

public class RS_FB_MultipleLastArrows : RS_SkillBase
{
    /// <summary>
    /// Per-arrow yaw, fixed in Awake; the defaults give 60 / 15 = 4.
    /// </summary>
    protected float m_Rotation;//每个箭转动的角度。

    protected FirePiece[] m_FirePieceInsArray;//射击飞行物实例。
    //---------------
    public Int32 m_FanShapeDegree = 60; //扇形的角度。
    public Int32 m_ArrowNum = 15; //箭矢的数量。
    #region 技能Piece
    private void Awake()
    {
        CreatePieceRotation();
        m_RSID = StaticData.RoleSkills.RS_FB_MultipleLastArrows;
    }
    #endregion

    #region 计算PieceRotation
    /// <summary>
    /// 计算piece旋转的值。
    /// </summary>
    private void CreatePieceRotation()
    {
        // Int32 division drops the remainder before the float store. An m_ArrowNum of 0 raises
        // DivideByZeroException, and Awake stops before assigning m_RSID.
        m_Rotation = m_FanShapeDegree / m_ArrowNum;
    }
    #endregion




    #region 创建飞行物
    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, Int32 targetRoleID)
    {
        CreateFirePieceAni(targetRoleID);

        //使用技能了
        OnUseSkillStart();

        // No discharge time: the discharge finishes now, provided m_DownCreatePiece is true and
        // m_UpDestroyPiece is false.
        if (m_DischargeTime == 0)
        {
            if (m_DownCreatePiece && !m_UpDestroyPiece)
                OnDischargeOk();
        }
        else if (m_DischargePerTime <= 0f)
        {
            // Otherwise, with no per-tick interval, the full discharge is started and
            // InvokeDischargeOK follows immediately.
            OnDischargeStart(m_DischargeTime);
            InvokeDischargeOK();
        }
        if (m_FirePiece != null)
        {
            if (m_FirePieceInsArray != null)
            {
                // The previous batch is notified first, since its slots are overwritten in the
                // loop below.
                foreach (FirePiece fp in m_FirePieceInsArray)
                {
                    fp.OnCreateNextPiece();
                }
            }
            else
            {
                m_FirePieceInsArray = new FirePiece[m_ArrowNum];
            }
            for (int i = 0; i < m_ArrowNum; i++)
            {
                m_FirePieceInsArray[i] = Instantiate(m_FirePiece, pos, rot) as FirePiece;
                // Offsets are right-multiplied onto rot, so each one yaws about the piece's own up
                // axis. An even count pairs them as -1, +1, -2, +2 steps and so on, never 0.
                if (m_ArrowNum % 2 == 0)
                {
                    if (i % 2 == 0)
                    {
                        m_FirePieceInsArray[i].transform.localRotation =
                            rot * Quaternion.Euler(0f, -((i + 2) / 2) * m_Rotation, 0f);
                    }
                    else
                    {
                        m_FirePieceInsArray[i].transform.localRotation =
                            rot * Quaternion.Euler(0f, ((i + 1) / 2) * m_Rotation, 0f);
                    }
                }
                else
                {
                    // Odd count: i=0 faces along rot. With 15 arrows at 4 degrees, odd i go from
                    // +4 to +28 and even i go from -4 to -28.
                    if (i == 0)
                    {
                        m_FirePieceInsArray[i].transform.localRotation = rot;
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            m_FirePieceInsArray[i].transform.localRotation =
                                rot * Quaternion.Euler(0f, -(i / 2) * m_Rotation, 0f);
                        }
                        else
                        {
                            m_FirePieceInsArray[i].transform.localRotation =
                                rot * Quaternion.Euler(0f, (((i + 1) / 2)) * m_Rotation, 0f);
                        }
                    }

                }
                m_FirePieceInsArray[i].m_FollowEffectTransform = m_FirePieceTransform;
            }

            if (!m_RoleAttribute)
            {
                m_RoleAttribute = GetComponent<RoleAttributeBase>();
                if (!m_RoleAttribute)
                {
                    Debug.LogError("There is no RoleAttribute component!");
                }
            }
            // No null check here: the component must exist, because the log above lets execution
            // continue.
            Transform target = m_RoleAttribute.transform;
            if (m_RoleAttribute.m_LookAtXSystem)
            {
                target = m_RoleAttribute.m_LookAtXSystem.m_TargetPosition.transform;
            }
            switch (m_SkillTargetKind)
            {
                // Pieces aim at their own transforms; the other kinds all share the target picked
                // above.
                case StaticData.SkillTargetKind.STK_Null:
                    foreach (FirePiece fp in m_FirePieceInsArray)
                    {
                        fp.Init(m_RoleAttribute, this, fp.transform, pieceID);
                    }
                    break;
                case StaticData.SkillTargetKind.STK_Target:
                case StaticData.SkillTargetKind.STK_Rotation:
                case StaticData.SkillTargetKind.STK_Place:
                default:
                    foreach (FirePiece fp in m_FirePieceInsArray)
                    {
                        fp.Init(m_RoleAttribute, this, target, pieceID);
                    }
                    break;
            }
        }
        else
        {

            // No prefab: the effect is applied directly, to the caster for SHK_Self, or else to
            // the role for targetRoleID when it exists and has attributes.
            switch (m_SkillHitKind)
            {
                case StaticData.SkillHitKind.SHK_Self:
                    DoSkillEffect(m_RoleAttribute);
                    break;
                default:
                    RoleInfo _ri = RoleInfo.GetRoleInfo(targetRoleID);
                    if (_ri != null && _ri.m_RoleAttribute)
                    {
                        DoSkillEffect(_ri.m_RoleAttribute);
                    }
                    break;
            }
        }

    }
    #endregion

    #region PrintMe
    public override void PrintMe()
    {
    }
    #endregion

}
