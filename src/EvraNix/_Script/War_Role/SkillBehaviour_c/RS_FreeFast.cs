/*
 * Skill that adds Buff_FreeFast to accepted hit targets for buffTime + buffTimeAdd seconds, but
 * only when ConfigSingle.stand_alone is set. Otherwise the hit is still accepted, with no buff.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FreeFast
/// </summary>
public class RS_FreeFast : RS_SkillBase
{
    /// <summary>
    /// Base buff duration, adjustable in the inspector. For example, 5 + buffTimeAdd 2 gives 7 s.
    /// </summary>
    public float buffTime = 5f;

    public RS_FreeFast()
	{
	}

    void Awake()
    {
        
	}

	public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId)) 
        {
				return false;
		}

        if (ConfigSingle.stand_alone) target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_FreeFast, buffTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    }
    
    public override void PrintMe()
    {
        print("this is RS_FreeFast");
    }
}
