/*
 * Skill that skips the base hit handling: once IsCanAccountSkillHit passes, it gives the target
 * the AbsorbHurt buff with m_SkillHurtP as its third parameter.
 */
using UnityEngine;

public class RS_EnergyChange : RS_SkillBase
{
    private void Awake()
    {
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId )
	{
		if( false == IsCanAccountSkillHit( target, pp, ppo, rp, skillParam ) )
		{
			return false;
		}
		target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_AbsorbHurt, ( buffcdTime + buffTimeAdd), m_RoleAttribute, new object[]{buffHurtHP, buffRegain, m_SkillHurtP}); 
		return true;
	}

    public override void PrintMe()
    {
    }
}
