/*
 * A multi-stage discharge that counts its shots in m_DischargeNum. For each stage it picks a fire
 * piece and an animation before the base creates the piece. The counter returns to zero when the
 * discharge finishes or is broken off. Each time the skill's cost is paid, the caster itself is
 * moved a short distance backward along its facing.
 */
using UnityEngine;

public class RS_SignalBlowUp : RS_SkillBase
{

    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_SignalBlowUp;
    }

    #endregion

    public int m_DischargeNum = 0;
    private int index;
    public float[] m_DischargePerTimes;
    public FirePiece[] m_FirePieceArray;


    public Actions[] dischargeAnis;


    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        // index is the shot count divided by the number of pieces.
        index = m_DischargeNum / m_PieceCnt;
        // The count wraps at the length of m_DischargePerTimes, or at 1 when that array is empty.
        // With 3 entries, counts 0, 1, 2, 3 become 0, 1, 2, 0.
        m_DischargeNum = m_DischargeNum % ((m_DischargePerTimes.Length > 0) ? m_DischargePerTimes.Length : 1);

        // The stage equal to the last piece index uses the second fire piece, and every other
        // stage uses the first. If the array is too short, the current piece is left as it is.
        if ((m_PieceCnt - 1) == m_DischargeNum)
        {
            if (m_FirePieceArray != null && m_FirePieceArray.Length > 1)
                m_FirePiece = m_FirePieceArray[1];
        }
        else
        {
            if (m_FirePieceArray != null && m_FirePieceArray.Length > 0)
            {
                m_FirePiece = m_FirePieceArray[0];
            }
        }

        if (dischargeAnis != null && dischargeAnis.Length > 0)
        {
            // The animation is chosen by the wrapped count, so dischargeAnis needs an entry for
            // every value the count can reach.
            m_DischargeAni = dischargeAnis[m_DischargeNum];
        }
        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
        // The count is raised after the base call, so the base sees this shot's stage.
        m_DischargeNum++;

    }

    public override void OnDischargeBreakOut(float nTime)
    {
        m_DischargeNum = 0;
        base.OnDischargeBreakOut(nTime);

    }

    public override void OnDischargeOk()
    {
        m_DischargeNum = 0;
        base.OnDischargeOk();

    }

    public override bool DoSkillExpend()
    {
        if (base.DoSkillExpend())
        {
            // The move happens only after the base reports that the cost was paid.
            DoMoveRelativePos(m_RoleAttribute);

            return true;
        }

        return false;

    }

    public override void DoMoveRelativePos(RoleAttributeBase role)
    {
        // For the local player's robot, the facing comes from the PlayerMesh child. For any other
        // role, it comes from this object's transform.
        if (m_RoleAttribute.RobotIsMine())
        {
            // A distance of -2.1 along the facing moves the role backward by 2.1 at speed 2.
            role.DoMoveRelativePos(
       (int)RSID,
      m_SkillPieceKind,
      this.transform.FindChild("PlayerMesh").forward,
      m_PenetrationP,
      -2.1f,
      2, 0);
        }
        else
        {
            role.DoMoveRelativePos(
    (int)RSID,
   m_SkillPieceKind,
   this.transform.forward,
   m_PenetrationP,
   -2.1f,
   2, 0);
        }

        base.DoMoveRelativePos(role);
    }



    public override void PrintMe()
    {
        print("this is RS_TurnArtillery");
    }
}
