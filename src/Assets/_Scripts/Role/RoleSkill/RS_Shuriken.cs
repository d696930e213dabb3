/*
 * A skill that costs no MP. On each hit that the base class accepts, it puts a shuriken buff on
 * the target.
 */
using UnityEngine;

public class RS_Shuriken : RS_SkillBase
{
    public float hurtPer = 0.75f;
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
    }


    #endregion



    public override void InitSkillMP(int mp)
    {
        m_ExpendMP = 0;
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo,
                                          float rp, float skillParam, int pieceId)
    {
        // onMessage
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;

        // The buff lasts the base buff time plus added time. It carries hurtPer (0.75 by default)
        // and the fixed values 0.5 and 1.
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_Shuriken, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain, hurtPer, 0.5f, 1f);

        return true;
    }

    public override void PrintMe()
    {
        print("this is RS_Shuriken");
    }
}
