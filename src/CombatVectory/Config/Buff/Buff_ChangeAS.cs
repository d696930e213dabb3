/*
 * Defines an attack-speed buff. In stand-alone mode InitBuffContent reads an optional flat value
 * and percentage from the first two info values, defaults the CD time to five seconds and rebuilds
 * the content as one BuffContent_AS. Outside stand-alone mode it does nothing.
 */
using UnityEngine;

/// <summary>
/// 攻速(技能攻击力转换攻速)
/// </summary>
public class Buff_ChangeAS : BuffBase
{
	/// <summary>
	/// Flat amount for BuffContent_AS; it is 0 at first and keeps the previous call's value when no
	/// info is given.
	/// </summary>
	public float m_AS ;
	/// <summary>
	/// Percentage part, 0.5 unless the second info value overrides it.
	/// </summary>
	public float m_ASPer= 0.5f;
	
    public Buff_ChangeAS(){
        
    }

    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_ChangeAS;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_ASPer;
        if (m_BuffCDTime == 0)
        {
            m_BuffCDTime = m_BuffCDTimeBase = 5;
        }
    }

    public override void InitBuffContent(params object[] infos)
    {
        if (ConfigSingle.stand_alone)
        {
           // init
            m_BuffContentList.Clear();


            //--------------------------------------------------------------------
            float CDTime = 5;

            if (null != infos)
            {
                if (infos.Length > 0)
                {
                    m_AS = ((float)(infos[0]));
                }

                if (infos.Length > 1)
                {
                    m_ASPer = ((float)(infos[1]));
                }
            }

            if (m_BuffCDTime == 0)
            {
                m_BuffCDTime = m_BuffCDTimeBase = CDTime;
            }

            BuffContent_Base buff = new BuffContent_AS(this, m_AS, m_ASPer);
            m_BuffContentList.Add(buff);



            //--------------------------------------------------------------------
            // init
            base.InitBuffContent(infos);

        }
    }
}
