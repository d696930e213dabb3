/*
 * Arrow skill that adds the BlowArrowStrike buff on a hit the base accepts, provided the target
 * has a buff controller.
 */
using UnityEngine;
//水晶箭

public class RS_CrystalArrow : RS_SkillBase
{
    private void Awake()
    {
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId )
	{
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, pieceskillParam, pieceId ) )
		{
			return false;
		}
		// Without a controller the hit still counts and true is returned.
		if ( target.m_BuffControl)
		{
			target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_BlowArrowStrike, ( buffcdTime + buffTimeAdd ), m_RoleAttribute, new object[]{ buffHurtHP, buffRegain }); 
		}
		
		return true;
	}
	
	
	
    public override void PrintMe()
    {
    }
}
