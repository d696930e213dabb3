/*
 * Skill that applies the PowerUp buff for 3.5 s plus buffTimeAdd on a hit the base accepts,
 * carrying m_StuffUp as strength when material is used. Using material also shortens its cooldown
 * by 20%.
 */
using UnityEngine;

public class RS_BonusDamage : RS_SkillBase
{
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_BonusDamage;
        buffcdTime = 3.5f;
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId )
	{
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, skillParam, pieceId ) )
		{
			return false;
		}
        float buffp = 0;

        if (m_IsUseStuff)
        {
            buffp = m_StuffUp;
        }
		// Requires the target to have m_BuffControl.
		target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_PowerUp, ( buffcdTime + buffTimeAdd), m_RoleAttribute ,new object[]{ buffHurtHP, buffRegain,buffp});
		return true;
	}

    //如果使用了材料，那么技能冷却时间变为原来的0.8倍
    public override float GetCDTime()
    {
        float PerReduceCDTime = 0.2f;

        // With material, a 10 s base gives 10 × 0.8 = 8 s. The value is rebuilt from m_CDTimeBase
        // on every call, so the reduction never compounds.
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
