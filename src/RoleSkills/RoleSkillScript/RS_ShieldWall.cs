/*
 * Adds a ShieldWall buff to each target the base skill hits, and scales the cooldown by the
 * caster's maximum HP.
 */
using UnityEngine;

public class RS_ShieldWall : RS_SkillBase
{

    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_ShieldWall;
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId)
    {
        if (base.OnAccontSkillHit(target,pp,ppo,rp,pieceskillParam,pieceId))
        {
            target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ShieldWall,
                buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain); 
            return true;
        }
        return false;
    }

    public override float GetCDTime()
    {
        float baseCDTime = m_CDTime;
        // Scaled only for the base calculation, then restored so the scaling never compounds; for
        // example, m_CDTime 10 with m_HPMax 200 becomes 30.
        m_CDTime = (1f + (m_RoleAttribute.m_HPMax / 100f)) * baseCDTime;
        float cdTime = base.GetCDTime();
        m_CDTime = baseCDTime;
        return cdTime;
    }
    #endregion
}
