/*
 * Fires a locking skill by replacing the base projectile step with its own sequence. It starts the
 * skill, plays the fire animation and handles charging. It then either spawns a projectile aimed
 * according to the target kind or, without a projectile, applies the effect directly to the caster
 * or the target role. Confirmed hits add Buff_LockTime for buffcdTime plus buffTimeAdd.
 */
using UnityEngine;

/// <summary>
/// 锁时术
/// 吸塑强力枕头：给敌方推出；冷却时间为1000ms、物理伤害240%RA.P、作用在玩家一列且范围可穿透，并Buff_LockTime t秒
/// 冷却时间为1000ms、物理伤害240%RA.P、作用在玩家一列且范围可穿透，并Buff_LockTime t秒
/// 
/// 击中敌人后使被击中敌人无法移动，持续t秒
/// 具体参数范围可以暂时做调整，调成对应时间建议偶数，就当被拉住了。
/// </summary>
public class RS_TimeEnchant : RS_SkillBase
{
    public RS_TimeEnchant()
    {
    }

    private void Awake()
    {

    }

    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        OnUseSkillStart();

        CreateFirePieceAni(targetRoleID);

        m_RoleAttribute.EnableFighting();

        // With no charge time, the charge completes at once only when a piece is created on press
        // and not destroyed on release. Otherwise charging starts, and it completes immediately if
        // there is no per-tick time.
        if (m_DischargeTime <= 0)
        {
            if (m_DownCreatePiece && !m_UpDestroyPiece)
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
        if (m_FirePiece != null)
        {
            // 创建火焰柱
            GameObject go = Spawner_c.Spawn(m_FirePiece.gameObject, pos, rot);
            // The spawn pos and rot are overwritten by the role's local rotation and position, so
            // the piece starts from the role.
            go.transform.localRotation = m_RoleAttribute.transform.localRotation;
            go.transform.localPosition = m_RoleAttribute.transform.localPosition;
            // When the new instance differs from the previous one, the previous one is told a next
            // piece was created before the reference moves on.
            if (!!m_FirePieceIns && m_FirePieceIns != go.GetComponent<FirePiece>())
            {
                m_FirePieceIns.OnCreateNextPiece();
            }
            m_FirePieceIns = go.GetComponent<FirePiece>();
            // Follow bones are handed over only when some are set; otherwise the piece keeps its
            // own.
            if (m_FirePieceTransform.Length > 0)
            {
                m_FirePieceIns.m_FollowEffectTransform = m_FirePieceTransform;
            }

            if (!m_RoleAttribute)
            {
                m_RoleAttribute = GetComponent<RoleAttributeBase>();
                if (!m_RoleAttribute)
                {
                    Debug.LogError("There is no RoleAttribute component!");
                }
            }

            Transform targetTransform = m_RoleAttribute.transform;
            // Aims at the look-at system's target when the role has one, and at the role itself
            // otherwise.
            if (m_RoleAttribute.m_LookAtXSystem)
            {
                targetTransform = m_RoleAttribute.m_LookAtXSystem.m_TargetPosition.transform;
            }
            
            switch (m_SkillTargetKind)
            {
                // STK_Null passes the piece's own transform; every other kind, including unknown
                // ones, passes the aim transform.
                case StaticData.SkillTargetKind.STK_Null:
                    m_FirePieceIns.Init(m_RoleAttribute, this, m_FirePieceIns.transform, pieceID);
                    break;
                case StaticData.SkillTargetKind.STK_Target:
                    m_FirePieceIns.Init(m_RoleAttribute, this, targetTransform, pieceID);
                    break;
                case StaticData.SkillTargetKind.STK_Rotation:
                    m_FirePieceIns.Init(m_RoleAttribute, this, targetTransform, pieceID);	//兼容以前
                    break;
                case StaticData.SkillTargetKind.STK_Place:
                default:
                    m_FirePieceIns.Init(m_RoleAttribute, this, targetTransform, pieceID);	//兼容以前
                    break;
            }
        }
        else
        {

            switch (m_SkillHitKind)
            {
                case StaticData.SkillHitKind.SHK_Self:
                    DoSkillEffect(m_RoleAttribute);

                    break;
                default:
                    // Without a piece, the target id is looked up; an unknown id or a role with no
                    // attribute receives no effect.
                    RoleInfo role = RoleInfo.GetRoleInfo(targetRoleID);
                    if (role != null && role.m_RoleAttribute)
                    {
                        DoSkillEffect(role.m_RoleAttribute);
                    }

                    break;
            }
        }
    }


    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
        {
            return false;
        }

        float stuffUp = target.MPCur;
        if (this.m_IsUseStuff)
        {
            stuffUp *= this.m_StuffUp;
        }
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_LockTime, this.buffcdTime + this.buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    }

    public override void PrintMe()
    {
        print("this is RS_LockTime");  
    }
}
