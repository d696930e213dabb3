/*
 * Fan-shot skill that spawns m_ArrowNum copies of m_FirePiece per shot, each turned about Y by a
 * multiple of m_FanShapeDegree / m_ArrowNum. The pieces are either aimed at the role's look-at
 * target or left on their own heading. When no piece prefab is set, the skill effect is applied
 * directly to the caster or the target role. A hit the base accepts adds the Noise buff for 3 s
 * plus buffTimeAdd, and damage goes straight to the target.
 */
using UnityEngine;

//多重射击 （原多重射击改名）

public class RS_Chakra : RS_SkillBase
{
    protected float m_Rotation;  
    protected FirePiece[] m_FirePieceInsArray;

    public int m_FanShapeDegree = 60;
    public int m_ArrowNum = 4;
    private void Awake()
    {
        CreatePieceRotation();

        buffcdTime = 3.0f;
    }

    private void CreatePieceRotation()
    {
        // Integer division happens before the float assignment: 60 / 4 gives 15, and 60 / 7 gives
        // 8, not 8.57.
        m_Rotation = m_FanShapeDegree / m_ArrowNum;
    }

	public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
	{
        CreateFirePieceAni(targetRoleID);

        OnUseSkillStart();
        // With zero charge time, the skill completes at once only if the piece is created on press
        // and not destroyed on release. With a charge time and no per-charge time, charging starts
        // and completion is scheduled.
        if (m_DischargeTime == 0)
        {
            if (m_DownCreatePiece && !m_UpDestroyPiece)
            {
                OnDischargeOk();
            }
        }
        else if (m_DischargePerTime <= 0)
        {
            OnDischargeStart(m_DischargeTime);
            InvokeDischargeOK();
        }


        if (m_FirePiece != null)
        {
            // Pieces from the previous shot are notified before their slots are overwritten; the
            // array keeps the size it had on first use.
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

            Quaternion angle;//每个子弹的方向
            // Example with 4 arrows and a 15 degree step: _center is 1.25, so the yaw offsets are
            // -18.75, -3.75, 11.25 and 26.25 degrees.
            float _center = ((float)m_ArrowNum + 1) / 4;
            for (int i = 0; i < m_ArrowNum; i++)//创建多重子弹
            {
                angle = Quaternion.Euler(rot.eulerAngles.x, rot.eulerAngles.y + (i - _center) * m_Rotation, rot.eulerAngles.z);
                m_FirePieceInsArray[i] = Instantiate(m_FirePiece, pos, angle) as FirePiece;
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
			
			// The default aim target is the caster itself; a LookAtXSystem on the role switches it
			// to that system's target position.
			Transform lookAt = m_RoleAttribute.transform;

            //如果是人物自己创建 piece 类的，需要看向一个目标，目前只在人自己的对象身上做实现
			if( m_RoleAttribute.m_LookAtXSystem)
			{//角色有LookAtXsystem组件，说明肯定是自己角色需要看向队伍 0 目标
				lookAt = m_RoleAttribute.m_LookAtXSystem.m_TargetPosition.transform;
			}
			
            //不是自己的角色也需要子弹朝目标飞

            switch (m_SkillTargetKind)
            {
                // STK_Null pieces receive their own transform as target, so they keep their fanned
                // heading; every other kind aims all pieces at lookAt.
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
	
			// Only SHK_Self and SHK_Others act here; an unknown target ID or a role without
			// attributes does nothing.
			switch( m_SkillHitKind )
			{
				case StaticData.SkillHitKind.SHK_Self:			
					DoSkillEffect( m_RoleAttribute );
					break;
				case StaticData.SkillHitKind.SHK_Others:
					RoleInfo role = RoleInfo.GetRoleInfo( targetRoleID );
					if( role != null )
					{
						if( role.m_RoleAttribute )
						{
							DoSkillEffect( role.m_RoleAttribute );
						}
					}
				break;
			}
        }
	}



	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId )
	{		
		//处理防御/闪避/暴击等
		if( false == base.OnAccontSkillHit( target, pp, ppo , rp, pieceskillParam, pieceId ) )
		{
			return false;
		}
		
		// Requires m_BuffControl on the target.
		target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_Noise, (buffcdTime + buffTimeAdd ) , m_RoleAttribute, new object[]{ buffHurtHP, buffRegain } );	

		return true;
	}

    /// <summary>
    /// Forwards the hurt to the target unchanged.
    /// </summary>
    public override void OnSkillHurt( RoleAttributeBase target, float hurtm, RoleAttributeBase role,
        StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist )
    {
		target.OnHurtHP( hurtm, role,nature,isTriggerDead,isCrist);
    }

    public override void PrintMe()
    {
        MonoBehaviour.print("this is RS_MultipleShot");
    }
}
