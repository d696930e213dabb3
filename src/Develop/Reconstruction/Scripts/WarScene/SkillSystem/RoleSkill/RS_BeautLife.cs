/*
 * Skill whose hit bypasses the base hit handling: once IsCanAccountSkillHit passes, it calls
 * OnHurtHP on the target with a nature-attribute amount derived from the caster's max HP.
 */
using UnityEngine;

public class RS_BeautLife : RS_SkillBase {


    private void Awake()
    {
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId )
	{
		if( false == IsCanAccountSkillHit( target, pp, ppo, rp, skillParam ) )
		{
			return false;
		}
		
		// Example: m_SkillHurtP 0.1 and caster m_HPMax 2000 give 200, which is passed as -200.
		float fHurtM = m_SkillHurtP * m_RoleAttribute.m_HPMax;
		target.OnHurtHP( (-fHurtM), m_RoleAttribute, StaticData.SkillHitAttribute.SHA_Nature, false,false );
		return true;
	}
	
    public override void PrintMe()
    {
    }
}
