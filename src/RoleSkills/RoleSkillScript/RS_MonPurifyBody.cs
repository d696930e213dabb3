/*
 * Overrides hit accounting: the hurt value passed to the target is -3 times the caster's m_MD,
 * then adjusted for a critical hit and for item use.
 */
using UnityEngine;

public class RS_MonPurifyBody : RS_SkillBase
{

    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_MonPurifyBody;
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId)
    {
        if (IsCanAccountSkillHit(target, pp, ppo, rp, pieceskillParam))
        {
            float fTmpRandom = Random.Range(-m_RoleAttribute.m_DPS / 8f, m_RoleAttribute.m_DPS / 8f);
            float sBaseMount = (1f + (+m_RoleAttribute.m_Agility / 100f)) * m_RoleAttribute.m_DPS + fTmpRandom;
            float sRealMount = sBaseMount * pieceskillParam;
            float sHurtHP = -3 * m_RoleAttribute.m_MD;
            // isCri is decided before the item bonus, so only SkillCriticalHitHurt can set it. For
            // example, m_MD 10 gives -30, and with an item and m_StuffUp 0.5 it gives -45 when not
            // critical.
            float tmp = SkillCriticalHitHurt(sHurtHP);
            bool isCri = (sHurtHP != tmp);
            if (m_IsUseStuff)
                tmp *= (1 + m_StuffUp);//如果这个技能在准备时使用了道具，那么在这里增加伤害。
            sHurtHP = tmp;
            target.OnHurtHP(sHurtHP, m_RoleAttribute, StaticData.SkillHitAttribute.SHA_Nature, false, isCri);
            return true;
        }
        return false;
    } 
    #endregion

    #region PrintMe
    public override void PrintMe()
    {
    }
    #endregion
}
