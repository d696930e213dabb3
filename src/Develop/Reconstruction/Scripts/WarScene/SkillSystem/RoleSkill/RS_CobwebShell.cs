/*
 * Shell skill that adds the Cobweb buff to the target for buffcdTime plus buffTimeAdd when the
 * base accepts the hit.
 */
using UnityEngine;

public class RS_CobwebShell : RS_SkillBase
{

    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_CobwebShell;
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId )
	{
		// Returns before any buff when the base rejects the hit; otherwise the target must have
		// m_BuffControl.
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, skillParam, pieceId ) )
		{
			return false;
		}
        
		//减速机率
		target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_Cobweb, (buffcdTime + buffTimeAdd), m_RoleAttribute, new object[]{ buffHurtHP, buffRegain }); 
		return true;
	}

    public override void PrintMe()
    {
        MonoBehaviour.print("this is RS_CobwebShell");
    }
}
