/*
 * Shield-wall buff. It sets only its ID and a null effect kind, and adds no duration or contents.
 */
using UnityEngine;

public class Buff_ShieldWall : BuffBase
{
    public Buff_ShieldWall()
    {
    }

	// Use this for initialization
	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_ShieldWall;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
 
	}
}
