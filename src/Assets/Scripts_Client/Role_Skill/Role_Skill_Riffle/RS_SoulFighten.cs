/*
 * Applies Buff_SoulFighten to each target the base class confirms as hit, lasting buffcdTime plus
 * buffTimeAdd with the caster's buffHurtHP and buffRegain values. A hit the base rejects returns
 * false and adds nothing.
 */
using UnityEngine;

/// <summary> 
/// 紧束术
/// 反噬count段伤害：18%*count*X+RA.P*RP
/// 并Buff_SoulFighten持续t秒，期间每秒回血伤害30%基础攻击力的生命，自身回血为该值的alpha
/// </summary>
public class RS_SoulFighten : RS_SkillBase
{
    public RS_SoulFighten()
    {
    }

    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_SoulFighten;
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, pieceskillParam, pieceId))
        {
            return false;
        }

        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_SoulFighten, this.buffcdTime + this.buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    }


    public override void PrintMe()
    {
        print("this is RS_SoulFighten");  
    }
}
