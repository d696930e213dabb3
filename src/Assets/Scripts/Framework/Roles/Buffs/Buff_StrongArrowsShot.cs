/*
 * Buff that sets only its ID and the reduce-speed effect kind. It sets no duration and adds no
 * contents.
 */
using UnityEngine;

public class Buff_StrongArrowsShot : BuffBase
{

    public Buff_StrongArrowsShot()
    {

    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_StrongArrowsShot;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_ReduceSpeed;
    }

}
