/*
 * Skill that, on a hit the base accepts, pushes the target through DoMoveRelativePos along the
 * caster's facing. Its cooldown drops to 80% of base when material is used.
 */
using UnityEngine;

public class RS_BoostJump : RS_SkillBase
{
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_BoostJump;
    }

    public override void DoMoveRelativePos(RoleAttributeBase rolet)
    {
        // Locally owned robot roles take the direction from the PlayerMesh child, which must
        // exist; other roles use this transform's forward. The three numbers are forwarded
        // unchanged.
        if (m_RoleAttribute.RobotIsMine())
        {
            rolet.DoMoveRelativePos((int)RSID, m_SkillPieceKind,
                transform.FindChild("PlayerMesh").forward, m_PenetrationP, 10, 20, 20);
        }
        else
        {
            rolet.DoMoveRelativePos((int)RSID, m_SkillPieceKind,
                transform.forward, m_PenetrationP, 10, 20, 20);
        }

        base.DoMoveRelativePos(rolet);
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId )
	{
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, skillParam, pieceId ) )
		{
			return false;
		}
		
		// Runs only after the base hit check succeeds, so a rejected hit causes no movement.
		DoMoveRelativePos( target );
		return true;
	}
    //如果使用了材料，那么技能冷却时间变为原来的0.8倍
    public override float GetCDTime()
    {
        float PerReduceCDTime = 0.2f;

        // Example: a 6 s base becomes 4.8 s with material; the value is recomputed from the base
        // on each call.
        if (m_IsUseStuff)
        {
            //冷却时间缩短20%
            m_CDTime = m_CDTimeBase * (1 - PerReduceCDTime);
        }
        else
        {
            m_CDTime = m_CDTimeBase;
        }

        return base.GetCDTime();
    }

    public override void PrintMe()
    {
    }
}
