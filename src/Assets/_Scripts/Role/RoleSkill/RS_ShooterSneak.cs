/*
 * On each hit that the base class accepts, gives the target a sneak buff lasting 30 seconds plus
 * added time. A fire-down that returns Ok counts as a finished discharge.
 */
using UnityEngine;

public class RS_ShooterSneak : RS_SkillBase
{
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
        buffcdTime = 30;
    }


    #endregion

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo,
                                          float rp, float skillParam, int pieceId)
    {
        // onMessage
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;

        // The extra hurt share is m_StuffUp when the stuff bonus is in use, and 0 otherwise.
        float hurtPer = (m_IsUseStuff) ? m_StuffUp : 0;

        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ShooterSneak, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain, hurtPer);
        return true;
    }

    public override GameEnum.SkillReturn FireDown()
    {
        GameEnum.SkillReturn result = base.FireDown();
        if (result == GameEnum.SkillReturn.Ok)
        {
            // The discharge-finished handling runs only for an Ok result. Every other result is
            // passed back unchanged.
            OnDischargeOk();
        }

        return result;
    }



    public override void PrintMe()
    {
        print("this is RS_ShooterSneak");
    }
}
