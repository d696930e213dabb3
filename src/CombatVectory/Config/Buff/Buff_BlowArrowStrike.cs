/*
 * Defines a stun buff with a default two-second CD time whose content is one BuffContent_Swoon,
 * added only in stand-alone mode.
 */
using UnityEngine;

/// <summary>
/// 射头弹，眩晕
/// </summary>
public class Buff_BlowArrowStrike : BuffBase
{
    public Buff_BlowArrowStrike()
    {

    }

    void Awake()
    {
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        if (m_BuffCDTime == 0)
        {
            m_BuffCDTime = m_BuffCDTimeBase = 2;
        }
    }

    public override void InitBuffContent(params object[] infos)
    {
        // init content
        m_BuffContentList.Clear();


        //--------------------------------------------------------------------
        if (ConfigSingle.stand_alone)
        {
            BuffContent_Base swoon = new BuffContent_Swoon(this);
            m_BuffContentList.Add(swoon);
        }


        // Runs after the list is cleared and refilled, so base init starts with at most the one
        // swoon entry.
        base.InitBuffContent(infos);
    }
}
