/*
 * Skill that puts Buff_ChangeAP on each accepted hit target for buffcdTime + buffTimeAdd seconds.
 * It deals no direct hurt, because OnSkillHurt is empty.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_GodStrength
/// </summary>
public class RS_GodStrength : RS_SkillBase
{
	public RS_GodStrength()
	{
	}

	// Use this for initialization
    void Awake()
    {
    }
    
    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;
        float hurt = target.MPCur;
        if (m_IsUseStuff)
        {
            hurt *= m_StuffUp;
        }
        // The caster is recorded as the buff source. buffHurtHP and buffRegain are passed on for
        // the buff to use.
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeAP, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    }

    /// <summary>
    /// Empty, so this skill's hurt step leaves target HP and MP unchanged. The only effect is the
    /// buff.
    /// </summary>
    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
    }

    public override void PrintMe()
    {
        print("this is RS_GodStrength");
    }
}
