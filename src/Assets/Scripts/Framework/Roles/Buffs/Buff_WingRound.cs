/*
 * Wing-round buff. It sets its ID, a null effect kind and a fixed 5-second duration, overwriting
 * any earlier value.
 */
using UnityEngine;

public class Buff_WingRound : BuffBase
{

    public Buff_WingRound()
    {

    }

	// Use this for initialization
	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_WingRound;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;

        m_BuffCDTime = m_BuffCDTimeBase = 5f;
	}	
}
