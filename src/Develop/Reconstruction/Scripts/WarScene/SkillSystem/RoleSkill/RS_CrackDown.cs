/*
 * Skill that adds the CrackDown buff for buffcdTime plus buffTimeAdd on a hit the base accepts.
 */
using UnityEngine;

public class RS_CrackDown : RS_SkillBase
{
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_CrackDown;
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId )
	{
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, skillParam, pieceId ) )
		{
			return false;
		}
		// Requires m_BuffControl on the target; no material strength is passed.
		target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_CrackDown, ( buffcdTime + buffTimeAdd ) , m_RoleAttribute,  new object[]{ buffHurtHP, buffRegain}); 
		return true;
	}

    public override void PrintMe()
    {
    }

}
