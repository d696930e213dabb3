/*
 * Sets the Buff_AngerMore ID and BK_Agility effect kind on Awake, and adds no content.
 */
using UnityEngine;

/// <summary>
/// 愤怒
/// </summary>
public class Buff_AngerMore : BuffBase
{
    public Buff_AngerMore()
    {

    }


    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_AngerMore;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Agility;
    }

}
