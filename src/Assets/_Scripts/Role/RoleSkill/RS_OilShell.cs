/*
 * On each hit that the base class accepts, puts an oil buff on the target. The buff lasts the
 * skill's buff time plus any added time and is credited to the caster's attributes. When the base
 * rejects the hit, no buff is applied.
 */
using UnityEngine;

public class RS_OilShell : RS_SkillBase
{
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_OilShell;
    }


    #endregion


    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo,
                                          float rp, float pieceskillParam, int pieceId)
    {
        // onMessage
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, pieceskillParam, pieceId))
            return false;

        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_Oil, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);

        return true;
    }



    public override void PrintMe()
    {
        print("this is RS_OilShell");
    }
}
