/*
 * Defines a shape-change buff. InitBuffContent reads up to three float info values in order (move
 * speed percent, hurt ratio, heal ratio) into public fields and defaults the CD time to six
 * seconds. It adds a BuffContent_MoveSpdPer only when the speed value is nonzero, and it only
 * stores the two ratios.
 */
using UnityEngine;

/// <summary>
/// Buff_化身兽，变身
/// </summary>
public class Buff_Change2Animal : BuffBase
{
    public float moveSpdPer;
    public float hurtKickerHP; //伤害中血值绝对值所占的比例
    public float increateHelperHP; //治疗量的恢复量根据绝对血量的比例

    public Buff_Change2Animal()
    {
        moveSpdPer = 0;
        hurtKickerHP = 0;
        increateHelperHP = 0;
    }

    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_Change2Animal;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
        // Zeroing the CD time here lets the zero check in InitBuffContent supply the six-second
        // default, unless something sets the time first.
        m_BuffCDTime = m_BuffCDTimeBase = 0;
    }

    public override void InitBuffContent(params object[] infos)
    {
        // chu shi hua
        m_BuffContentList.Clear();


        //--------------------------------------------------------------------
        moveSpdPer = 0;
        // Reset on every call so that a call with fewer info values doesn't keep values from an
        // earlier one.
        hurtKickerHP = 0;
        increateHelperHP = 0;

        float CDTime = 6;

        if (null != infos)
        {
            if (infos.Length > 0)
            {
                moveSpdPer = ((float)(infos[0]));
            }
            if (infos.Length > 1)
            {
                hurtKickerHP = ((float)(infos[1]));
            }
            if (infos.Length > 2)
            {
                increateHelperHP = ((float)(infos[2]));
            }
        }


        if (m_BuffCDTime == 0)
        {
            m_BuffCDTime = m_BuffCDTimeBase = CDTime;
        }

        //--------------------------------------------------------------------
        if (moveSpdPer != 0)
        {
            BuffContent_Base buff = new BuffContent_MoveSpdPer(this,moveSpdPer);
            m_BuffContentList.Add(buff);
        }


        //--------------------------------------------------------------------
        // init
        base.InitBuffContent(infos);

    }
}
