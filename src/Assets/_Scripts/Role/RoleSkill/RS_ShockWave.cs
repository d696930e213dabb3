/*
 * On each hit that the base class accepts, knocks the target sideways out of the fire piece's
 * path. It finds which side of the piece the target is on, then pushes the target 5 units at speed
 * 15 away from a point one unit to that side.
 */
using System;
using UnityEngine;

public class RS_ShockWave : RS_SkillBase
{
    protected FirePiece[] m_FirePieceInsArray;
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_ShockWave;
    }


    #endregion





    public override void DoMoveRelativePos(RoleAttributeBase role)
    {
        // The target is brought into the fire piece's local space. Comparing its x with the
        // piece's local x picks the side, and x is then replaced by a point one unit to that side.
        Vector3 relativePos = m_FirePiece.transform.InverseTransformPoint(role.transform.position);
        if (relativePos.x - m_FirePiece.transform.localPosition.x > 0)
        {
            relativePos.x = 1 + m_FirePiece.transform.localPosition.x;
        }
        else
        {
            relativePos.x = -1 + m_FirePiece.transform.localPosition.x;
        }

        // Turning that side point back into world space and subtracting it from the target's
        // position gives a direction that points outward, away from the piece's centre line.
        Vector3 targetPos = role.transform.position - m_FirePiece.transform.TransformPoint(relativePos);
        role.DoMoveRelativePos(
            (int)RSID,
            m_SkillPieceKind,
            Vector3.Normalize(targetPos),
           m_PenetrationP,
              5,
              15, 0);
        base.DoMoveRelativePos(role);
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo,
                                          float rp, float pieceskillParam, int pieceId)
    {
        // onMessage
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, pieceskillParam, pieceId))
            return false;

        DoMoveRelativePos(target);


        return true;
    }




    public override void PrintMe()
    {
        print("this is RS_ShockWave");
    }
}
