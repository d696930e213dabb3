/*
 * Shadow-chain buff. It sets its ID, a null effect kind and a fixed 2-second duration, overwriting
 * any earlier value.
 */
using UnityEngine;

public class Buff_ShadowChain : BuffBase
{

    public Buff_ShadowChain()
    {

    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_ShadowChain;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        m_BuffCDTime = m_BuffCDTimeBase = 2f;
    }
}
