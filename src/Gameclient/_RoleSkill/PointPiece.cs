/*
 * Explodes at m_TargetTransform when a maximum range is set, otherwise with no transform.
 */
using UnityEngine;

public class PointPiece : FirePiece
{

    protected override void ExplorsionMaxLong()
    {
        CancelInvoke("ExplorsionMaxLong");

        if (m_PieceMaxLong > 0)
        {
            Explorsion(m_TargetTransform);
        }
        else
        {
            Explorsion(null);
        }
    }
}
