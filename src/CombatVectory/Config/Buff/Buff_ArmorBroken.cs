/*
 * On Awake, sets the Buff_ArmorBroken ID, BK_Null kind and a five-second CD time, whatever was set
 * before.
 */
using UnityEngine;

/// <summary>
/// 破甲减防Buff
/// </summary>
public class Buff_ArmorBroken : BuffBase
{
    public Buff_ArmorBroken()
    {

    }
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_ArmorBroken;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
        m_BuffCDTime = m_BuffCDTimeBase = 5;
    }
}
