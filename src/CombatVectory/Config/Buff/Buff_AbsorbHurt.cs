/*
 * Configures a lifesteal buff that, only in stand-alone mode, adds one BuffContent_AbsorbHurtHP
 * holding a cap value. It defaults to a five-second CD time, and GetBuffCDTime resets that time to
 * the base on every read.
 */
using UnityEngine;

/// <summary>
/// Buff_吸血效果
/// </summary>
public class Buff_AbsorbHurt : BuffBase
{
    public Buff_AbsorbHurt()
    {
        
    }
    

	void Awake()
	{
        m_BuffID = StaticData.BuffIDs.Buff_AbsorbHurt;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_AbsorbHurt;
        
        if (m_BuffCDTime == 0)
        {
            m_BuffCDTime = m_BuffCDTimeBase = 5;
        }
    }

    public override void InitBuffContent(params object[] infos)
    {
        if (ConfigSingle.stand_alone)
        {
            base.InitBuffContent(infos);

            float maxValue = float.MaxValue;
            // The cap starts from float.MaxValue scaled by m_buffHurtAdd, and a third info value
            // replaces it outright.
            maxValue += maxValue * m_buffHurtAdd;

            if (null != infos && infos.Length > 2)
            {
                // 接收传递过来的patk值
                maxValue = (float)infos[2];
            }
            
            BuffContent_Base buff = new BuffContent_AbsorbHurtHP(this, maxValue);
            m_BuffContentList.Add(buff);
        }
    }

    public override float GetBuffCDTime()
    {
        m_BuffCDTime = m_BuffCDTimeBase;
        return base.GetBuffCDTime();
    }
 
 
}
