/*
 * On each hit that the base class accepts, pulls the target toward the caster across the whole gap
 * between them. It then adds a shadow chain buff whose base duration is set to 2 on wake, plus any
 * added time.
 */
using System;
using UnityEngine;

public class RS_ShadowChain : RS_SkillBase
{
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_ShadowChain;
        buffcdTime = 2;
    }


    #endregion

    public override void DoMoveRelativePos(RoleAttributeBase role)
    {
        // The pull uses the exact current distance, so it closes the gap. For example, a target 8
        // units away is moved 8 units toward the caster at speed 25.
        float dis = Vector3.Distance(this.transform.position, role.transform.position);


        role.DoMoveRelativePos(
           (int)RSID,
          m_SkillPieceKind,
          Vector3.Normalize(this.transform.position - role.transform.position),
          m_PenetrationP,
          dis,
          25, 0);
        base.DoMoveRelativePos(role);
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo,
                                          float rp, float pieceskillParam, int pieceId)
    {
        // onMessage
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, pieceskillParam, pieceId))
            return false;

        // The pull is issued before the buff is applied.
        DoMoveRelativePos(target);

        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ShadowChain, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);

        return true;
    }



    public override void PrintMe()
    {
        print("this is RS_ShadowChain");
    }
}
