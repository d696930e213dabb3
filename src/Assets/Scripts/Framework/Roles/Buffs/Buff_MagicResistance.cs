/*
 * Magic-resistance buff. In Awake it sets its ID and a 4-second default duration. InitBuffContent
 * rebuilds the content list from flat and percentage values passed in infos, then calls base setup
 * last.
 */
using UnityEngine;

public class Buff_MagicResistance : BuffBase
{
    /// <summary>
    /// Flat value from infos[0]. If infos has no first element, it keeps its previous value.
    /// </summary>
    public float m_mr;
    /// <summary>
    /// Percentage value from infos[1]. If infos is shorter than two elements, it keeps its previous
    /// value.
    /// </summary>
    public float m_mrPer;

    public Buff_MagicResistance()
    {
    }

    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_MagicResistance;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        if(m_BuffCDTime == 0f)
        {
            m_BuffCDTime = m_BuffCDTimeBase = 4f;
        }
    }

    public override void InitBuffContent(params object[] infos)
    {
        // Clearing first keeps repeated initialisation from stacking several resistance contents.
        m_BuffContentList.Clear();

        float shockTime = 4f;

        if (infos != null)
        {
            if(infos.Length > 0)
            {
                // The unboxing cast needs a boxed float. A boxed int or double throws
                // InvalidCastException.
                m_mr = (float)infos[0];
            }
            if(infos.Length > 1)
            {            
                m_mrPer = (float)infos[1];
            }
        }

        
        if (m_BuffCDTime == 0f)
        {
            this.m_BuffCDTime = this.m_BuffCDTimeBase = shockTime;
        }

        BuffContent_MR bc = new BuffContent_MR(this, m_mr, m_mrPer);
        this.m_BuffContentList.Add(bc);

        base.InitBuffContent(infos);
    }
}
