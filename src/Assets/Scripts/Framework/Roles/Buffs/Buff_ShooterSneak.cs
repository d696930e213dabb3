/*
 * Shooter-sneak buff. It has a fixed 30-second duration, overwriting any earlier value, and one
 * shooter-sneak content added in Awake.
 */
using UnityEngine;

public class Buff_ShooterSneak : BuffBase
{

    public Buff_ShooterSneak()
    {

    }

	// Use this for initialization
	void Awake () 
    {
        m_BuffID =  StaticData.BuffIDs.Buff_ShooterSneak;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        m_BuffCDTime = m_BuffCDTimeBase = 30f;


        BuffContent_Base mbc_shooterSneak = new BuffContent_ShooterSneak(this);
        m_BuffContentList.Add(mbc_shooterSneak);
	}

}
