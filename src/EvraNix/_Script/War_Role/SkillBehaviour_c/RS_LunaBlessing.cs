/*
 * Cleansing skill: each accepted hit removes Buff_AstrictChain and Buff_FrostRound from the
 * target, the second being the buff RS_FrostRound applies. With stuff, the cooldown falls to 80%
 * of its base.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_LunaBlessing
/// </summary>
public class RS_LunaBlessing : RS_SkillBase
{  
	public RS_LunaBlessing()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_LunaBlessing;
    }
    
    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;

        // Both removals run on every accepted hit, whether or not the target has those buffs.
        target.m_BuffControl.DelBuff(StaticData.BuffIDs.Buff_AstrictChain);
        target.m_BuffControl.DelBuff(StaticData.BuffIDs.Buff_FrostRound);

        return true;
    }

    public override float GetCDTime()
    {
        float stuffDownRate = 0.2f;
        if (m_IsUseStuff)
        {
            // For example, a 6 s base gives 6 * 0.8 = 4.8 s. Because m_CDTime is overwritten each
            // call, an earlier value never carries over.
            m_CDTime = m_CDTimeBase * (1.0f - stuffDownRate);
        }
        else
        {
            m_CDTime = m_CDTimeBase;
        }
        return base.GetCDTime();
    }
    
    public override void PrintMe()
    {
        print("this is RS_LunaBlessing");
    }
}
