/*
 * Sugar-shell buff. It sets only its ID and a null effect kind, leaving duration and contents
 * untouched.
 */
using UnityEngine;

public class Buff_SugarShell : BuffBase
{
    public Buff_SugarShell()
    {
    }

	// Use this for initialization
	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_SugarShell;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
	}
}
