/*
 * Chain skill that, once the base expends it, asks its role to move relative to this skill. On a
 * hit the base accepts, it applies the AstrictChain buff for 3.5 s plus buffTimeAdd, with
 * m_StuffUp as strength when material is used.
 */
using UnityEngine;

public class RS_AstrictChain : RS_SkillBase {

    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_AstrictChain;
        buffcdTime = 3.5f;
    }

    public override bool DoSkillExpend()
    {
        if (base.DoSkillExpend())
        {
            m_RoleAttribute.MoveRelativePos(m_RoleAttribute, this);

            return true;
        }

        return false;
    }

    public override void DoMoveRelativePos(RoleAttributeBase rolet)
    {
        // Locally owned robot roles take the direction from the PlayerMesh child, which must
        // exist; other roles use this transform's forward. The numeric arguments are passed on to
        // the target unchanged.
        if (m_RoleAttribute.RobotIsMine())
        {
            rolet.DoMoveRelativePos((int)RSID, m_SkillPieceKind,
                transform.FindChild("PlayerMesh").forward, m_PenetrationP, -0.8f, 1, 0);
        }
        else
        {
            rolet.DoMoveRelativePos((int)RSID, m_SkillPieceKind,
                transform.forward, m_PenetrationP, -0.8f, 1, 0);
        }

        base.DoMoveRelativePos(rolet);
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId )
	{
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, skillParam, pieceId ) )
		{
			return false;
		}
        float buffp = 0;

        // Buff strength stays 0 when no material is used.
        if (m_IsUseStuff)
        {
            buffp = m_StuffUp;
        }
		// A target without a buff controller takes the hit but gets no buff, and true is still
		// returned.
		if (target.m_BuffControl)
		{
			target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_AstrictChain, ( buffcdTime + buffTimeAdd), m_RoleAttribute,  new object[]{ buffHurtHP, buffRegain,buffp}); 
		}
		
		return true;
	}

    public override void PrintMe()
    {
    }

}
