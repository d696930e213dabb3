/*
 * Trap slow buff. It defaults to a 5-second duration and adds a move-speed content built from the
 * slow ratio in infos.
 */
using UnityEngine;

public class Buff_TrapSlow : BuffBase
{

    public Buff_TrapSlow()
    {
    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_TrapSlow;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_ReduceSpeed;

        if (m_BuffCDTime == 0f)
        {
            this.m_BuffCDTime = this.m_BuffCDTimeBase = 5f;
        }
    }

    //infos[0]: 减速的比例 (陷阱的Effect1)
    public override void InitBuffContent(params object[] infos)
    {
        // infos must be non-null. infos[0] must be a boxed float, and it is negated, so a ratio of
        // 0.3 becomes -0.3. With no elements, no slow content is added.
        if (infos.Length > 0)
        {
            m_BuffContentList.Add(new BuffContent_MoveSpdPer(this, -(float)infos[0]));
        }
        // Base setup runs after the slow content is in the list.
        base.InitBuffContent(infos);
    }
}
