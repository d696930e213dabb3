/*
 * Frost ring skill that puts Buff_FrostRound on each accepted hit target for 2 s plus buffTimeAdd.
 * Its cooldown is cut by 20% when stuff is in use. The buff can be removed by RS_LunaBlessing.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FrostRound
/// </summary>
public class RS_FrostRound : RS_SkillBase
{
	public RS_FrostRound()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FrostRound;
        buffcdTime = 2.0f;
    }
    
    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;
        // The caster is recorded as the buff source. For example, 2.0 + buffTimeAdd 0.5 gives a
        // 2.5 s buff.
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_FrostRound, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    }

    public override float GetCDTime()
    {
        float stuffDownRate = 0.2f;
        if (m_IsUseStuff)
        {
            // For example, a 5 s base becomes 5 * 0.8 = 4 s with stuff. Without stuff the base is
            // used unchanged. The value is recomputed on each call, so switching stuff on or off
            // takes effect at the next read.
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
        print("this is RS_FrostRound");
    }
}
