/*
 * On each hit that the base class accepts, puts two timed buffs on the target, one changing its
 * move speed and one changing its attack speed. Skill damage goes straight to the target's HP
 * handler.
 */
using UnityEngine;

public class RS_Nova : RS_SkillBase
{
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_Nova;
    }


    #endregion



    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo,
                                          float rp, float skillParam, int pieceId)
    {
        // onMessage
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;

        float mp = target.MPCur;
        if (m_IsUseStuff)
            mp *= m_StuffUp;

        // Both buffs use the same duration (base buff time plus added time) and the same HP-hurt
        // and regain values. Only the magnitude differs: -1.5 for move speed and 1 for attack
        // speed.
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeMoveSpd, buffcdTime + buffTimeAdd, m_RoleAttribute, -1.5f, buffHurtHP, buffRegain);
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeAS, buffcdTime + buffTimeAdd, m_RoleAttribute, 1f, buffHurtHP, buffRegain);

        return true;
    }

    /// <summary>
    /// The damage amount, source and flags reach the target as they arrive.
    /// </summary>
    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
    }

    public override void PrintMe()
    {
        print("this is RS_Nova");
    }
}
