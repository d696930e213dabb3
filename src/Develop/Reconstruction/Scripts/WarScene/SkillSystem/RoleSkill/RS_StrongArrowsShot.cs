/*
 * Multi-arrow skill that spawns m_ArrowNum copies of m_FirePiece per shot and spreads them
 * symmetrically around the aim, alternating right and left in steps of m_FanShapeDegree /
 * m_ArrowNum. Charge handling, aiming and the no-prefab fallback follow the same flow as
 * RS_Chakra: a shot without a piece applies the skill effect directly to the caster or the target
 * role. A hit the base accepts adds the StrongArrowsShot buff for buffcdTime plus buffTimeAdd.
 */
using UnityEngine;

public class RS_StrongArrowsShot : RS_SkillBase
{
	
	
    /// <summary>
    /// Yaw step between neighbouring arrows, in degrees.
    /// </summary>
    protected float m_Rotation;
    protected FirePiece[] m_FirePieceInsArray;

    public int m_FanShapeDegree = 60;
    public int m_ArrowNum = 1;

    private void Awake()
    {
        // Computed once in Awake, so later changes to the count or the angle do not update the
        // step.
        CreatePieceRotation();

        m_RSID = StaticData.RoleSkills.RS_StrongArrowsShot;
		
    }

    private void CreatePieceRotation()
    {
        
        try
        {
            // Integer division: a zero m_ArrowNum throws DivideByZeroException, which is caught
            // and logged, leaving m_Rotation at 0.
            m_Rotation = m_FanShapeDegree / m_ArrowNum;
        }
        catch
        {
            Debug.LogError("The arrow num must be more than zero!");
        }
        
    }

    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        CreateFirePieceAni(targetRoleID);

        OnUseSkillStart();
        // With zero charge time, the skill completes immediately only when the piece is created on
        // press and kept on release. Otherwise, a missing per-charge time starts charging and
        // schedules completion.
        if (m_DischargeTime == 0)
        {
            if (m_DownCreatePiece && !m_UpDestroyPiece)
            {
                OnDischargeOk();
            }
        }
        else if(m_DischargePerTime <= 0)
        {
            OnDischargeStart(m_DischargeTime);
            InvokeDischargeOK();
        }

        if (m_FirePiece != null)
        {
            // Earlier instances are notified before their slots are reused; the array length is
            // fixed by the first shot.
            if (m_FirePieceInsArray != null)
            {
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

                // Even count, for example 4 arrows at 15 degrees: i 0 to 3 get -15, +15, -30 and
                // +30, so no arrow flies straight along rot.
                if (m_ArrowNum % 2 == 0)
                {
                            if (i % 2 == 0)//偶数箭
                            {
                                // rot * Euler applies the yaw in the aim's local frame, so the
                                // spread follows the aim's orientation.
                                m_FirePieceInsArray[i].transform.rotation = rot * Quaternion.Euler(0f, -((i + 2) / 2) * m_Rotation, 0f);
                            }
                            else
                            {
                                m_FirePieceInsArray[i].transform.rotation = rot * Quaternion.Euler(0f, ((i + 1) / 2) * m_Rotation, 0f);
                            }
                   
                }
                else
                {
                            // Odd count, for example 3 arrows at 20 degrees: i 0 keeps rot, i 1
                            // gets +20 and i 2 gets -20. With 5 arrows the step is 12 and the
                            // offsets are 0, +12, -12, +24 and -24.
                            if (i == 0)
                            {
                                m_FirePieceInsArray[i].transform.rotation = rot;
                            }
                            else
                            {
                                if (i % 2 == 0)
                                {

                                    m_FirePieceInsArray[i].transform.rotation = rot * Quaternion.Euler(0f, -(i/2) * m_Rotation, 0f);
                                }
                                else
                                {
                                    m_FirePieceInsArray[i].transform.rotation = rot * Quaternion.Euler(0f, ((i + 1) / 2) * m_Rotation, 0f);
                                }
                            
                            }
                   
                }

                // Every piece shares the same m_FirePieceTransform for its follow effect.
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

			// The caster is the default aim; a LookAtXSystem on the role replaces it with that
			// system's target position.
			Transform lookAt = m_RoleAttribute.transform;

            //如果是人物自己创建 piece 类的，需要看向一个目标，目前只在人自己的对象身上做实现

			if( m_RoleAttribute.m_LookAtXSystem)
			{//角色有LookAtXsystem组件，说明肯定是自己角色需要看向队伍 0 目标
				lookAt = m_RoleAttribute.m_LookAtXSystem.m_TargetPosition.transform;
			}
        
		
            // STK_Null keeps each piece aimed along its own spread heading; all other kinds aim
            // every piece at lookAt.
            switch (m_SkillTargetKind)
            {
                case StaticData.SkillTargetKind.STK_Null:
                    foreach (FirePiece fpiece in m_FirePieceInsArray)
                    {
                        fpiece.Init(m_RoleAttribute, this, fpiece.transform, pieceID);
                    }
                    break;
                case StaticData.SkillTargetKind.STK_Target:
                case StaticData.SkillTargetKind.STK_Rotation:
                case StaticData.SkillTargetKind.STK_Place:
                default:
                    foreach (FirePiece fpiece in m_FirePieceInsArray)
                    {
                        fpiece.Init(m_RoleAttribute, this, lookAt, pieceID);
                    }
                    break;
            }

        }
        else
        {
            // Only SHK_Self and SHK_Others act; an unknown target ID or a role without attributes
            // does nothing.
            switch (m_SkillHitKind)
            {
                case StaticData.SkillHitKind.SHK_Self:
                    DoSkillEffect(m_RoleAttribute);
                    break;
                case StaticData.SkillHitKind.SHK_Others:
                    RoleInfo role = RoleInfo.GetRoleInfo(targetRoleID);
                    if (role != null)
                    {
                        if (role.m_RoleAttribute)
                        {
                            DoSkillEffect(role.m_RoleAttribute);
                        }
                    }
                    break;
            }
        }
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId )
	{
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, pieceskillParam, pieceId ) )
		{
			return false;
		}

		// Requires m_BuffControl on the target.
		target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_StrongArrowsShot, ( buffcdTime + buffTimeAdd) , m_RoleAttribute,  new object[]{ buffHurtHP, buffRegain}); 


		
		return true;
	}
}
