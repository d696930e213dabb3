/*
 * Cleave skill that sets its ID on Awake and adds the ArmorBroken buff for buffcdTime plus
 * buffTimeAdd on a hit the base accepts.
 */
using UnityEngine;
//强力斩

public class RS_StrongCleave : RS_SkillBase
{
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_StrongCleave;
       
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId )
	{
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, pieceskillParam, pieceId ) )
		{
			return false;
		}
		// Requires m_BuffControl on the target; only buffHurtHP and buffRegain are passed, with no
		// material strength.
		target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_ArmorBroken, buffcdTime + buffTimeAdd ,m_RoleAttribute,
            new object[] { buffHurtHP, buffRegain });
		
		return true;
	}

}
